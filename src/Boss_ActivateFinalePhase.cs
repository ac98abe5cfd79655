/*
 * Drives the boss's last phase from Boss_RootManger health. Once health drops below 15, Update
 * starts a one-time FinalPhase sequence of flashes and thunder that hides and reveals object sets
 * and swaps the music. It also keeps restarting BulletHell, whose flag allows only one run at a
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_ActivateFinalePhase : MonoBehaviour
{

	public Animator animator;
	public Boss_RootManger rootManager;
	public float AriseTimer = 0.5f;

	public GameObject SpaceWorld;
	public GameObject WhiteFlash;

	public GameObject[] ToAriseWhenFinalePhase;
	public GameObject[] DestroyWhenFinalePhase;
	private bool finaPhaseSet;

	private bool LastPhaseSet;

	public AudioClip ThunderSound;
	public AudioSource audioSource;

	public AudioClip FinaleMusic;
	public AudioSource bossMusic;

	// Use this for initialization
	void Start()
	{
		SpaceWorld.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		if (rootManager.Health < 15)
		{
			// finaPhaseSet is set on the coroutine's first line, which runs inside StartCoroutine
			// before any yield, so the sequence starts only once.
			if (!finaPhaseSet)
			{
				animator.SetBool("FinalPhase", true);
				StartCoroutine(FinalPhase());
			}

			// shootPhaseSet is cleared at the end of BulletHell, so a new wave starts on the next
			// frame while health stays under 15.
			if (!shootPhaseSet)
			{
				StartCoroutine(BulletHell());
			}
		}

		if (rootManager.Health < 0 && !LastPhaseSet)
		{
			LastPhaseSet = true;
		}
	}


	public Rigidbody2D Bullet;
	public Transform bulletSpawn;

	// Phase1_1 ===============
	private bool shootPhaseSet;
	public Boss_SpawnEnemies spawnEnemies;
	public Boss_SpawnGhosts spawnGhost;
	public Boss_SubAttack subAttack;

	IEnumerator BulletHell()
	{
		shootPhaseSet = true;
		float fireRate = 0.8f;

		yield return new WaitForSeconds(2.0f);

		spawnEnemies.CreateEnemySoldier();
		yield return new WaitForSeconds(2.0f);

		// Fires twenty shots 0.8 s apart at random angles from 45 to 314 degrees; the integer
		// Random.Range excludes its upper bound.
		for (int i = 0; i < 20; i++)
		{
			CreateBullet(8.0f, Random.Range(45, 315));
			yield return new WaitForSeconds(fireRate);
		}


		yield return new WaitForSeconds(2.0f);
		subAttack.SubAttackAnimation();
		shootPhaseSet = false;
	}

	// FINALE - Start Tornado and White Screen
	IEnumerator FinalPhase()
	{
		finaPhaseSet = true;
		bossMusic.Stop();
		yield return new WaitForSeconds(AriseTimer);

		float flashTime = 0.2f;


		// Each entry takes three flashTime waits, 0.6 s in total: flash on with thunder while the
		// object is hidden, flash off, then a pause.
		for (int i = 0; i < DestroyWhenFinalePhase.Length; i++)
		{
			yield return new WaitForSeconds(flashTime);
			WhiteFlash.SetActive(true);
			PlayThunderSound();

			if (DestroyWhenFinalePhase[i] != null)
			{
				DestroyWhenFinalePhase[i].SetActive(false);

			}

			yield return new WaitForSeconds(flashTime);
			WhiteFlash.SetActive(false);
			yield return new WaitForSeconds(flashTime);
		}

		for (int i = 0; i < ToAriseWhenFinalePhase.Length; i++)
		{
			yield return new WaitForSeconds(flashTime);
			WhiteFlash.SetActive(true);
			PlayThunderSound();

			if (ToAriseWhenFinalePhase[i] != null)
			{
				ToAriseWhenFinalePhase[i].SetActive(true);

			}

			yield return new WaitForSeconds(flashTime);
			WhiteFlash.SetActive(false);
			yield return new WaitForSeconds(flashTime);
		}

		WhiteFlash.SetActive(true);
		SpaceWorld.SetActive(true);
		PlayThunderSound();

		yield return new WaitForSeconds(flashTime);
		WhiteFlash.SetActive(false);

		yield return new WaitForSeconds(flashTime);


		bossMusic.clip = FinaleMusic;
		bossMusic.Play();
	}

	private void PlayThunderSound()
	{
		audioSource.PlayOneShot(ThunderSound);
	}

	private void CreateBullet(float _speed, float _degree)
	{
		// Bullets stop once health is 1 or below, even if a wave is still running.
		if (rootManager.Health > 1)
		{
			// Using minus _degree turns the bullet clockwise, and the impulse pushes it along its
			// rotated up axis.
			Rigidbody2D bullet = Instantiate(Bullet, bulletSpawn.position, Quaternion.Euler(new Vector3(0, 0, _degree * -1)));

			bullet.SendMessage("SetFatherName", this.transform.gameObject.name);

			bullet.AddForce(bullet.transform.up * _speed, ForceMode2D.Impulse);
		}

	}
}
