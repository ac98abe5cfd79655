/*
 * Destroys its own object once the linked BreathAndDie's Health is zero or less; without a link it
 * does nothing.
 */
using UnityEngine;

public class HaveMaster : MonoBehaviour {

    public BreathAndDie breathAndDie;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(breathAndDie != null)
        {
            if (breathAndDie.Health <= 0)
            {
                Destroy(gameObject);
            }
        }
	}
}
