/*
 * Drives one infected enemy each frame from the state string that Enemy_Manager reports. In
 * Movement it stops walking and asks the manager to start an attack when AI_Sensors sees the
 * player, walks otherwise, and turns around on a detected collision. In Attack_Anticipation it
 * prepares both attack boxes, and in Attack it hits through the box on the side it faces. Start
 * must run first, since it caches the manager, the sensors and the damage value.
 */
using UnityEngine;

public class AI_Enemy_Infected : AI_Enemy {

    enum EnemyStates {Movement, GetHit, Attack, Locked, Attack_Anticipation, Dead, Ready}
    EnemyStates enemyStates;
    int Damage;

    Enemy_Manager eM;
    AI_Sensors aiSensors;
    public AttackBox attackBoxRight;
    public AttackBox attackBoxLeft;

    // Use this for initialization
    void Start () {
        eM = GetComponent<Enemy_Manager>();
        aiSensors = GetComponent<AI_Sensors>();
        // Damage is copied once here, so later changes to eM.Damage are not picked up.
        Damage = eM.Damage;
	}

    public void GetBla()
    { }
	
	// Update is called once per frame
	void Update () {
        // The state is the manager's: StartAttack moves it on to the anticipation and the attack.
        enemyStates = (EnemyStates)System.Enum.Parse(typeof(EnemyStates), eM.GetState());
        // GetState must return an exact EnemyStates name; Enum.Parse is case-sensitive here and
        // throws on any other string.
        switch (enemyStates)
        {
            case EnemyStates.Ready:

                break;

            case EnemyStates.Movement:

                if (aiSensors.DetectPlayer)
                {
                    eM.DoWalk = false;
                    if (eM.GetReadyToAttack())
                    {
                        eM.StartAttack(.8f);
                    }
                }
                else
                {
					eM.DoWalk = true;

                }

				if (aiSensors.DetectCollision)
				{
					eM.LookRight = !eM.LookRight;
				}
                break;

            case EnemyStates.Locked:

                break;
            case EnemyStates.GetHit:

                break;

            case EnemyStates.Attack_Anticipation:
            attackBoxRight.InitNewDamage();
                attackBoxLeft.InitNewDamage();
                eM.DoWalk = false;
              

                break;

            // Each frame in this state also queues one more ReturnToMove 0.4 s later.
            case EnemyStates.Attack:

                if (eM.LookRight)
                {
                    attackBoxRight.DealDamage(Damage);
                }
                else
                {
                    attackBoxLeft.DealDamage(Damage);
                }
               
                Invoke("ReturnToMove", .4f);

                break;
        }
    }

    void ReturnToMove()
    {
        enemyStates = EnemyStates.Movement;
    }

    void ChangeState()
    {

    }


}
