/*
 * Spawns the explosion prefab at its own position and rotation, then destroys itself, once
 * TimeToExplode seconds have passed since Start.
 */
using UnityEngine;

public class Granate : MonoBehaviour {

    public GameObject explosion;
    public float TimeToExplode;
    float explodeTimer;

	void Start () {
        explodeTimer = Time.time + TimeToExplode;
	}
	

	void Update () {
		if(Time.time > explodeTimer)
        {
            Instantiate(explosion, transform.position, transform.rotation);


            Destroy(gameObject);
        }
	}
}
