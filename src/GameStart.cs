/*
 * Reloads the current scene one second after playerMovement.Health reaches zero or below.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;


public class GameStart : MonoBehaviour {


	public Player_Movement playerMovement;

	public Transform StartPosition;

	public Rigidbody2D Player;
    public Camera2DFollow Camera;

    bool playerSet;


	void Start()
	{
    }

    void ReloadLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
	void Update () 
	{
        if (playerMovement.Health <= 0)
        {
            // Queues another reload on every frame while health stays at or below zero; the first
            // one to fire restarts the scene.
            Invoke("ReloadLevel", 1.0f);
        }
	}
}
