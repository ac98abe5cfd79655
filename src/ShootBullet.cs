/*
 * Fires guns. Shoot plays smoke, fire, sound and muzzle-flash effects, then, if ammo allows, calls
 * ShootBasedOnType to spawn projectiles through CreateBullet. CreateBullet instantiates, rotates
 * and pushes each projectile with an impulse, and can make the camera follow it. guntype selects
 * the guns entry for sprite, speed, pattern and reload time, while GetGun and SetGun read and
 * write element 0. The ShootToDirection overloads fire projectileType0 from a position the caller
 * gives.
 */
using UnityEngine;

public class ShootBullet : MonoBehaviour
{
	public bool FollowBullet;
	private GameProgress gameProgress;
	public bool dontDisplayMusket;

	public int guntype;
	public Rigidbody2D SmokeElement;
	public Rigidbody2D FireElement;
	public bool InfiniteAmmo;
	public BulletManager bulletManager;

	public ParticleSystem particelSmoke;

	public Transform Bulletspawn;
	public Transform BulletspawnDown;
	public Transform BulletspawnUp;

	[SerializeField]
	public Gun[] guns;
	public AudioClip gunShotSound;
	public AudioSource audioSource;

	public SimpleAnimation GunFire;
	public GameObject GunFire_Obj;

	private SpriteRenderer spriteRenderer;
	
	public Rigidbody2D projectileType0;

	public PlayerSoundContainer playerSoundContainer;

	// Use this for initialization
	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		// Update repeats this check every frame, so later changes to guntype or to the array show
		// up on the sprite.
		if(!dontDisplayMusket && guns[guntype].ImageOfGun != null)
        {
			spriteRenderer.sprite = guns[guntype].ImageOfGun;
        }

		if (FollowBullet)
		{
			// Looked up only under FollowBullet, the same flag CreateBullet checks before using
			// it.
			gameProgress = FindObjectOfType<GameProgress>();
		}
	}

	/// <summary>
	/// Returns element 0 regardless of guntype; it matches the gun being fired only when guntype is
	/// 0.
	/// </summary>
	public Gun GetGun()
	{
		return guns[0];
	}

	// Update is called once per frame
	void Update()
	{
		if (!dontDisplayMusket && guns[guntype].ImageOfGun != null)
		{
			spriteRenderer.sprite = guns[guntype].ImageOfGun;
		}
	}

	public void SetGun(Gun _newGun)
	{
		if (playerSoundContainer != null)
		{
			playerSoundContainer.Sound_GrapSubweapon();
		}
		// Replaces element 0, the slot GetGun reads; firing reads guns[guntype].
		guns[0] = _newGun;
	}

	public void Shoot()
    {
        if (particelSmoke != null)
        {
			particelSmoke.Play();
		}

		// Five smoke copies, each at a random offset within one unit of this object.
		for (int i = 0; i < 5; i++)
        {
			if (SmokeElement != null)
            {
				Instantiate(SmokeElement, transform.position + (Vector3)Random.insideUnitCircle, Quaternion.identity);
			}
			
		}
		if (FireElement != null)
		{
			Instantiate(FireElement, Bulletspawn.position, Quaternion.identity);
		}

		if (audioSource != null && gunShotSound != null)
		{
			audioSource.PlayOneShot(gunShotSound);
		}

        if (GunFire_Obj != null)
        {
			Instantiate(GunFire_Obj, Bulletspawn.position+ Bulletspawn.transform.right*1f, transform.rotation);
        }

		// Without InfiniteAmmo a shot needs at least one normal bullet; at 0 the effects above
		// still play, no projectile spawns and the count stays at zero.
		if (InfiniteAmmo)
        {
			ShootBasedOnType();
		}
        else
        {
            if (bulletManager.normalBullets > 0)
            {
				ShootBasedOnType();
				bulletManager.normalBullets--;
			}
		}
	}

	public int GetReloadTime()
    {
		return guns[guntype].reloadTime;
	}

	public void ShootBasedOnType()
    {
        // line is checked before spray. A line gun spawns lineElements bullets one unit apart
        // along this object's right axis, e.g. 3 gives offsets 0, 1 and 2. A spray gun fires three
        // bullets at 0, +20 and -20 degrees. Any other gun fires one.
        if (guns[guntype].line)
        {
			for (int i = 0; i < guns[guntype].lineElements; i++)
			{
				CreateBullet(Bulletspawn.position + transform.right * i, 1, guns[guntype].bulletSpeed, 0, guns[guntype].ProjectileOfGun);
			}

		}
		else if (guns[guntype].spray)
		{
			CreateBullet(Bulletspawn.position, 1, guns[guntype].bulletSpeed, 0, guns[guntype].ProjectileOfGun);
			CreateBullet(Bulletspawn.position, 1, guns[guntype].bulletSpeed, 20, guns[guntype].ProjectileOfGun);
			CreateBullet(Bulletspawn.position, 1, guns[guntype].bulletSpeed, -20, guns[guntype].ProjectileOfGun);

		}
		else
		{
			CreateBullet(Bulletspawn.position, 1, guns[guntype].bulletSpeed, 0, guns[guntype].ProjectileOfGun);

		}
	}

	/// <summary>
	/// Impulse is _direction times _bulletSpeed, so the length of _direction scales the speed.
	/// There is no muzzle flash, no fire element and no ammo check.
	/// </summary>
	public void ShootToDirection(Vector3 _Pos, Vector3 _direction, float _bulletSpeed)
    {
		CreateBulletDirection(_Pos, 1, _bulletSpeed, _direction,  projectileType0);
		if (particelSmoke != null)
		{
			particelSmoke.Play();
		}
		if (audioSource != null && gunShotSound != null)
		{
			audioSource.PlayOneShot(gunShotSound);
		}
	}

	/// <summary>
	/// Spawns projectileType0 turned by _degree from this object's rotation, with an impulse
	/// strength of 1.0.
	/// </summary>
	public void ShootToDirection(Vector3 _Pos, float _degree, float _bulletSpeed)
	{
		CreateBullet(_Pos, 1, 1.0f, _degree, projectileType0);
		if (particelSmoke != null)
		{
			particelSmoke.Play();
		}
		if (audioSource != null && gunShotSound != null)
		{
			audioSource.PlayOneShot(gunShotSound);
		}
	}

	/// <summary>
	/// Spawns with this object's rotation, turns by _degree around z and pushes along the bullet's
	/// new right axis. SendMessage then passes the gun position to the projectile; Unity logs an
	/// error if no component receives SetGunPos.
	/// </summary>
	public void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree, Rigidbody2D _projectile)
	{
		Rigidbody2D bullet =	Instantiate(_projectile, Pos, transform.rotation);

		if (FollowBullet)
		{
			gameProgress.CameraFollowObject(bullet.transform, 1);
		}
		bullet.transform.Rotate(new Vector3(0, 0, _degree));
		bullet.AddForce(bullet.transform.right * _speed, ForceMode2D.Impulse);

		bullet.SendMessage("SetGunPos", transform.position);
	}

	/// <summary>
	/// Unlike CreateBullet, there is no camera follow, no extra rotation and no SetGunPos message.
	/// </summary>
	public void CreateBulletDirection(Vector3 Pos, int _damage, float _speed, Vector3 _direction, Rigidbody2D _projectile)
	{
		Rigidbody2D bullet = Instantiate(_projectile, Pos, transform.rotation);
		bullet.AddForce(_direction * _speed, ForceMode2D.Impulse);
	}
}
