/*
 * Gives a sprite four hit points, shown by five sprites, and revives it after a delay. ApplyDamage
 * subtracts the z component of the given vector from Health and redraws the sprite through
 * DisplaySprite. At zero or below it starts DeadTimer, which sets isDead, disables the collider
 * and waits 10 s. DeadTimer then restores full health, tints the sprite GhostColor for 0.5 s and
 * re-enables everything. While isDead is set, ApplyDamage does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Nachwachser : MonoBehaviour
{
    public Color GhostColor;
    private int MaxHealth;
    private int Health = 4;
    private SpriteRenderer spriteRenderer;
    private Collider2D coll;
    public Sprite Tot;
    public Sprite Viertel;
    public Sprite Halb;
    public Sprite DreiViertel;
    public Sprite Voll;
    private bool isDead;

    // Start is called before the first frame update
    void Start()
    {
        // MaxHealth takes the initial Health so DeadTimer can restore it later.
        MaxHealth = Health;
        coll = this.GetComponent<Collider2D>();
        spriteRenderer = this.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Health < MaxHealth && !isDead)
        {
        }
    }

    private void DisplaySprite()
    {
        if (Health == 4)
        {
            spriteRenderer.sprite = Voll;
        }

        if (Health == 3)
        {
            spriteRenderer.sprite = DreiViertel;
        }

        if (Health == 2)
        {
            spriteRenderer.sprite = Halb;
        }

        if (Health == 1)
        {
            spriteRenderer.sprite = Viertel;
        }

        if (Health <= 0)
        {
            spriteRenderer.sprite = Tot;
        }
    }

    public virtual void ApplyDamage(Vector3 _PosDamage)
    {
        if (!isDead)
        {
            // Health 4 hit with z = 3 drops to 1 and shows Viertel; a hit with z = 5 drops it to
            // -1, shows Tot and starts the timer.
            Health = Health - (int)_PosDamage.z;
            DisplaySprite();
            if (Health <= 0)
            {
                StartCoroutine(DeadTimer());
            }
        }
    }

    private IEnumerator DeadTimer()
    {
        isDead = true;
        coll.enabled = false;
        yield return new WaitForSeconds(10);
        Health = MaxHealth;
        spriteRenderer.sprite = Voll;
        spriteRenderer.color = GhostColor;
        yield return new WaitForSeconds(0.5f);
        spriteRenderer.color = Color.white;
        coll.enabled = true;
        isDead = false;
        Health = MaxHealth;
    }

}
