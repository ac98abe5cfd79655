/*
 * Drives the in-game HUD from the player's managers and the game progress. Start finds the object
 * named Player_1 and takes its HealthManager, BulletManager, KeyManager and Player_Shoot from it
 * or its children, then hides the boss bar and all heart objects. Update then redraws hearts,
 * ammo, keys, face, musket, blighted heart and score texts every frame. Most display methods
 * rewrite their elements from current values rather than tracking changes. SetBloodOnScreen starts
 * the blood overlay sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Player_Ingame_UI : MonoBehaviour
{
    private HealthManager healthmanager;
    private BulletManager bulletManager;
    private KeyManager keyManager;
    private GameProgress gameProgress;
    public SpriteRenderer FaceOfHero;
    public SpriteRenderer musketSpriteRenderer;
    public GameObject BlutScreen;
    public SpriteRenderer[] Herzen;
    public SpriteRenderer[] Keys;
    public SpriteRenderer[] PulverLadungen;
    public SpriteRenderer KrankesHerz;
    public Sprite Face_FullHealth;
    public Sprite Face_MidHealth;
    public Sprite Face_Dead;
    public TextMeshPro scoreText;
    public TextMeshPro multiplierText;
    public TextMeshPro nextLifeText;
    public TextMeshPro LebenText;
    public ParticleSystem particleSystem;
    public GameObject BossHealthBar;
    public GameObject FinalBloodSplatterOnCamera;
    public GameObject WhiteScreen;
    private struct OrbOnUI
    {
        public string Name;
        public SpriteRenderer spriteRenderer;

        public OrbOnUI(string _name, SpriteRenderer _spriteRenderer)
        {
            Name = _name;
            spriteRenderer = _spriteRenderer;
        }
    }

    private OrbOnUI[] AllOrbsOnUi;
    private Player_Shoot playerShoot;
    private SpriteRenderer MusketSpriteRenderer;
    private int lastHealth;
    public GameObject Blende;
    TemporaryData tmp_Data;
    private string[] AllOrbs = new string[] { "Orb_Blue", "Orb_Red", "Orb_Gold", "Orb_Black", "Orb_White" };

    void Awake()
    {
        // Blende is shown and both overlays used by BloodScreenProcess are hidden here, before any
        // Start in the scene runs.
        Blende.SetActive(true);
        FinalBloodSplatterOnCamera.SetActive(false);
        WhiteScreen.SetActive(false);

        
    }

    public void SetBloodOnScreen()
    {
        StartCoroutine(BloodScreenProcess());
    }

    /// <summary>
    /// The white flash lasts 0.1 s, after which the blood splatter stays active; nothing in this
    /// class turns it off again.
    /// </summary>
    IEnumerator BloodScreenProcess()
    {
        WhiteScreen.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        WhiteScreen.SetActive(false);
        FinalBloodSplatterOnCamera.SetActive(true);
    }
    // Start is called before the first frame update
    void Start()
    {
        healthmanager = GameObject.Find("Player_1").GetComponentInChildren<HealthManager>();
        bulletManager = GameObject.Find("Player_1").GetComponentInChildren<BulletManager>();
        keyManager = GameObject.Find("Player_1").GetComponentInChildren<KeyManager>();
        playerShoot = GameObject.Find("Player_1").GetComponentInChildren<Player_Shoot>();
        BossHealthBar.SetActive(false);
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        gameProgress = FindObjectOfType<GameProgress>();

        // Hearts start inactive; DisplayHearts activates only as many as MaxHealth, so surplus
        // slots stay hidden.
        for (int i = 0; i < Herzen.Length; i++)
        {
            Herzen[i].enabled = false;
            Herzen[i].gameObject.SetActive(false);
        }
    }

    void DisplayBlightedHeart()
    {
        if (healthmanager.KrankesHerz == 1)
        {
            KrankesHerz.enabled = true;
        }
        else
        {
            KrankesHerz.enabled = false;
        }
    }



    void DisplayOrbs()
    {
        for (int i = 0; i < tmp_Data.Inventory.Length; i++)
        {
            for (int j = 0; j < AllOrbsOnUi.Length; j++)
            {
                if (tmp_Data.Inventory[i] == AllOrbsOnUi[j].Name)
                {
                    AllOrbsOnUi[j].spriteRenderer.enabled = true;
                }
            }
        }
    }

    //Lets User choose which Renderer will be dis /enabled on basis of a bool
    void DisplaySpriteBasedOnBool(SpriteRenderer sR, bool boolValue)
    {
        sR.enabled = boolValue;
    }
    void DisplayHearts()
    {
        // Herzen needs at least MaxHealth entries, since the index runs up to MaxHealth - 1.
        for (int i = 0; i < healthmanager.MaxHealth; i++)
        {
            Herzen[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < healthmanager.MaxHealth; i++)
        {
            // With MaxHealth 5 and Health 3, hearts 0 to 2 are drawn, while hearts 3 and 4 stay
            // active with their renderer off.
            if (i + 1 <= healthmanager.Health)
            {
                Herzen[i].enabled = true;
            }
            else
            {
                Herzen[i].enabled = false;
            }
        }
    }

    void DisplayLocalKeys()
    {
        // All slots are hidden first so keys no longer owned disappear. There must not be more
        // owned keys than Keys slots.
        Key[] OwnedKeys = keyManager.Keys.ToArray();
        for (int i = 0; i < Keys.Length; i++)
        {
            Keys[i].enabled = false;
        }
        for (int i = 0; i < OwnedKeys.Length; i++)
        {
            Keys[i].sprite = OwnedKeys[i].GetSpriteOfObject();
            Keys[i].enabled = true;
        }
    }
    void DisplayAmmo()
    {
        for (int i = 0; i < PulverLadungen.Length; i++)
        {
            if (i + 1 <= bulletManager.normalBullets)
            {
                PulverLadungen[i].enabled = true;
                PulverLadungen[i].color = Color.white;
                // Only the last visible charge turns red, and only while loaded. With 3 bullets
                // and isLoaded set, i = 2 gives 4 > 3, while i = 1 gives 3, which is not greater.
                if (i + 2 > bulletManager.normalBullets && bulletManager.isLoaded == true)
                {
                    PulverLadungen[i].color = Color.red;
                }
            }
            else
            {
                PulverLadungen[i].enabled = false;
            }
        }
    }
    void DisplayPlayerFace()
    {
        // Health 2 or more shows the full face, 1 shows the middle face, and 0 or less shows the
        // dead face. BlutScreen is on for 1 and below.
        if (healthmanager.Health >= 2)
        {
            FaceOfHero.sprite = Face_FullHealth;
            BlutScreen.SetActive(false);
        }
        if (healthmanager.Health == 1)
        {
            FaceOfHero.sprite = Face_MidHealth;
            BlutScreen.SetActive(true);
            
        }
        if (healthmanager.Health <= 0)
        {
            FaceOfHero.sprite = Face_Dead;
            BlutScreen.SetActive(true);
        }
    }
    void DisplayCurrentMusket()
    {
        if(playerShoot != null)
        {
            Gun currentGun = playerShoot.GetGun();
            musketSpriteRenderer.sprite = currentGun.ImageOfGun;


            if (bulletManager.isLoaded)
            {
                musketSpriteRenderer.color = Color.white;
            }
            else
            {
                // The musket image is tinted red while the gun is not loaded.
                musketSpriteRenderer.color = Color.red;
            }
        }
        

    }
    void ParticleEffectAtUIHearts()
    {
        // lastHealth starts at 0, so the effect also plays on the first frame the player has
        // health. After that it plays once per change, whether health goes up or down.
        if (lastHealth != healthmanager.Health)
        {
            if(particleSystem != null)
            {
                particleSystem.Play();
            }
            lastHealth = healthmanager.Health;
        }

    }

    void DisplayScoreAndPoints()
    {
        int currentScore;
        // The saved highscore is read every frame and rewritten whenever the current score beats
        // it, so it rises live during play.
        int highscore = PlayerPrefs.GetInt("NEW_Highscore");

        currentScore = gameProgress.GetScore();
        // Values are zero-padded: combo 3 reads 0003X, score 1234 reads 00001234P, and 2 lives
        // reads 02.
        multiplierText.text = gameProgress.GetCombo().ToString().PadLeft(4, '0') + "X";
        scoreText.text = gameProgress.GetScore().ToString().PadLeft(8, '0') + "P";
        LebenText.text = gameProgress.GetLives().ToString().PadLeft(2, '0');

        if (currentScore > highscore)
        {
            highscore = currentScore;
            PlayerPrefs.SetInt("NEW_Highscore", highscore);
        }
        // The current score is written to PlayerPrefs every frame.
        PlayerPrefs.SetInt("NEW_CurrentScore", currentScore);
        // nextLifeText shows the highscore, for example HI: 00050000P.
        nextLifeText.text = "HI: " + highscore.ToString().PadLeft(8, '0') + "P";

    }
    // Update is called once per frame
    void Update()
    {
        ParticleEffectAtUIHearts();
        DisplayCurrentMusket();
        DisplayHearts();
        DisplayAmmo();
        DisplayLocalKeys();
        DisplayPlayerFace();
        DisplayBlightedHeart();
        DisplayScoreAndPoints();
    }
}
