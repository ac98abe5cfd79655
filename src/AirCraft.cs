/*
 * The player's flying character. While HealthManager reports health above zero, Update reads
 * cross-platform input, flips the sprite, queues a flap and fires bombs through BulletMaker.
 * FixedUpdate applies a queued flap as an impulse and caps the speed. doFlap is the handoff
 * between the two loops, and because it starts true, one flap happens on the first physics step.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AirCraft : MonoBehaviour
{
	[Header("AUDIO")]
	public AudioSource audioSource;
	public AudioClip sound_flappflapp;
	public AudioClip sound_DropBomb;

	private Rigidbody2D rb2D;
	[Header("REST")]
	public float FlapForce = 10;
	private float horizontal;
	private Animator animator;
	private SpriteRenderer spriteRenderer;
	public float ShootRate;
	private float nextShot;
	public BulletMaker bulletMaker;
	public Rigidbody2D Projectile;
	private HealthManager healthManager;
	private bool doFlap;
	private float maxSpeed = 5f;

	// Use this for initialization
	void Start()
	{
		healthManager = GetComponent<HealthManager>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		rb2D = GetComponent<Rigidbody2D>();
		doFlap = true;
		animator = GetComponent<Animator>();
	}


	private void Update()
	{
		if (healthManager.Health > 0)
		{
			horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
			if (horizontal < 0)
			{
				spriteRenderer.flipX = true;
			}
			else
			{
				spriteRenderer.flipX = false;
			}

			if (CrossPlatformInputManager.GetButtonDown("Player1_Jump"))
			{
				audioSource.PlayOneShot(sound_flappflapp);
				doFlap = true;
			}

			if (CrossPlatformInputManager.GetButtonDown("Player1_Attack") || Input.GetMouseButton(0))
			{
				// ShootRate is the minimum gap in seconds between shots. With horizontal beyond
				// ±0.5, the projectile spawns 2 units to that side at speed 5; otherwise it spawns
				// 2.5 units below at speed 1.
				if (Time.time > nextShot)
				{
					audioSource.PlayOneShot(sound_DropBomb);
					
						if (horizontal > 0.5)
						{
							bulletMaker.CreateBulletDirection(transform.position + Vector3.right * 2, 5, Vector3.right, Projectile);
						}
						else if (horizontal < -0.5) {

							bulletMaker.CreateBulletDirection(transform.position + Vector3.left * 2, 5, Vector3.left, Projectile);
						}
						else
						{
							bulletMaker.CreateBulletDirection(transform.position + Vector3.down * 2.5f, 1, Vector3.right, Projectile);
						}
						nextShot = Time.time + ShootRate;
					
				}
			}
		}
	}

	void FixedUpdate()
	{
		if (doFlap)
		{
			Flap();
			doFlap = false;
		}

		//LIMIT FALL SPEED
		Vector2 v = rb2D.velocity;
		// The cap applies to the whole velocity vector, not only the fall: for example, (3, -6)
		// has a magnitude of about 6.7 and is rescaled to about (2.2, -4.5).
		if (v.magnitude > maxSpeed)
		{
			rb2D.velocity = rb2D.velocity.normalized * maxSpeed;
		}

	}

	private void Flap()
	{
		animator.SetTrigger("Flap");
		rb2D.AddForce(new Vector2(horizontal * 0.1f, 1) * FlapForce * Time.fixedDeltaTime, ForceMode2D.Impulse);
	}
}
