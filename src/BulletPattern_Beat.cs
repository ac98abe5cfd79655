/*
 * Settings for one BulletPattern shot: projectile, origin, launch vector, telegraph delay,
 * cooldown and cue flags.
 */
using UnityEngine;

[System.Serializable]
public class BulletPattern_Beat
{
    public Rigidbody2D Projectile;
    public float Speed;
    public Transform StartPos;
    public Vector3 Direction;
    public float TelegraphTime;
    public float RateTillNextShot;
    public bool playAttackAnim;
    public bool playAttackSound;
}
