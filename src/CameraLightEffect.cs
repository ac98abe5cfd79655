/*
 * Makes the attached Light flicker by picking a new intensity between 2.5 and 3 every frame.
 */
using UnityEngine;

public class CameraLightEffect : MonoBehaviour
{
    private Light lightOfCam;

    private void Start()
    {
        lightOfCam = GetComponent<Light>();
    }

    private void Update()
    {
        lightOfCam.intensity = Random.Range(2.5f, 3f);
    }
}
