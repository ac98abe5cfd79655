/*
 * Moves a container toward Destination and back in a timed attack run. SetAirArmyToDestination
 * starts AttackPhase, which turns on the per-frame lerp in Update. The shooting component is
 * enabled only from the first to the third second, and then the container lerps back toward the
 * position recorded at Start and snaps there two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AirArmy : MonoBehaviour
{
	public GameObject AirArmy_Container;
	public Transform Destination;
	public Vector3 OldPosition;
	public float speed = 0.1f;
	private bool moveBasedOnLerp = false;
	public Enemy_ShootAtPlayer enemy_ShootAtPlayer;
	private Vector3 DestinationForLerp;
	// Use this for initialization
	void Start()
	{
		OldPosition = AirArmy_Container.transform.position;
	}

	// Update is called once per frame
	void Update()
	{
		if (moveBasedOnLerp)
		{
			// Each frame closes the fraction deltaTime*speed of the remaining gap, so the motion
			// slows as it nears the target.
			AirArmy_Container.transform.position = Vector3.Lerp(AirArmy_Container.transform.position, DestinationForLerp, Time.deltaTime * speed);
		}
	}

	public void SetAirArmyToDestination()
	{
		StartCoroutine(AttackPhase());
	}

	IEnumerator AttackPhase()
	{
		moveBasedOnLerp = true;
		DestinationForLerp = Destination.position;
		enemy_ShootAtPlayer.enabled = false;
		yield return new WaitForSeconds(1.0f);
		enemy_ShootAtPlayer.enabled = true;
		yield return new WaitForSeconds(2.0f);
		enemy_ShootAtPlayer.enabled = false;
		DestinationForLerp = OldPosition;
		yield return new WaitForSeconds(2.0f);
		AirArmy_Container.transform.position = OldPosition;
		moveBasedOnLerp = false;
	}
}
