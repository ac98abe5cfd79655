/*
 * Tracks an object's health, marks it active only while it is visible and alive, and runs its
 * death once health reaches zero. ApplyDamage lowers health by one per call, and Update notices
 * the drop on its next frame. Update then either hands the body to an attached Flesh, or disables
 * collision and children, starts a fade-out and spawns an explosion before destroying the object.
 */
using UnityEngine;

public class LivingThing : MonoBehaviour
{
    public bool isActivated = true;
    public Flesh flesh;
    public int Health;

    public int AmountOfExplosions;

    public Rigidbody2D Explosion;
    public float ExplosionRadius;

    private bool DeathSequenceSet = false;
    private SpriteRenderer spriteRenderer;
    private SpriteFadeOut spriteFadeOut;
    private Collider2D col2D;
    private CentralSoundEffects centralSoundEffects;
    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteFadeOut = GetComponent<SpriteFadeOut>();
        col2D = GetComponent<Collider2D>();
        centralSoundEffects = FindObjectOfType<CentralSoundEffects>();
    }

    private void SetChildsInactive()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    public virtual void Update()
    {
        if (spriteRenderer.isVisible && Health > 0)
        {
            isActivated = true;
        }
        else
        {
            isActivated = false;
        }

        if (Health <= 0)
        {
            if (flesh != null)
            {
                flesh.DestroyBody();
                DeathSequenceSet = true;
            }
            // DeathSequenceSet makes this branch run only once, since Update keeps seeing zero
            // health on later frames.
            if (DeathSequenceSet == false)
            {
                col2D.enabled = false;
                SetChildsInactive();
                isActivated = false;
                if (spriteFadeOut != null)
                {
                    spriteFadeOut.DoFadeOut = true;
                }
                StartCoroutine(DeathSequence());
                DeathSequenceSet = true;
            }
        }
    }

    private System.Collections.IEnumerator DeathSequence()
    {
        // The explosion lands at a random offset inside a square of half-width ExplosionRadius
        // around the object.
        float RndX = Random.Range(-ExplosionRadius, ExplosionRadius);
        float RndY = Random.Range(-ExplosionRadius, ExplosionRadius);
        Vector3 Disposition = new Vector3(RndX, RndY, 0);
        Instantiate(Explosion, transform.position + Disposition, transform.rotation);
        // Waits a frame before destroying the object.
        yield return new WaitForSeconds(0);
        Destroy(gameObject);
    }

    public virtual void ApplyDamage(Vector3 _PosDamage)
    {
        centralSoundEffects.DeathOfLenkSchädelSound();
        // The damage vector is not used; every call removes exactly one point.
        Health -= 1;
    }
}
