using UnityEngine;

/// <summary>
/// Data asset describing a musket: sprite, projectile, speed, reload time, shot pattern and how
/// long it may be carried.
/// </summary>
[CreateAssetMenu(fileName = "new Gun", menuName = ("Gun"))]
public class Gun : ScriptableObject
{
    public Sprite ImageOfGun;
    public Rigidbody2D ProjectileOfGun;
    public float bulletSpeed;
    public int reloadTime;

    //Shot pattern
    public bool line;
    public int lineElements;
    public bool spray;

    //Limited use
    public int Time;
    public bool TimeIsLimited;
}
