using UnityEngine;

/// <summary>
/// Finds the player's Character transform at start; the lookup throws if "Player_1/Character" is
/// not there.
/// </summary>
public class AudioPlayerDistanceVolume : MonoBehaviour
{
	private Transform PlayerPos;
	private AudioSource audioSource;
	// Use this for initialization
	void Start()
	{
		PlayerPos = GameObject.Find("Player_1/Character").GetComponent<Transform>();
	}

	// Update is called once per frame
	void Update()
	{

	}
}
