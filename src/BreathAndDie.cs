/*
 * ApplyDamage subtracts the z component of the hit vector from Health while the creature is alive.
 * At zero, CreatureDies switches off attacks, audio and shooting, sets the dead animation, spawns
 * and destroys the listed objects and, with AutoAwaken, schedules AwakeFromTheDead. Reviving turns
 * audio, auto-shooting, the contact attack and the Enemy tag back on. Objects that were destroyed
 * or created at death stay as they are.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Enemy that dies at zero health and can come back to life after TimeTillAwaken seconds with
/// HealthAfterAwaken.
/// </summary>
public class BreathAndDie : MonoBehaviour
{
    [Header("Health")]
    public int Health;
    public int HealthAfterAwaken;

    [Header("Awaken")]
    public bool AutoAwaken;

    [Header("Trigger Flesh")]
    public bool DestroyBodyAfterKill;
    [Header("The Links")]
    public Flesh flesh;
    public ParticleSystem particleBlood;
    public GameObject attackPlayerOnContact;

    public Scream scream;
    public Animator animator;

    private SpriteRenderer SpriteR;
    private bool isDead;

    //objects that needs to be shut down
    [Header("Destroy Slaves")]
    public GameObject[] toDestroyWhenDead;
    [Header("Create After Dead")]
    public GameObject[] toCreateWhenDead;
    [Header("StopShootingAfterDead")]
    public BulletPattern BulletPattern;
    [Header("Audio (Stop When Dead)")]
    public AudioSource audioSource;


    [Header("AutoShootAtPlayer?")]
    public Enemy_ShootAtPlayer enemy_ShootAtPlayer;

    public float TimeTillAwaken =1;
    void Start()
    {
        SpriteR = GetComponent<SpriteRenderer>();
    }

    public bool GetIsDead()
    {
        return isDead;
    }

    public void AwakeFromTheDead()
    {   
        if(audioSource != null)
        {
            audioSource.enabled = true;
        } 
        if (enemy_ShootAtPlayer != null)
        {
            enemy_ShootAtPlayer.enabled = true;
        }

        Health = HealthAfterAwaken;
        SpriteR.color = Color.white;
        gameObject.tag = "Enemy";
        if (animator != null)
        {
            animator.SetBool("isDead", false);
        }

        // attackPlayerOnContact must be assigned for a revive to complete.
        attackPlayerOnContact.SetActive(true);

        isDead = false;
    }

    public void ApplyDamage(Vector3 _PosDamage)
    {
        // Hits on a dead creature are ignored, so CreatureDies runs once per life.
        if (!isDead)
        {
            // Damage arrives in the z component and is truncated toward zero: z = 2.9 removes 2
            // health, and z = 0.5 removes none.
            Health -= (int)_PosDamage.z; 
            if(particleBlood != null)
            {
                particleBlood.Play();
            }

            if (Health <= 0)
            {
                CreatureDies();
            }
        }
    }
    void CreatureDies()
    {
        if(BulletPattern != null)
        {
            // Destroys only the BulletPattern component, not its GameObject, and a revive does not
            // bring it back.
            Destroy(BulletPattern);
        }

        if(scream != null)
        {
            scream.PlayScream();
        }

        if(flesh != null)
        {
            // The corpse is retagged only when a flesh is linked; a revive sets the tag back to
            // Enemy either way.
            gameObject.tag = "Flesh";
            flesh.SetFirstKill();
        }

        if(enemy_ShootAtPlayer != null)
        {
            enemy_ShootAtPlayer.enabled = false;
        }


        if (animator != null)
        {
            animator.SetBool("isDead", true);
        }
        if (attackPlayerOnContact != null)
        {
            attackPlayerOnContact.SetActive(false);
        }
       
        if(audioSource != null)
        {
            audioSource.enabled = false;
        }
        
        // flesh must be assigned whenever DestroyBodyAfterKill is set.
        if (DestroyBodyAfterKill)
        {
            flesh.DestroyBody();
        }
        isDead = true; //schlitz enemy spawn

        if (toCreateWhenDead.Length > 0)
        {
            for (int i = 0; i < toCreateWhenDead.Length; i++)
            {
                if(toCreateWhenDead[i] != null)
                {
                    // Each non-null prefab spawns at the creature's current position and rotation.
                    Instantiate(toCreateWhenDead[i], transform.position, transform.rotation);
                }
            }
        }

        if (toDestroyWhenDead.Length > 0)
        {
            for (int i = 0; i < toDestroyWhenDead.Length; i++)
            {
                if(toDestroyWhenDead[i] != null)
                {
                    Destroy(toDestroyWhenDead[i].gameObject);
                }
            }
        }
   
           
        // Revives after TimeTillAwaken seconds.
        if (AutoAwaken)
        {
            // Invoke calls the method by name, so renaming AwakeFromTheDead breaks the revive
            // without a compile error.
            Invoke("AwakeFromTheDead", TimeTillAwaken);
        }
    }
}
