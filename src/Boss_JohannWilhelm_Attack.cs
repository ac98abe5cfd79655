/*
 * Runs a fixed boss attack pattern in a loop. Update starts PhaseOne whenever none is running, and
 * PhaseOne clears its flag at the end, so the pattern repeats. Each cycle fires leftward volleys
 * through Boss_Shoot, calls one soldier spawn and triggers the Attack animation before each
 * volley.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_JohannWilhelm_Attack : MonoBehaviour
{
	private Boss_Shoot boss_Shoot;
	private Boss_SpawnGhosts boss_spawnGhosts;
	private Boss_RootManger boss_RootManger;
	private Boss_SubAttack boss_subAttack;
	private Boss_SpawnEnemies boss_SpawnEnemies;

	private Animator animator;
	bool coRoutineStarted;

	private float percentage;

	// Use this for initialization
	void Start()
	{
		animator = GetComponent<Animator>();
		boss_SpawnEnemies = GetComponent<Boss_SpawnEnemies>();
		boss_Shoot = GetComponent<Boss_Shoot>();
		boss_RootManger = GetComponent<Boss_RootManger>();
		boss_subAttack = GetComponent<Boss_SubAttack>();
		boss_spawnGhosts = GetComponent<Boss_SpawnGhosts>();
	}

	// Update is called once per frame
	void Update()
	{
		if (!coRoutineStarted)
		{
			StartCoroutine(PhaseOne());
		}
	}

	IEnumerator PhaseOne()
	{
		coRoutineStarted = true;
		float fireRate = 0.2f;
		float bulletSpeed = 5f;

		// This three-second wait opens every cycle and sets the pause between repeats.
		yield return new WaitForSeconds(3.0f);

		animator.SetTrigger("Attack");
		for (int i = 0; i < 6; i++)
		{
			yield return new WaitForSeconds(fireRate);
			boss_Shoot.ShootDirection(new Vector2(-1, 0), bulletSpeed);
		}
		yield return new WaitForSeconds(2.0f);


		animator.SetTrigger("Attack");
		for (int i = 0; i < 6; i++)
		{
			yield return new WaitForSeconds(fireRate);
			// Direction y runs from -0.8 to -0.3 in steps of 0.1, sweeping the six shots upward
			// while x stays -1.
			boss_Shoot.ShootDirection(new Vector2(-1, -0.8f + i / 10f), bulletSpeed);

		}
		yield return new WaitForSeconds(3.0f);

		animator.SetTrigger("Attack");
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds(fireRate);
			// Five shots turn from (-0.3, -1) to (-0.7, -0.2), going from nearly straight down
			// toward the left.
			boss_Shoot.ShootDirection(new Vector2(-0.3f - 0.1f * i, -1 + 0.2f * i), bulletSpeed);

		}
		yield return new WaitForSeconds(3.0f);

		boss_SpawnEnemies.CreateEnemySoldier();
		yield return new WaitForSeconds(1.0f);

		for (int i = 0; i < 6; i++)
		{
			yield return new WaitForSeconds(1.0f);
			animator.SetTrigger("Attack");
			// Fires one shot per second at a random height, with y between -1 and 1.
			boss_Shoot.ShootDirection(new Vector2(-1, Random.Range(-1.0f, 1.0f)), bulletSpeed);

		}

		yield return new WaitForSeconds(1.0f);

		animator.SetTrigger("Attack");
		// A three-shot fan of upper, level and lower shots, 0.2 s apart.
		boss_Shoot.ShootDirection(new Vector2(-1, 0.5f), bulletSpeed);
		yield return new WaitForSeconds(fireRate);
		boss_Shoot.ShootDirection(new Vector2(-1, 0), bulletSpeed);
		yield return new WaitForSeconds(fireRate);
		boss_Shoot.ShootDirection(new Vector2(-1, -0.5f), bulletSpeed);

		yield return new WaitForSeconds(3.0f);
		animator.SetTrigger("Attack");
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds(fireRate);
			boss_Shoot.ShootDirection(new Vector2(-0.3f - 0.1f * i, -1 + 0.2f * i), bulletSpeed);
		}

		coRoutineStarted = false;
	}


}
