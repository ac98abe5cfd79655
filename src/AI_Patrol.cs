/*
 * Loops the object through WayPoints in order, starting by placing it on the first one. It moves
 * toward the current waypoint at speed units per second and switches to the next once within 0.5
 * units, wrapping to index 0 after the last.
 */
using UnityEngine;

public class AI_Patrol : MonoBehaviour {

    public Transform[] WayPoints;
    int currentWayPoint = 0;
    public float speed;
	public bool isActive;
	Rigidbody2D rb2D;
	Vector2 newVelocity;
    float waiting;
	bool doWaiting;
	float FlipFlopHeight;
    Renderer rnd;
    // Use this for initialization
    void Start() {
        transform.position = WayPoints[currentWayPoint].position;
	}
	
    // Update is called once per frame
    void Update() {

		
        float distance = Vector3.Distance(transform.position, WayPoints[currentWayPoint].position);
        if (distance <= 0.5)
        {
            currentWayPoint++;

            if (currentWayPoint > (WayPoints.Length - 1))
            {
                currentWayPoint = 0;
            }
        }

        transform.position = Vector3.MoveTowards(transform.position, WayPoints[currentWayPoint].position, speed * Time.deltaTime);
    }

   
}
