/*
 * Moves this object through spawnPositions in order, one jump every Rate seconds, wrapping to the
 * first. nextChange starts at zero, so the first jump comes almost at once.
 */
using UnityEngine;

public class ChangeSpawnPosition : MonoBehaviour
{
    public Transform[] spawnPositions;
    private int currentSpawnPosition;
    public float Rate;
    private float nextChange;

    private void Start()
    {
        currentSpawnPosition = 0;
    }

    private void Update()
    {
        if (Time.time > nextChange)
        {
            transform.position = spawnPositions[currentSpawnPosition].position;
            currentSpawnPosition++;

            if (currentSpawnPosition >= spawnPositions.Length)
            {
                currentSpawnPosition = 0;
            }

            nextChange = Time.time + Rate;
        }
    }
}
