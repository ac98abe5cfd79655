/*
 * Tracks which tagged objects overlap this 2D trigger and exposes one public flag per category for
 * other code to poll. Enter and Stay set the player, wall (Platform or Door), enemy and flesh
 * flags, and Exit clears them. The last Flesh object touched is kept for GetLastFlesh.
 */
using UnityEngine;

public class SensorBox : MonoBehaviour
{
	[Header("Tentacle")]
	public bool MemorizeFlesh;
	[Header("DetectionElements")]
	public bool PlayerDetected;
	public bool WallDetected;
	public bool EnemyDetected;
	public bool FleshDetected;

	private GameObject lastFlesh;

	/// <summary>
	/// A flag drops as soon as any one collider with that tag leaves; if another still overlaps,
	/// OnTriggerStay2D sets it again on a later physics step.
	/// </summary>
	private void OnTriggerExit2D(Collider2D _other)
	{
		if (_other.gameObject.tag == "Player")
		{
			PlayerDetected = false;
		}
		if (_other.gameObject.tag == "Platform" || _other.gameObject.tag == "Door")
		{
			WallDetected = false;
		}
		if (_other.gameObject.tag == "Enemy")
		{
			EnemyDetected = false;
		}
		if (_other.gameObject.tag == "Flesh")
		{
			FleshDetected = false;
		}
	}

	/// <summary>
	/// lastFlesh is not cleared on exit, so this can return an object that has already left; a
	/// destroyed one compares equal to null under Unity's object check.
	/// </summary>
	public GameObject GetLastFlesh()
    {
		if(lastFlesh != null)
        {
			return lastFlesh;
        }
		else { return null; }
    }

	private void OnTriggerEnter2D(Collider2D _other)
	{
		if (_other.gameObject.tag == "Player")
		{
			PlayerDetected = true;
		}
		else if (_other.gameObject.tag == "Platform" || _other.gameObject.tag == "Door")
		{
			WallDetected = true;
		}
		else if (_other.gameObject.tag == "Enemy")
		{
			EnemyDetected = true;
		}
		if (_other.gameObject.tag == "Flesh")
		{
			lastFlesh = _other.gameObject;
			FleshDetected = true;
		}
	}
	/// <summary>
	/// Stay runs for every overlapping collider each physics step and only sets flags; Exit clears
	/// them.
	/// </summary>
	private void OnTriggerStay2D(Collider2D _other)
	{
		if (_other.gameObject.tag == "Player")
		{
			PlayerDetected = true;
		}
		else if (_other.gameObject.tag == "Platform" || _other.gameObject.tag == "Door")
		{
			WallDetected = true;
		}
		else if (_other.gameObject.tag == "Enemy")
		{
			EnemyDetected = true;
		}
		if (_other.gameObject.tag == "Flesh")
		{
			lastFlesh = _other.gameObject;
			FleshDetected = true;
		}
	}

}
