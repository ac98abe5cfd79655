/*
 * Fires the background cannons one at a time, in array order, after a random delay between minTime
 * and maxTime for each shot, and loops forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SchiffImHintergrund : MonoBehaviour {

    public float minTime;
    public float maxTime;
    public AI_Sensors sensor;
    public BackgroundCanon[] backgroundCanons;
    int index = 0;
	// Use this for initialization
	void Start () {
        StartCoroutine(SearchAndShootPhase());
	}
	
	IEnumerator SearchAndShootPhase()
    {
        // The float overload of Random.Range can return either bound.
        float randomTime = Random.Range(minTime, maxTime);
        yield return new WaitForSeconds(randomTime);

        backgroundCanons[index].ShootCanon();
        index++;
        if (index > backgroundCanons.Length - 1)
        {
            index = 0;
        }
        // Calling Start starts a new coroutine, which makes the loop. With three cannons the index
        // runs 0, 1, 2, 0.
        Start();
        
    }

	// Update is called once per frame
	void Update () {
		
	}
}
