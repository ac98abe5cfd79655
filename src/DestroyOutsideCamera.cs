/*
 * Destroys the object a set time after it is first seen off-screen. Visibility is ignored for 0.2
 * seconds after Start, and destructionSet makes sure the destroy is scheduled only once; coming
 * back into view does not cancel it.
 */
using UnityEngine;

public class DestroyOutsideCamera : MonoBehaviour {

    private new Renderer renderer;

    public float TimerForDestructionWhenOutside;
    private float currentTime;

    private bool destructionSet;

    void Start () {
        renderer = GetComponent<Renderer>();
        currentTime = Time.time;
    }


    void Update () {

        if (renderer.isVisible == false && Time.time >= currentTime + 0.2f && destructionSet == false)
        {
            Invoke("DestroyTheBullet", TimerForDestructionWhenOutside);
            destructionSet = true;
        }
    }

    void DestroyTheBullet() {

        Destroy (gameObject);
    }
}
