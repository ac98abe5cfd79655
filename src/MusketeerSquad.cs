/*
 * Swaps two musketeers between a gun position and a loading position every TimeToChangePos seconds
 * while both exist and have health. Update decides each frame which of Pos_Left and Pos_Right is
 * the gun position, from the player's side, so every swap reads the current sides. Once either one
 * is gone or dead, the survivor gets state 4 and its health set to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusketeerSquad : MonoBehaviour
{

    public float TimeToChangePos;
    public Enemy_Musketeer Musketeer_1, Musketeer_2;
    public Transform Pos_Left, Pos_Right;
    private Transform GunPos, LoadPos;
    public Enemy_FindPlayer findPlayer;

    void Start()
    {
        GunPos = Pos_Left;
        LoadPos = Pos_Right;
        StartCoroutine(FireLine());
    }


    void Update()
    {
        Vector3 playerPos = findPlayer.GetPlayerPos();
        // A negative X difference means the player is to the right of the squad, so the right spot
        // becomes the gun position.
        if ((transform.position - playerPos).x < 0)
        {
            GunPos = Pos_Right;
            LoadPos = Pos_Left;
        }
        else
        {
            GunPos = Pos_Left;
            LoadPos = Pos_Right;
        }
    }

    void SetMusketeer(Enemy_Musketeer _enemyMusketeer, int _state, Vector3 _destination)
    {
        // A musketeer with zero health or less gets no new orders; otherwise the destination is
        // set before the state.
        if(CheckMusketeerHasHealth(_enemyMusketeer))
        {
            _enemyMusketeer.SetMarchDestination(_destination);
            _enemyMusketeer.SetState(_state);
        }
    }

    bool CheckMusketeerHasHealth(Enemy_Musketeer _musketeer)
    {
        if (_musketeer.Health <= 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    IEnumerator FireLine()
    {
        // The loop condition is checked only before each full cycle, so a death during the first
        // wait still lets the second-half orders run.
        while (Musketeer_1 != null && Musketeer_2 != null && CheckMusketeerHasHealth(Musketeer_1) && CheckMusketeerHasHealth(Musketeer_2))
        {
            SetMusketeer(Musketeer_1, 1, GunPos.position);
            SetMusketeer(Musketeer_2, 2, LoadPos.position);

            yield return new WaitForSeconds(TimeToChangePos);

            SetMusketeer(Musketeer_2, 1, GunPos.position);
            SetMusketeer(Musketeer_1, 2, LoadPos.position);

            yield return new WaitForSeconds(TimeToChangePos);
        }

        if (Musketeer_1 != null && CheckMusketeerHasHealth(Musketeer_1))
        {
            Musketeer_1.SetState(4);
            Musketeer_1.Health = 1;
        }
        if (Musketeer_2 != null && CheckMusketeerHasHealth(Musketeer_2))
        {
            Musketeer_2.Health = 1;
            Musketeer_2.SetState(4);
        }

    }

}
