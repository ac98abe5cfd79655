using UnityEngine;

/// <summary>
/// Has no behaviour, because both callbacks are empty.
/// </summary>
public class DEBUG_TimeScale : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
