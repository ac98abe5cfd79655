/*
 * Start and Update are empty, so adding this to an object has no effect.
 */
using UnityEngine;

public class CamerShake : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
