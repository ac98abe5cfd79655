/*
 * ShootCanon plays the shoot animation and the shared big-shot sound. After one second, it fires a
 * projectile straight down from a point chosen at random up to 10 units left or right of the
 * ShootBullet's position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundCanon : MonoBehaviour
{

	private GameObject Kugel;
	private SpriteRenderer Mundungsfeuer;
	private CentralSoundEffects centralSoundEffects;
	public ShootBullet shootBullet;
	private bool CoRoutineStarted;
	private Animator animator;

	// Use this for initialization
	void Start()
	{
		centralSoundEffects = FindObjectOfType<CentralSoundEffects>();
		animator = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void ShootCanon()
	{
		StartCoroutine(ProjectileFly());
	}

	IEnumerator ProjectileFly()
	{
		animator.SetTrigger("ShootCanon");
		// This flag stays set for the two seconds the sequence runs. ShootCanon does not check it,
		// so calls can overlap.
		CoRoutineStarted = true;

		if (centralSoundEffects != null)
		{
			centralSoundEffects.PlayBigShotSound();
		}

		yield return new WaitForSeconds(1.0f);

		float X_Value = Random.Range(-10f, 10f);

		shootBullet.ShootToDirection(shootBullet.transform.position + new Vector3(X_Value, 0, 0), Vector3.down, 0);
		yield return new WaitForSeconds(1.0f);
		CoRoutineStarted = false;
	}
}
