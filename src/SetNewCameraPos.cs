/*
 * Retargets the scene's Camera2DFollow to newTarget the first time the player enters this trigger,
 * and remembers the previous target so SetOldTarget can restore it.
 */
using UnityEngine;
using UnityStandardAssets._2D;
public class SetNewCameraPos : MonoBehaviour
{
    public Transform newTarget;
    public Camera2DFollow camera2DFollow;

    /// <summary>
    /// Latched after the first switch, so later entries neither retarget the camera nor overwrite
    /// oldTarget.
    /// </summary>
    private bool newTargeSet;
    private Transform oldTarget;

	void Start()
    {
        camera2DFollow = FindObjectOfType<Camera2DFollow>();

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !newTargeSet)
        {
            oldTarget = camera2DFollow.target;
            camera2DFollow.target = newTarget;
            newTargeSet = true;
        }
    }

    public void SetOldTarget()
    {
        camera2DFollow.target = oldTarget;
    }
}
