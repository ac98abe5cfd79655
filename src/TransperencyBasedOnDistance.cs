using UnityEngine;

public class TransperencyBasedOnDistance : MonoBehaviour {

    private SpriteRenderer spriteRenderer;
    public Transform Object;
	// Use this for initialization
	void Start () {

        spriteRenderer = GetComponent<SpriteRenderer>();
	
	}
	
	// Update is called once per frame
	void Update () {

        float distance = Vector3.Distance(Object.transform.position, this.transform.position);

        Debug.Log("Distance" + distance);
        // Alpha falls linearly over 5 units. Distance 0 is opaque, 2.5 gives 0.5, and 5 or more is
        // invisible.
        spriteRenderer.color = new Color(1, 1, 1, 1 - (distance / 5));
	}
}
