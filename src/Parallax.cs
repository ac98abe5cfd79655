/*
 * Scrolls background layers horizontally by each camera move times a per-layer factor taken from
 * the layer's z position, which gives a depth effect.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    public Transform[] backgrounds;
    public float[] parallaxScales;
    public float smoothing = 1f;

    private Transform cam;
    private Vector3 previousCamPos;

    private void Awake()
    {
        cam = (Camera.main).transform;
    }

    private void Start()
    {
        previousCamPos = cam.position;
        // Replaces any scales set in the inspector; each factor is the negated z of its layer.
        parallaxScales = new float[backgrounds.Length];

        for (int i = 0; i < backgrounds.Length; i++)
        {
            parallaxScales[i] = backgrounds[i].position.z * -1;
        }
    }

    private void Update()
    {
        for (int i = 0; i < backgrounds.Length; i++)
        {
            // Example: a layer at z -2 has factor 2, so a camera move of 1 to the right yields -2
            // and shifts the layer 2 to the left.
            float parallex = (previousCamPos.x - cam.position.x) * parallaxScales[i];
            float backgroundTargetPosX = backgrounds[i].position.x + parallex;
            Vector3 backgroundTargetPos = new Vector3(backgroundTargetPosX, backgrounds[i].position.y, backgrounds[i].position.z);

            // Below 1, smoothing moves the layer only part of the way, and the remainder is not
            // carried over because the previous camera position is reset each frame.
            backgrounds[i].position = Vector3.Lerp(backgrounds[i].position, backgroundTargetPos, smoothing);
        }
        previousCamPos = cam.position;
    }
}
