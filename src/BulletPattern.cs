/*
 * Fires a sequence of configured beats from an enemy while its renderer is on screen. Update waits
 * delayForShootingBulletWhenOnScreen seconds after the renderer becomes visible. Once the cooldown
 * in Nextattack has passed and the enemy counts as alive, it starts the Attack coroutine for the
 * current beat. The coroutine plays the sound and animation cues, waits the beat's TelegraphTime,
 * then ProceedBeat spawns the projectile through BulletMaker, sets the next cooldown and advances
 * the index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BulletMaker))]
public class BulletPattern : MonoBehaviour
{
    [Header("AttackOptions")]
    public bool AutoAttack = true;
    public bool randomAttacks;
    public bool XDirectionMirrored;

    [Header("BreathAndDie")]
    public bool IgnoreBreathAndDie;
    public BreathAndDie breathAndDie;

    [Header("The Animator")]
    public Animator animator;

    [Header("Audio")]
    public AudioSource audioSource;
    public AudioClip AttackSound;

    [Header("The BulletPattern")]
    public BulletPattern_Beat[] bulletPatternBeat;
    private BulletMaker bulletMaker;
    private int Index;
    private float Nextattack;
    private Renderer renderer;
    private bool coRoutinePlaying;
    private bool isAlive;
    private bool isOnScreen;
    private float screenTime;
    public float delayForShootingBulletWhenOnScreen;
    private bool TimerSet;
    public bool DoCamShake;
    private CameraShake cameraShake;

    private void Start()
    {
        bulletMaker = GetComponent<BulletMaker>();
        renderer = GetComponent<Renderer>();
        cameraShake = FindObjectOfType<CameraShake>();
    }

    private void Update()
    {
        // The delay starts once per visible period; TimerSet stops it from being pushed forward on
        // every visible frame.
        if (renderer.isVisible && !TimerSet)
        {
            screenTime = Time.time + delayForShootingBulletWhenOnScreen;
            TimerSet = true;
        }

        if (Time.time > screenTime)
        {
            if (renderer.isVisible)
            {
                isOnScreen = true;
            }
        }

        // Leaving the screen clears both flags, so coming back into view restarts the full delay.
        if (!renderer.isVisible)
        {
            isOnScreen = false;
            TimerSet = false;
        }

        if (breathAndDie != null)
        {
            // isAlive is true while GetIsDead() reports false, and firing
            // requires it unless IgnoreBreathAndDie is set.
            isAlive = !breathAndDie.GetIsDead();
        }

        if (isOnScreen)
        {
            // Without a BreathAndDie reference, the enemy fires only if IgnoreBreathAndDie is set.
            if (breathAndDie == null && IgnoreBreathAndDie == false)
            {
                return;
            }

            if (Time.time > Nextattack)
            {
                if (AutoAttack)
                {
                    if (isAlive || IgnoreBreathAndDie)
                    {
                        if (randomAttacks)
                        {
                            Index = Random.Range(0, bulletPatternBeat.Length);
                        }

                        BulletPattern_Beat beat = bulletPatternBeat[Index];

                        // Nextattack moves forward only in ProceedBeat, so Update keeps reaching
                        // this point while the coroutine waits out TelegraphTime; this flag stops
                        // a second coroutine from starting in that window.
                        if (!coRoutinePlaying)
                        {
                            StartCoroutine(Attack(beat));
                        }
                    }
                }
            }
        }
    }

    IEnumerator Attack(BulletPattern_Beat _beat)
    {
        coRoutinePlaying = true;

        if (audioSource != null && _beat.playAttackSound)
        {
            audioSource.PlayOneShot(AttackSound);
        }

        if (animator != null && _beat.playAttackAnim)
        {
            animator.SetTrigger("Attack");
        }

        yield return new WaitForSeconds(_beat.TelegraphTime);
        ProceedBeat(_beat);

        coRoutinePlaying = false;
    }

    private void ProceedBeat(BulletPattern_Beat currentBeat)
    {
        Vector3 Direction = currentBeat.Direction;

        if (XDirectionMirrored)
        {
            Direction = new Vector3(Direction.x * -1, Direction.y, Direction.z);
        }

        bulletMaker.CreateBulletDirection(currentBeat.StartPos.position, currentBeat.Speed, Direction, currentBeat.Projectile);

        if(cameraShake != null)
        {
            if(DoCamShake)
            {
                cameraShake.shakeDuration = 0.5f;
            }		
        }

        Nextattack = Time.time + currentBeat.RateTillNextShot;
        Index++;

        // In sequence mode the index wraps after the last beat; e.g. with 3 beats, Index goes 0,
        // 1, 2, and the 3 reached after the third shot becomes 0. In random mode Update replaces
        // the index before each use.
        if (Index + 1 > bulletPatternBeat.Length)
        {
            if (randomAttacks == false)
            {
                Index = 0;
            }
        }
    }
}
