/*
 * Holds the player's health, maximum health, blighted-heart count and death state, and reports
 * changes through localized MessageOnScreen texts and sounds. ApplyDamage takes the damage amount
 * from the vector's z, first adding back one health per blighted heart held. It then starts an
 * invincibility window of InvincibleSecond seconds, shown as a red tint, and marks the player dead
 * at zero health. SetAlive undoes the death state. Holding F1 and pressing G turns on god mode, in
 * which hits still trigger their effects but take no health.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using TMPro;

public class HealthManager : MonoBehaviour {

    public int Health;
    public int MaxHealth;
    /// <summary>
    /// Blighted hearts picked up since the last hit; set to 0 in Awake and after every hit.
    /// </summary>
    public int KrankesHerz;
    public bool isDead;

	public DeadMenu deadMenu;
	public ParticleSystem particleBlood;
	public MessageOnScreen messageOnScreen;
	public bool InvincibleFrame;
    private InActiveTimer inActiveTimer;
    private Animator animator;
	public float InvincibleSecond;
	/// <summary>
	/// Time.time at which the current invincibility window ends.
	/// </summary>
	float timer;

	bool GodMode;
	public GameObject KrankesHerzObj;
	SpriteRenderer spriteRen;

    PlayerSoundContainer playerSoundContainer;
    LocalizationManager localizatioManager;


    [Header("AudioStuff")]
    public AudioSource audioSource;
    public AudioClip SoundOfHit;
    public AudioClip SoundOfGetHealth;
    public AudioClip SoundOfKrankesHerz;

    [Header("Voices")]
    public AudioSource audioSourceVoices;
    public AudioClip SoundOfGetHealth_Voice;
    public AudioClip SoundOfKrankesHerz_Voice;

    // Use this for initialization
    void Awake () {
        playerSoundContainer = GetComponent<PlayerSoundContainer>();
        localizatioManager = FindObjectOfType<LocalizationManager>();

        inActiveTimer = GetComponent<InActiveTimer>();
		animator = GetComponent<Animator>();
		spriteRen = GetComponent<SpriteRenderer>();

        // Needs an object tagged Message that carries MessageOnScreen, or Awake throws.
        messageOnScreen = GameObject.FindGameObjectWithTag("Message").GetComponent<MessageOnScreen>();
        KrankesHerz = 0;
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.G) && Input.GetKey(KeyCode.F1))
        {
            SetGodMode(true);
            if (messageOnScreen != null)
            {
                messageOnScreen.DisplayText(localizatioManager.GetText("GOD_MODE"));
            }
        }

		if(InvincibleFrame)
		{
			spriteRen.color = Color.red;
			if(Time.time > timer)
			{
				InvincibleFrame = false;
			}
		}
		else
		{
			spriteRen.color = Color.white;
		}
    }


    public void ApplyHealth(int _HP)
    {
        // Health is raised first and clamped afterwards. With Health 4 and MaxHealth 5, +1 gives 5
        // and a "+ 1" message; from 5 it reaches 6, shows MAX_HEALTH and is clamped back to 5. The
        // sounds play in both cases.
        Health = Health + _HP;

        if (playerSoundContainer != null)
        {
            playerSoundContainer.Sound_GrapHeart();
            playerSoundContainer.VoiceSound_Herz();
        }


        if (Health > MaxHealth)
        {

            if (messageOnScreen != null)
            {
                messageOnScreen.DisplayText(localizatioManager.GetText("MAX_HEALTH"));
            }

            LimitHealth();
        }
        else
        {
            if (messageOnScreen != null)
            {
                messageOnScreen.DisplayText("+ " + _HP + " " + localizatioManager.GetText("GET_HEALTH"));
            }
        }
        
    }

    public void ApplyHeartContainer()
    {

        if(localizatioManager != null)
        {
            messageOnScreen.DisplayText(localizatioManager.GetText("GET_HEART_CONTAINER"));
        }
        // Raises the maximum, saves it as HeartContainers in PlayerPrefs, and refills health.
        MaxHealth++;
        PlayerPrefs.SetInt("HeartContainers", MaxHealth);
        Health = MaxHealth;
    }

    public void MessageFullHealth()
    {
        if(messageOnScreen != null)
        {
            messageOnScreen.DisplayText(localizatioManager.GetText("MAX_HEALTH"));
        }
        
    }

    public void LimitHealth()
    {
        if (Health > MaxHealth)
            Health = MaxHealth;
    }
    public void ApplyKrankesHerz()
    {
        KrankesHerz = KrankesHerz + 1;
        PlayerPrefs.SetInt("BlightedHeartTaken", 1);

        if (playerSoundContainer != null)
        {
            playerSoundContainer.Sound_GrapKrankesHerz();
            playerSoundContainer.VoiceSound_KrankesHerz();

        }


        if (messageOnScreen != null)
        {
            messageOnScreen.DisplayText(localizatioManager.GetText("GET_BLIGHTED_HEART"));
            
        }

        // The second blighted heart hurts the player for 5 through ApplyDamage, which reads only
        // z. The two hearts are added back first, so the net loss is 3. During invincibility the
        // hit is ignored and the count stays at 2.
        if (KrankesHerz == 2)
        {
            gameObject.SendMessage("ApplyDamage", new Vector3(1, 1, 5));
        }
    }
	public void ApplyDamage(Vector3 _PosDamage)
	{
        if (!InvincibleFrame && !isDead)
        {

            // Example: Health 3 with one heart and z = 2 becomes 3 + 1 - 2 = 2.
            Health = Health + KrankesHerz;
            if (KrankesHerz > 0)
            {
                Instantiate(KrankesHerzObj, transform.position + Vector3.up, transform.rotation);
            }
            if (audioSource != null && SoundOfHit != null)
            {
                audioSource.PlayOneShot(SoundOfHit);
            }

            KrankesHerz = 0;

            // God mode skips only the subtraction; hearts are still cashed in and the
            // invincibility window still starts.
            if (!GodMode)
            {
                Health = Health - (int)_PosDamage.z;
            }
            particleBlood.Play();
            timer = Time.time + InvincibleSecond;
            InvincibleFrame = true;
            // Sets the animator's isDead flag and puts InActiveTimer into its dead state;
            // GameProgress watches isDead.
            if (Health <= 0 && !isDead)
            {
                animator.SetBool("isDead", true);
                inActiveTimer.SetDead();
                inActiveTimer.readyForAction = false;
                isDead = true;
                InvincibleFrame = false;
            }
        }
		
	}

    /// <summary>
    /// Reverses the death state and sets health directly, without the MaxHealth clamp.
    /// </summary>
    public void SetAlive(int _health)
    {
        inActiveTimer.SetAlive();
        inActiveTimer.readyForAction = true;
        isDead = false;
        InvincibleFrame = false;
        Health = _health;
    }
    public void SetGodMode(bool mode)
    {
        GodMode = mode;
    }
    /// <summary>
    /// Activates the DeadMenu object and sets its isDead flag.
    /// </summary>
    public void ShowDeadMenu()
    {
        deadMenu.gameObject.SetActive(true);
        deadMenu.isDead = true;
    }

}
