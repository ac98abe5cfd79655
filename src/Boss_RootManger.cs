/*
 * Holds the boss's health and drives what happens around it. Awake finds the health bar, name
 * label, player and music objects and doubles Health in hard mode. Update writes the boss name
 * every frame. SetHealth pushes each new value to the health bar and runs the death sequence once
 * when health reaches zero. Boss scripts read GetHealthPercentage to choose attacks and spawns and
 * call SetHealth to deal damage.
 */
using UnityEngine;
using TMPro;

public class Boss_RootManger : MonoBehaviour
{ 
    [Header("Destroy when Dead")]

    public GameObject[] destroyWhenDead;
    [Header("Fehleranfälllig!!")]
    [SerializeField] private BossHealthBar bossHealthBar;

    [SerializeField] private TextMeshPro BossName;

    public HealthManager playerHealthManager;
    [Header("KillSpawnedEnemies")]
    public Boss_SpawnEnemies spawneEnemies;

    [Header("Flesh for Mini Boss")]
    public Flesh flesh;

    [Header("No Levelchange?")]
    public ReturnFromBossFight returnFromBossFight;

    [Header("XML Tag")]
    public string NameOfBoss;
    public string NameOfBossWhenDead;
   
  
    [Header("Health")]
    public int Health;

    [Header("AutoShootAtPlayer")]
    public Enemy_ShootAtPlayer enemy_ShootAtPlayer;

    [Header("DeactivateIn5Seconds")]
    public GameObject[] deactivateInFiveSeconds;
    private int MaxHealth;
    private LoadLevelAutomaticByTimer levelLoader;
    private bool isDead;

    private InitPlayerValues initPlayerValues;
    private MusicContainer musicContainer;
    private PlayerSoundContainer playerSoundContainer;


    private LocalizationManager localizationManager;
    private int CurrentMode; // 0 easy 1 hard
    private void Awake()
    {
        localizationManager = FindObjectOfType<LocalizationManager>();

        // HardModeInit must run before MaxHealth and the health bar are set below. In hard mode,
        // 50 Health becomes 100, and both the bar and the percentages use 100 as the maximum.
        HardModeInit();

        if (bossHealthBar == null)
        {
            bossHealthBar = GameObject.FindGameObjectWithTag("BossHealthBar").GetComponent<BossHealthBar>();
        }

        if (BossName == null)
        {
            BossName = GameObject.FindGameObjectWithTag("BossName").GetComponent<TextMeshPro>();
        }

        // Requires an object at Player_1/Character in the scene, since its components are read on
        // the next lines.
        GameObject p1 = GameObject.Find("Player_1/Character");
        playerHealthManager = p1.GetComponent<HealthManager>();
            playerSoundContainer = p1.GetComponent<PlayerSoundContainer>();

        levelLoader = GetComponent<LoadLevelAutomaticByTimer>(); //muss auf boss direkt sitzen
        bossHealthBar.maxHP = Health;
        bossHealthBar.HP = Health;
        initPlayerValues = FindObjectOfType<InitPlayerValues>();
        

        musicContainer = FindObjectOfType<MusicContainer>();
        MaxHealth = Health;


        // The listed objects are switched on now and switched off again by the Invoke five seconds
        // later.
        if (deactivateInFiveSeconds.Length != 0)
        {
            ActivateTheFivers();
        }

        if (deactivateInFiveSeconds.Length != 0)
        {
            Invoke("DeactivateInFiveSeconds", 5);
        }
    }

    private void ActivateTheFivers()
    {
        for (int i = 0; i < deactivateInFiveSeconds.Length; i++)
        {
            deactivateInFiveSeconds[i].SetActive(true);
        }
    }

    private void DeactivateInFiveSeconds()
    {
        for (int i = 0; i < deactivateInFiveSeconds.Length; i++)
        {
            deactivateInFiveSeconds[i].SetActive(false);
        }
    }

    private void HardModeInit()
    {
        CurrentMode = PlayerPrefs.GetInt("Mode");
        if (CurrentMode == 1)
        {
            Health *= 2;
        }
    }

    private void OnEnable()
    {
       
        // musicContainer is found in Awake, which Unity runs before OnEnable on the same object,
        // so it is already set on the first call.
        musicContainer.PlayBossMusic();
    }


    private void Update()
    {
        // Clamps only the stored value; the health bar keeps whatever SetHealth last wrote.
        if (Health <= 0)
        {
            Health = 0;
        }


        //BOSSNAMENTAG
        if (localizationManager != null)
        {
            // Switches to the dead-name key once SetHealth has set isDead. Without a
            // LocalizationManager, the raw NameOfBoss string is shown even after death.
            if (!isDead)
            {
                BossName.text = localizationManager.GetText(NameOfBoss);
            }
            else
            {
                BossName.text = localizationManager.GetText(NameOfBossWhenDead);
            }

        }
        else
        {
            BossName.text = NameOfBoss;
        }
    
     

    }

    public float GetHealthPercentage()
    {
        // The cast makes the division floating point. For example, Health 30 of MaxHealth 120
        // gives 0.25, which is returned as 25.
        float currentPercentage = (float)Health / MaxHealth; //impl class cast
        return currentPercentage * 100;
    }

    public void SetHealth(int _newHealthValue)
    {
        Health = _newHealthValue;
        if (bossHealthBar != null)
        {
            bossHealthBar.HP = Health;
            bossHealthBar.UpdateHealthBarPos();
        }
        // isDead guards this block, so the level load, victory tune, god mode and other death
        // effects run only on the first call that reaches zero. Later calls still update the
        // health bar.
        if (Health <= 0 && isDead == false)
        {
            if (destroyWhenDead.Length > 0)
            {
                for (int i = 0; i < destroyWhenDead.Length; i++)
                {
                    if (destroyWhenDead[i] != null)
                    {
                        Destroy(destroyWhenDead[i].gameObject);
                    }
                }
            }

            
            if (levelLoader != null)
            {
                levelLoader.LoadLevelFromBoss();
            }

            if(playerSoundContainer != null)
            {
                playerSoundContainer.VoiceSound_BossBesiegt();
            }

            if (enemy_ShootAtPlayer != null)
            {
                enemy_ShootAtPlayer.enabled = false;
            }


           
            if (musicContainer != null)
            {
                musicContainer.PlayVictoryTune();
            }

            if(spawneEnemies != null)
            {
                spawneEnemies.KillAllSlaves();
            }
             
            if (initPlayerValues != null)
            {
                initPlayerValues.SetEternalSave();
            }

            if (playerHealthManager != null)
            {
                playerHealthManager.SetGodMode(true);
            }

            if(flesh != null)
            {
                flesh.DestroyBody();
            }
            if(returnFromBossFight != null)
            {
                returnFromBossFight.GetOutOfBossFight();
            }

            isDead = true; //schlitz enemy spawn
           
        }
    }

}
