/*
 * Equips a Gun by pushing its time limit, image and limited-time flag into GameProgress and
 * handing the gun to ShootBullet. When GameProgress reports the musket timer at or below zero, it
 * throws a copy of the current gun's sprite upward and falls back to Standardgun.
 */
using UnityEngine;

public class MusketManager : MonoBehaviour
{
    [Header("Link Your Gun")]
    public ShootBullet shootBullet;
    [Header("InitGun")]
    public Gun gun;
    public Gun Standardgun;
    private bool weaponLost = false;
    private GameProgress gameProgress;
    public Rigidbody2D ThrowAwayWeapon;

    // Start is called before the first frame update
    void Start()
    {
        gameProgress = FindObjectOfType<GameProgress>();
        SetCurrentWeapon(gun);
    }

    public void SetCurrentWeapon(Gun _newGun)
    {
        gun = _newGun;
        weaponLost = false;
        gameProgress.SetMusketTimer(_newGun.Time);
        gameProgress.CurrentMusket = _newGun.ImageOfGun;
        gameProgress.MusketTimeIsLimited = _newGun.TimeIsLimited;
        shootBullet.SetGun(_newGun);
    }

    // Update is called once per frame
    void Update()
    {
        // weaponLost is set only after SetCurrentWeapon, which clears it. Without that order this
        // would repeat every frame whenever Standardgun's own timer also reads zero or less.
        if (gameProgress.GetMusketTimer() <= 0 && weaponLost == false)
        {
            Rigidbody2D MusketLost = Instantiate(ThrowAwayWeapon, transform.position, Quaternion.identity);
            MusketLost.GetComponent<SpriteRenderer>().sprite = gun.ImageOfGun;
            MusketLost.AddForce(Vector2.up*20, ForceMode2D.Impulse);
            SetCurrentWeapon(Standardgun);
            weaponLost = true;
        }
    }
}
