/*
 * Places a power-up near the player by flying a sensor box around. PhaseOfCreation sets
 * Destination and moveToPosition, and Update moves the box toward Destination every frame until it
 * is within 0.2. The coroutine drops the box 5 units above the player and sends it to (-3, 3) from
 * the player. It then makes up to ten random nudges and places PowerUps[0] with the spawn effect
 * at the first spot where SensorBox reports no wall. Finally it sends the box 30 units above the
 * player. Pressing P starts the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpsPlacer : MonoBehaviour
{
    public GameObject Sensor;
    private SensorBox sensorBox;
    public Rigidbody2D SpawnEffect;
    public Rigidbody2D[] PowerUps;
    Enemy_FindPlayer findPlayer;
   
    private bool moveToPosition;
    private Vector3 Destination;
    private float speed = 30f;

    // Start is called before the first frame update
    void Start()
    {
        findPlayer = GetComponent<Enemy_FindPlayer>();
        sensorBox = Sensor.GetComponent<SensorBox>();

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            CreatePowerUp();
        }

        if(moveToPosition == true)
        {
            moveToNewPosition(Destination);
        }
    }

    private void moveToNewPosition(Vector3 _destination)
    {

        float tempspeed = speed * Time.deltaTime;
        // Applies 6t^5 - 15t^4 + 10t^3 to the per-frame step t = speed × deltaTime. At 60 fps with
        // speed 30, t is 0.5 and the step is 0.5 units. At 30 fps, t is 1 and the step is 1.
        tempspeed = tempspeed * tempspeed * tempspeed * (tempspeed * (6f * tempspeed - 15f) + 10f);
        // MoveTowards never overshoots the destination.
        sensorBox.transform.position = Vector3.MoveTowards(sensorBox.transform.position, _destination, tempspeed);

        //if distance gets small enough, just stop
        if ((Vector3.Distance(sensorBox.transform.position, _destination) < 0.2f))
        {
            // Stops within 0.2 units, leaving the box short of the exact target.
            moveToPosition = false;

        }
    }

    IEnumerator PhaseOfCreation()
    {
        Vector3 PlayerPos = findPlayer.GetPlayerPos();
        // Works from the player position at the start, so later player movement is not followed.
        sensorBox.transform.position = PlayerPos + new Vector3(0, 5, 0);
        

        #region Firststep
        speed = 30;
        Destination = PlayerPos + new Vector3(-3, 3, 0);
        moveToPosition = true;
        // Two seconds for the first flight. The box is then placed exactly on the target in case
        // it hadn't arrived.
        yield return new WaitForSeconds(2);

        //Teleport
        sensorBox.transform.position = PlayerPos + new Vector3(-3, 3, 0);
        #endregion
        //move sensor around
        for (int i = 0; i < 10; i++)
        {
            #region MoveTOcenter
            speed = 30;
            // Offsets from the current position, with x in [0, 2] and y in [-1, 1], so the search
            // drifts right or stays put horizontally.
            Destination = sensorBox.transform.position + new Vector3(Random.Range(0f, 2f), Random.Range(-1f, 1f), 0);
            moveToPosition = true;
            yield return new WaitForSeconds(.5f);

            // WallDetected is read 0.5 s after each nudge starts. If all ten checks see a wall,
            // nothing is placed.
            if (sensorBox.WallDetected == false)
            {
                PlacePowerUp(sensorBox.transform.position, 0);
                break;
            }
            #endregion
            yield return new WaitForSeconds(.5f);
        }

        // Sends the box up out of the way whether or not a power-up was placed.
        Destination = PlayerPos + new Vector3(0, 30, 0);
        moveToPosition = true;
    }

    public void CreatePowerUp()
    {

        // Each call starts a new coroutine. Concurrent runs share Destination, speed and
        // moveToPosition.
        StartCoroutine(PhaseOfCreation());
    }

    void PlacePowerUp(Vector3 _pos, int _index)
    {
        Instantiate(SpawnEffect, _pos, Quaternion.identity);
        // PhaseOfCreation always passes index 0, so only the first entry of PowerUps is placed.
        Instantiate(PowerUps[_index], _pos, Quaternion.identity);
    }


}
