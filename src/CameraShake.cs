/*
 * Jitters camTransform around a stored rest position while shakeDuration is positive; other
 * scripts start a shake by setting shakeDuration, which falls by decreaseFactor per second.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

    public Transform camTransform;

    public float shakeDuration;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    /// <summary>
    /// The rest position is captured on enable, and Update writes localPosition every frame, so
    /// other local moves of the camera are overwritten while this is active.
    /// </summary>
    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
