using UnityEngine;

public class CheckpointSystem : MonoBehaviour
{
    public Transform PlayerPos;
    public Transform[] Checkpoints;

    public int CurrentActivatedCheckpoint;

    private void Start()
    {
        // Needs an object named "Player_1/Character" at Start, or Find returns null and this line throws.
        PlayerPos = GameObject.Find("Player_1/Character").GetComponent<Transform>();
    }
    
    /// <summary>
    /// Set Player to CP.
    /// </summary>
    /// <param name="_number"> number of CP </param>
    public void SetToCheckpoint(int _number)
    {
        // _number must be a valid index into Checkpoints.
        PlayerPos.position = Checkpoints[_number].position;
    }

    /// <summary>
    /// Set Player to the lastest CP.
    /// </summary>
    public void SetToCurrentActivatetCheckpoint()
    {
        PlayerPos.position = Checkpoints[CurrentActivatedCheckpoint].position;
    }
}
