using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires four aimed shots per cycle while boss health is above 60 percent, then a sub attack
/// every 5 s.
/// </summary>
public class Boss_Shoot_AutoBullet : MonoBehaviour
{
    //private References to Bosshealth
    private Boss_Shoot boss_Shoot;
    private Boss_RootManger boss_RootManger;
    private Boss_SubAttack boss_subAttack;

    private bool coRoutineStarted;

    //Helth
    private float percentage;

    private void Awake()
    {
        boss_Shoot = GetComponent<Boss_Shoot>();
        boss_RootManger = GetComponent<Boss_RootManger>();
        boss_subAttack = GetComponent<Boss_SubAttack>();
    }

    /// <summary>
    /// The whole cycle takes 15 s: waits of 3, 5, 5 and 2 s before the four shots.
    /// </summary>
    IEnumerator PhaseOne()
    {
        coRoutineStarted = true;

        Debug.Log("Ballern");
        yield return new WaitForSeconds(3);
        boss_Shoot.Shoot();
        yield return new WaitForSeconds(5);
        boss_Shoot.Shoot();
        yield return new WaitForSeconds(5);
        boss_Shoot.Shoot();
        yield return new WaitForSeconds(2);
        boss_Shoot.Shoot();
        coRoutineStarted = false;
    }

    IEnumerator PhaseTwo()
    {
        coRoutineStarted = true;
        yield return new WaitForSeconds(5);
        boss_subAttack.SubAttackAnimation();
        coRoutineStarted = false;

    }


    private void Update()
    {
        percentage = boss_RootManger.GetHealthPercentage();
        Debug.Log("percentage:" + percentage);
        // A cycle that is already running finishes before the other phase starts.
        if(percentage>60 && !coRoutineStarted)
        {
            StartCoroutine(PhaseOne());
        }
        else if(!coRoutineStarted)
        {
            StartCoroutine(PhaseTwo());
        }

      
    }
}
