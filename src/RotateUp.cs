using UnityEngine;

public class RotateUp : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Resets the world rotation once at start, cancelling any rotation inherited from the
        // parent.
        transform.rotation = Quaternion.identity;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
