using UnityEngine;

/// <summary>
/// Hit box that damages the player at most once per attack. DealDamage arms it, and the first
/// player contact deals the damage and disarms it. InitNewDamage clears hasAttacked for the next
/// attack.
/// </summary>
public class AttackBox : MonoBehaviour
{
    public bool isRight;

    SpriteRenderer spriteRenderer;

    bool isAttacking;
    bool hasAttacked;
    int Damage;

    Player_Movement playerMovement;

    void Start()
    {
        //hier wird der spriteRenderer initi
        spriteRenderer = GetComponent<SpriteRenderer>();

        InitNewDamage();
    }

    void FixedUpdate()
    {
        if (isAttacking)
        {
            spriteRenderer.color = Color.red;
        }
        else
        {
            spriteRenderer.color = Color.green;
        }
    }

    /// <summary>
    /// Bereit den Angriffs Kasten vor
    /// </summary>
    public void InitNewDamage()
    {
        // Call before each attack; while hasAttacked stays true, no further hit lands.
        hasAttacked = false;
        isAttacking = false;
    }

    /// <summary>
    /// Det Angriffskasten bekommt die Erlaubniss zum attackieren
    /// </summary>
    /// <param name="_damage"> wie viel HP wird verloren</param>
    public void DealDamage(int _damage)
    {
        isAttacking = true;
        Damage = _damage;
    }

    /// <summary>
    /// Stoppt den Angriffskasten
    /// </summary>
    public void StopDamage()
    {
        isAttacking = false;
    }

    /// <summary>
    /// Stay instead of Enter, so a player already inside the box when it gets armed is still hit.
    /// </summary>
    private void OnTriggerStay2D(Collider2D _other)
    {
        //Der Angriff trifft den Player nur einmal
        if (_other.gameObject.tag == "Player")
        {
            if (isAttacking)
            {
                if (!hasAttacked)
                {
                    // The hit goes to the Player_Movement of the player touched.
                    playerMovement = _other.GetComponentInParent<Player_Movement>();

                    // Knockback direction is the opposite of isRight.
                    playerMovement.SetDamageDirection(!isRight);
                    playerMovement.ApplyDamage(Damage);
                    hasAttacked = true;
                    isAttacking = false;
                }
            }
        }

    }

    private void OnTriggerExit2D(Collider2D _other)
    {
    }
}
