/*
 * Runs one boss attack pattern as a repeating coroutine. Update starts PhaseOne whenever no cycle
 * is running, and PhaseOne sets the flag at its start and clears it at its end, so at most one
 * cycle runs at a time. Each cycle changes the Vorankuendiger sprite as a warning. It then fires
 * aimed shots through Enemy_ShootAtPlayer and fixed-direction shots through Boss_Shoot. One cycle
 * lasts about 16.75 s: 3 + 3.75 + 3 + 2.7 + 1 + 3.3.
 */
using System.Collections;
using UnityEngine;

public class Boss_LutherAttack : MonoBehaviour
{
    public SpriteRenderer Vorankuendiger;
    public Sprite ShootSpray, Nothing,ShootLeft, ShootRight,ShootPlayer;

    //private References to Bosshealth
    private Boss_Shoot boss_Shoot;
    private Boss_SpawnGhosts boss_spawnGhosts;
    private Boss_RootManger boss_RootManger;
    private Boss_SubAttack boss_subAttack;
    private Enemy_ShootAtPlayer enemy_ShootAtPlayer;

    private bool coRoutineStarted;

    //Helth
    private float percentage;
    private void Start()
    {
        enemy_ShootAtPlayer = GetComponent<Enemy_ShootAtPlayer>();
        boss_Shoot = GetComponent<Boss_Shoot>();
        boss_RootManger = GetComponent<Boss_RootManger>();
        boss_subAttack = GetComponent<Boss_SubAttack>();
        boss_spawnGhosts = GetComponent<Boss_SpawnGhosts>();
    }
    private void Update()
    {   
        if(!coRoutineStarted)
        {
            StartCoroutine(PhaseOne());
        }
    }
    IEnumerator PhaseOne()
    {
        // The flag is set before the first yield, so it is already true when StartCoroutine
        // returns and the next Update does not start a second cycle.
        coRoutineStarted = true;

        float fireRate = 0.5f;

        Vorankuendiger.sprite = Nothing;
        yield return new WaitForSeconds(3);
        Vorankuendiger.sprite = ShootPlayer;

        // Five aimed shots, each 0.5 s plus 0.25 s apart, take 3.75 s in total.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(fireRate);
            enemy_ShootAtPlayer.ShootFromOutsideClass();
            yield return new WaitForSeconds(0.25f);
        }
        Vorankuendiger.sprite = Nothing;
        yield return new WaitForSeconds(3);


        Vorankuendiger.sprite = ShootSpray;
        // After 0.5 s, each pass fires three straight-down shots 0.2 s apart, so three passes take
        // 2.7 s.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.5f);
            boss_Shoot.ShootDirection(new Vector2(0, -1), boss_Shoot.speed);
            yield return new WaitForSeconds(0.2f);
            boss_Shoot.ShootDirection(new Vector2(0, -1), boss_Shoot.speed);
            yield return new WaitForSeconds(0.2f);
            boss_Shoot.ShootDirection(new Vector2(0, -1), boss_Shoot.speed);
            
        }
        yield return new WaitForSeconds(1);

        // The direction vectors are passed unnormalized, so the (2,-1) and (-2,-1) shots get a
        // stronger impulse than the (1,-1) ones at the same speed.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.5f);
            boss_Shoot.ShootDirection(new Vector2(1, -1), boss_Shoot.speed);
            yield return new WaitForSeconds(0.2f);
            boss_Shoot.ShootDirection(new Vector2(2, -1), boss_Shoot.speed);
            yield return new WaitForSeconds(0.2f);
            boss_Shoot.ShootDirection(new Vector2(-1, -1), boss_Shoot.speed);
            yield return new WaitForSeconds(0.2f);
            boss_Shoot.ShootDirection(new Vector2(-2, -1), boss_Shoot.speed);
        }
// The sprite stays on ShootSpray until the next cycle sets it back to Nothing.
coRoutineStarted = false;

    }
}
