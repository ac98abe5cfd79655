/*
 * Patrols in state 0. The wolf walks in its facing direction and shows the jump sprite while
 * airborne. It jumps when the sensor sees the player, then ignores the player for two seconds. It
 * turns at walls. Each hit flips it and subtracts z from Health. The first drop to zero sets state
 * 666, shows the death sprite, stops movement and disables contact damage.
 */
using UnityEngine;

public class Enemy_Wolf : MonoBehaviour {
    [Header("The Wolf")]
    public int Health;
    public float speed;
    bool isDead;
    private UnityStandardAssets._2D.PlatformerCharacter2D plattformerCharacter2D;

    public Sprite sprite_Death;
    public Sprite sprite_Jump;

    [Header("Linked")]
    public ParticleSystem particelBlood;
    public Enemy_FindPlayer findPlayer;
    public GameObject attackPlayerOnContact;

    public SimpleAnimation simpleAnimation;
    private SpriteRenderer spriteRenderer;
    private int States;
    Animator animator;
    bool CoroutineStarted = false;

    public SensorBox sensorBox;
    Scream scream;
    bool ReadyForDetectEnemy = true;

    // Use this for initialization
    void Start ()
    {
        plattformerCharacter2D = GetComponent<UnityStandardAssets._2D.PlatformerCharacter2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();

    }
	
	// Update is called once per frame
	void Update ()
    {
   
        if (States == 0)
        {
            if (plattformerCharacter2D.m_Grounded)
                simpleAnimation.Play = true;
            else
            {
                simpleAnimation.Play = false;
                spriteRenderer.sprite = sprite_Jump;
            }

            bool ChooseRightDirection = plattformerCharacter2D.M_FacingRight();

            // Cleared every frame, so only the character's facing and wall flips set direction.
            findPlayer.FlipTowardsPlayer = false;
            if (ChooseRightDirection)
                plattformerCharacter2D.SimpleMove(speed);
            else plattformerCharacter2D.SimpleMove(-speed);

            if (sensorBox.PlayerDetected && ReadyForDetectEnemy)
            {
                Jump();
            }
            
            if(sensorBox.WallDetected)
            {
                plattformerCharacter2D.Flip();
            }

        }

    }

    void CheckAgainInSeconds()
    {
        ReadyForDetectEnemy = true;
    }

    void Jump()
    {
        float JumpDirection = 1;
        // Random jump strength between 80000 and 100000, passed with direction (1,1) to Jump2.
        float Gewalt = Random.Range(80000f, 100000f);
        plattformerCharacter2D.Jump2(new Vector2(JumpDirection, 1), Gewalt);

        ReadyForDetectEnemy = false;
        // CheckAgainInSeconds re-arms detection after two seconds.
        Invoke("CheckAgainInSeconds", 2);
    }

    public void ApplyDamage(Vector3 _posDamage)
    {
        // Each hit flips the facing, including hits after death.
        plattformerCharacter2D.Flip();
        Health -= (int)_posDamage.z;
        if (Health <= 0 && !isDead)
        {

            // A nonzero state stops all patrol logic in Update.
            States = 666;
            simpleAnimation.Play = false;
            spriteRenderer.sprite = sprite_Death;
            plattformerCharacter2D.SimpleMove(0);
            plattformerCharacter2D.StopMovement();
            findPlayer.FlipTowardsPlayer = false;
            attackPlayerOnContact.SetActive(false);

            isDead = true;
        }
    }
}
