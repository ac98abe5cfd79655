/*
 * On Awake, finds the level music AudioSource: first the inspector field, then the object tagged
 * "Music_Level", then a lookup by object name. It then restarts that source with this object's
 * clip and pitch.
 */
using UnityEngine;

public class AddToMusicContainer : MonoBehaviour
{
	
	public AudioClip newLevelMusic;
	public AudioSource MusicLevel;
	public float newLevelMusicPitch = 1;
	private AudioSource localAudioSource;

	void Awake()
	{
		localAudioSource = GetComponent<AudioSource>();

		if (MusicLevel == null)
		{
			GameObject taggedMusic = GameObject.FindGameObjectWithTag("Music_Level");
			if (taggedMusic != null)
			{
				MusicLevel = taggedMusic.GetComponent<AudioSource>();
			}
		}

		if (MusicLevel == null)
		{
			MusicLevel = GameObject.Find("**Music_Level").GetComponent<AudioSource>();
		}

		MusicLevel.Stop();
		MusicLevel.clip = null;
		MusicLevel.clip = newLevelMusic;
		MusicLevel.pitch = newLevelMusicPitch;
		MusicLevel.Play();
	}
	
}
