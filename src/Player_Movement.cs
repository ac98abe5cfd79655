using UnityEngine;

/// <summary>
/// Player component that AttackBox hurts: the hit's direction is set first, then the damage is
/// taken from Health.
/// </summary>
public class Player_Movement : MonoBehaviour
{
    public int Health;
    public bool LookRight;

    bool damageToRight;

    /// <summary>
    /// The direction the player is knocked towards by the next hit.
    /// </summary>
    public void SetDamageDirection(bool _toRight)
    {
        damageToRight = _toRight;
    }

    public void ApplyDamage(int _damage)
    {
        Health -= _damage;
    }
}
