/*
 * Receives hits for a boss. ApplyDamage subtracts the damage from a local health copy taken from
 * Boss_RootManger at Start and pushes the new value back. It plays the optional blood, sound,
 * camera shake and red flash. The first time health reaches zero, it fires the death trigger,
 * sound and deactivations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_ApplyDamage : MonoBehaviour
{
	[Header("Takes Damage")]
	private int Health;

	[Space(10)]
	[Header("Spray Blood After Hit")]
	[SerializeField]
	private ParticleSystem particelBlood;

	[Space(10)]
	[Header("Link The BossManager")]
	[SerializeField]
	private Boss_RootManger boss_RootManager;

	[Space(10)]
	[Header("Triggers Death Animation")]
	public Animator animator;
	public bool isDead;

	[Header("Sound - Only when linked")]
	public AudioSource audioSource;
	public AudioClip playWhenDeath;
	public AudioClip playWhenGetDamage;

	[Header("Set Inactive When Enemy Is Dead")]
	public GameObject[] SetInactiveWhenDead;

	private CameraShake cameraShake;

	public SpriteRenderer[] spriteRenderer;

	// Use this for initialization
	void Start()
	{
		cameraShake = FindObjectOfType<CameraShake>();

		if (boss_RootManager == null)
		{
			boss_RootManager = GetComponent<Boss_RootManger>();
		}

		Health = boss_RootManager.Health;

		isDead = false;
	}

	public void ApplyDamage(Vector3 _posDamage)
	{
		// Damage travels in the z component; x and y are not used here. For example, (2, 3, 5)
		// removes 5 health.
		Health -= (int)_posDamage.z;

		if (particelBlood != null)
		{
			particelBlood.Play();
		}

		boss_RootManager.SetHealth(Health);

		if (audioSource != null && playWhenGetDamage != null)
		{
			audioSource.PlayOneShot(playWhenGetDamage);
		}

		if (cameraShake != null)
		{
			cameraShake.shakeDuration = 0.5f;
		}

		StartCoroutine(SpriteFlicker());

		if (Health <= 0)
		{
			// isDead limits the death effects to the first lethal hit; later hits still lower
			// health and flash.
			if (!isDead)
			{
				if (animator != null)
				{
					animator.SetTrigger("Die");
				}

				if (audioSource != null && playWhenDeath != null)
				{
					audioSource.PlayOneShot(playWhenDeath);
				}

				for (int i = 0; i < SetInactiveWhenDead.Length; i++)
				{
					SetInactiveWhenDead[i].SetActive(false);
				}

				isDead = true;

			}
		}
	}

	/// <summary>
	/// Every listed renderer turns red for 0.1 s and then white, whatever its earlier tint.
	/// </summary>
	IEnumerator SpriteFlicker()
	{
		for (int i = 0; i < spriteRenderer.Length; i++)
		{
			spriteRenderer[i].color = Color.red;
		}

		yield return new WaitForSeconds(0.1f);

		for (int i = 0; i < spriteRenderer.Length; i++)
		{
			spriteRenderer[i].color = Color.white;
		}
	}
}
