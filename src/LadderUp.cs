using UnityEngine;

/// <summary>
/// Ladder platform that stays off at start. Either sensor turns it off when the player is detected.
/// </summary>
public class LadderUp : MonoBehaviour
{
    public SensorBox SensorUp;
    public SensorBox SensorDown;
    public GameObject Ground;
    public bool groundActivated = false;
    // Start is called before the first frame update
    void Start()
    {
        groundActivated = false;
        Ground.SetActive(groundActivated);
    }

    // Update is called once per frame
    void Update()
    {
        // groundActivated is only ever set false here, so these branches run only if it was set
        // true from outside, for example in the Inspector or by another script.
        if(SensorUp.PlayerDetected == true && groundActivated == true)
        {
            Ground.SetActive(false);
            groundActivated = false;
        }
        if (SensorDown.PlayerDetected == true && groundActivated == true)
        {
            Ground.SetActive(false);
            groundActivated = false;
        }
    }
}
