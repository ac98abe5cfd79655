/*
 * Spawns a projectile prefab at a given position with no rotation and launches it with one
 * impulse.
 */
using UnityEngine;

public class BulletMaker : MonoBehaviour
{
    public Transform BulletSpawn;

    public void CreateBulletDirection(Vector3 Pos, float _speed, Vector3 _direction, Rigidbody2D _projectile)
    {
        Rigidbody2D BulletInstantiate = Instantiate(_projectile, Pos, Quaternion.identity);
        // The impulse is direction times speed, so a non-unit direction also scales the launch
        // strength.
        BulletInstantiate.AddForce(_direction * _speed, ForceMode2D.Impulse);
    }
}
