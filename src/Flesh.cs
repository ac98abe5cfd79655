/*
 * Makes a dead body explode in stages and hands out score. SetFirstKill awards score once when the
 * body first dies. DestroyBody starts the BloodMaker sequence, which sprays flesh pieces in
 * shrinking intervals, then a final burst, spawns follow-up objects, awards score and combo again,
 * and destroys the object. ExplosioStarted is set when the sequence begins, and the zombie reads
 * it to refuse revival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Flesh : MonoBehaviour
{
    public int AmountOfExplosionTillFinal;
    public int Score;

    public bool scriptedActivation;

    public Rigidbody2D FleshElement;
    public Rigidbody2D FinalElement;
    public Rigidbody2D CentralExplosion;


    public AudioSource audioSource;
    public AudioClip explosionSound;
    private bool ExplosioStarted;
    private GameProgress gameProgress;
    private SpriteRenderer spriteRenderer;
    bool isRed;
    private bool FirstKillSet;
    public Rigidbody2D[] ObjectsAfterDeath;

    public Rigidbody2D ScoreElement;
    public WormDestroyer wormDestroyer;

    [Header("FinalBullet")]
    public Rigidbody2D BulletAfterDeath;
    public Vector2 Direction;
    public float speed;
    public Transform spawnPos;

    private CameraShake cameraShake;

    public bool SetBloodOnScreen;
    private Player_Ingame_UI bloodOnScreen;

    [Header("SetActiveWhenExplode")]
    public GameObject setActiveWhenDead;
    private CentralSoundEffects centralSoundEffects;
    public CreateWhenDestroyed TriggerCreateWhenDestroyed;
    private int CurrentMode;

    // Start is called before the first frame update
    void Start()
    {
        gameProgress = FindObjectOfType<GameProgress>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        cameraShake = FindObjectOfType<CameraShake>();
        centralSoundEffects = FindObjectOfType<CentralSoundEffects>();

        CurrentMode = PlayerPrefs.GetInt("Mode");

        if (SetBloodOnScreen)
        {
            bloodOnScreen = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Player_Ingame_UI>();
        }

        if(CurrentMode == 1)
        {
            // In mode 1, every score this body grants is tripled. For example, 50 becomes 150.
            Score = Score * 3;
        }
    }

    public bool GetExplosionStarted()
    {
        return ExplosioStarted;
    }
    public void DestroyBody()
    {
        // Ignored once the sequence is running, or when activation is scripted.
        if(!ExplosioStarted && !scriptedActivation)
        {
            StartCoroutine("BloodMaker");
        }
    }

    public void SetFirstKill()
    {
        if(!FirstKillSet)
        {

            CreateScoreElement();
            gameProgress.ApplyScore(Score);

            FirstKillSet = true;
        }

    }


    /// <summary>
    /// Combo reset is suspended for the whole sequence and re-enabled after ApplyCombo. Each round
    /// plays a sound, sprays 9 pieces and waits. The waits shrink by 0.1 seconds per round (0.5,
    /// 0.4, 0.3 and so on) while the sprite alternates red and gray.
    /// </summary>
    IEnumerator BloodMaker()
    {
        ExplosioStarted = true;
        float ExplosionTimer = 0.5f;

        float rnd1 = Random.Range(1, 4);
        gameProgress.SetNoComboReset(true);
        for (int i = 0; i < AmountOfExplosionTillFinal; i++)
        {
            if (audioSource != null)
            {
                audioSource.PlayOneShot(explosionSound);
            }

            for (int j = 0; j < 9; j++)
            {
                float rndBullet = Random.Range(-5f, 5f);
                // The 9 pieces are spaced at 45-degree steps from 0 to 360 degrees, so the first
                // and last point the same way. Each gets the same random offset of up to 5 for
                // both angle and speed.
                CreateBullet(transform.position, 10 + rndBullet, (j * 45) + (rndBullet), FleshElement);
            }

            yield return new WaitForSeconds(ExplosionTimer);

            if(spriteRenderer != null)
            {
                if(!isRed)
                {
                    spriteRenderer.color = Color.red;
                    isRed = true;
                }
                else
                {
                    spriteRenderer.color = Color.gray;
                    isRed = false;
                }
            }
            ExplosionTimer = ExplosionTimer - 0.1f;
        }
        float rnd = Random.Range(0f, 0.2f);

        yield return new WaitForSeconds(rnd);

        if (audioSource != null)
        {
            audioSource.PlayOneShot(explosionSound);
        }
        for (int i = 0; i < 16; i++)
        {
            // Both use the integer overload, so the angle step is 1 to 29 and the speed is 10 to
            // 19. Piece i flies at i times its own step.
            float rnd2 = Random.Range(1, 30);
            float rndSpeed = Random.Range(10, 20);
            CreateBullet(transform.position, rndSpeed, i * rnd2, FinalElement);
        }

        for (int j = 0; j < ObjectsAfterDeath.Length; j++)
        {
            Rigidbody2D rb = Instantiate(ObjectsAfterDeath[j], transform.position, transform.rotation);
            rb.AddForce(Vector2.up * 10, ForceMode2D.Impulse);
        }


        if (CentralExplosion != null)
        {
            Instantiate(CentralExplosion, transform.position, transform.rotation);
        }

        centralSoundEffects.PlayExplosionSound();

        if (wormDestroyer != null)
        {
            wormDestroyer.KillWormElements();
        }


        // This score is given on top of the one from SetFirstKill, and it is given again each time
        // the sequence finishes.
        CreateScoreElement();
        gameProgress.ApplyScore(Score);

        if (cameraShake != null)
        {
            cameraShake.shakeDuration = 0.3f;
        }

        gameProgress.ApplyCombo();
        gameProgress.SetNoComboReset(false);

        if (BulletAfterDeath != null)
        {
            Rigidbody2D rb = Instantiate(BulletAfterDeath, spawnPos.position, spawnPos.rotation);
            rb.AddForce(Direction * speed, ForceMode2D.Impulse);
        }


        if (TriggerCreateWhenDestroyed != null)
        {
            TriggerCreateWhenDestroyed.CreateElement();
        }

        if(SetBloodOnScreen)
        {
           bloodOnScreen.SetBloodOnScreen();
        }


        // Keeps a total count of exploded bodies in PlayerPrefs.
        int FleshKills = PlayerPrefs.GetInt("FleshKills");
        PlayerPrefs.SetInt("FleshKills", FleshKills + 1);

        if (setActiveWhenDead != null)
        {
            setActiveWhenDead.SetActive(true);
        }
            Destroy(this.gameObject);

    }

    private void CreateScoreElement()
    {
        if (ScoreElement != null)
        {
            Rigidbody2D scrEl = Instantiate(ScoreElement, transform.position, Quaternion.identity);
            scrEl.AddForce(Vector2.up * 3, ForceMode2D.Impulse);

            // The number shown is combo times base score. For example, combo 3 with Score 50 shows
            // "150".
            int Multiplikation = gameProgress.GetCombo() * Score;

            scrEl.GetComponent<TMPro.TextMeshPro>().SetText(Multiplikation.ToString());
        }
    }
    /// <summary>
    /// Rotates the piece by the negative angle around z, so angles turn clockwise from straight up.
    /// It then pushes the piece along its rotated up direction.
    /// </summary>
    void CreateBullet(Vector3 Pos, float _speed, float _degree, Rigidbody2D _projectile)
    {
        Rigidbody2D rbproj = Instantiate(_projectile, Pos, Quaternion.Euler(new Vector3(0, 0, -_degree)));
        rbproj.AddForce(rbproj.transform.up * _speed, ForceMode2D.Impulse);
    }
}
