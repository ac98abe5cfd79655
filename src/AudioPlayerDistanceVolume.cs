using UnityEngine;

/// <summary>
/// Finds the player's Character transform at start; the lookup throws if "Player_1/Character" is
/// not there. The volume falls linearly over 5 units, as TransperencyBasedOnDistance's alpha.
/// </summary>
public class AudioPlayerDistanceVolume : MonoBehaviour
{
	private Transform PlayerPos;
	private AudioSource audioSource;
	// Use this for initialization
	void Start()
	{
		PlayerPos = GameObject.Find("Player_1/Character").GetComponent<Transform>();
		audioSource = GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update()
	{
		float distance = Vector3.Distance(PlayerPos.position, this.transform.position);
		audioSource.volume = Mathf.Clamp01(1 - (distance / 5));
	}
}
