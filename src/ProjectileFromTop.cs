/*
 * Fires one bullet straight down from this object when it starts. Then, while F is held, it fires
 * further bullets from a random horizontal offset of up to 10 units, at most one per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileFromTop : MonoBehaviour {

    private ShootBullet shootBullet;

	// Use this for initialization
	void Start () {
        shootBullet = GetComponent<ShootBullet>();
        shootBullet.ShootToDirection(transform.position, Vector3.down, 1);

    }

    /// <summary>
    /// Set at the start of ProjectileFly and cleared after its one-second wait, so holding F cannot
    /// start a second coroutine before the first finishes.
    /// </summary>
    bool CoRoutineStarted = false;
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.F) && CoRoutineStarted == false)
        {
            StartCoroutine(ProjectileFly());
        }
	}

    IEnumerator ProjectileFly()
    {
        CoRoutineStarted = true;
        float X_Value = Random.Range(-10f, 10f);
        shootBullet.ShootToDirection(transform.position + new Vector3(X_Value,0,0), Vector3.down, 0);
        
        yield return new WaitForSeconds(1f);
        CoRoutineStarted = false;
    }
}
