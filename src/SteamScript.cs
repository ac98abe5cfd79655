using UnityEngine;


using System.Runtime.CompilerServices;
using Steamworks;

/// <summary>
/// Logs the player's display name once at start, only when SteamManager reports Steam as
/// initialized.
/// </summary>
public class SteamScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (SteamManager.Initialized)
		{
			string name = SteamFriends.GetPersonaName();
			Debug.Log(name);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
