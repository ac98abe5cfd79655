/*
 * Flies the body horizontally toward Target's x with a slow vertical bob while its renderer is
 * visible, and pauses for one second once it is within one unit. Update works out the velocity and
 * FixedUpdate writes it to the Rigidbody2D.
 */
using UnityEngine;

public class AI_FlyAttackAbovePlayer : MonoBehaviour {

    public Transform Target;
	public bool isActive;
	Rigidbody2D rb2D;
	Vector2 newVelocity;
	public float speed;
	float waiting;
	bool doWaiting;
	float FlipFlopHeight;
    Renderer rnd;
	// Use this for initialization
	void Start () {
		rb2D = GetComponent<Rigidbody2D>();
        rnd = GetComponent<Renderer>();

	}

    float PingPong(float aValue, float aMin, float aMax)
    {
        return Mathf.PingPong(aValue, aMax - aMin) + aMin;
    }

    // Update is called once per frame
    void Update () {

        isActive = rnd.isVisible;

        // This is Mathf.PingPong(t, 1) - 0.5: at t = 0.25 the bob is -0.25, and at t = 1.0 it is
        // 0.5.
        FlipFlopHeight = PingPong(Time.time, -0.5f, 0.5f);

        
      
		if(doWaiting)
		{
			newVelocity = Vector2.zero;
			if(Time.time > waiting)
			{
				doWaiting = false;
			}
        }

        if (isActive && !doWaiting)
		{
			Vector2 ownPosition = new Vector2(base.transform.position.x, base.transform.position.y);
			// The target point keeps this object's own y, so before the bob is added the vector is
			// purely horizontal.
			Vector2 targetPoint = new Vector2(Target.position.x, base.transform.position.y);
			newVelocity = targetPoint - ownPosition;

			float sqrMagnit = newVelocity.sqrMagnitude;
			if(sqrMagnit < 1.0f)
			{
				// The pause only takes effect next frame; this frame still builds a velocity.
				SetWaiting(1.0f);
			}

			Debug.Log(sqrMagnit);


            newVelocity = newVelocity + new Vector2(0,FlipFlopHeight);

            // Normalizing keeps the speed the same at any distance.
            newVelocity.Normalize();
            newVelocity = newVelocity * speed;
        }
        
    }

	void SetWaiting(float _time)
	{
		waiting = Time.time + _time;
		doWaiting = true;
	}

	void FixedUpdate()
	{
		// While invisible, the velocity is left as it was.
		if(isActive)
		{	
			rb2D.velocity = newVelocity;
		}
	}

	
}
