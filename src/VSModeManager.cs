/*
 * Runs a local two-player versus match as a state machine: 0 shows setup, 1 runs the battle and 2
 * waits for a timed return to setup. During battle it spawns zombies from a fixed pool on a timer,
 * drops ammo where they die, counts player deaths against lives, lets a dead player rejoin with
 * jump, and shows a victory screen when one side runs out. StartBattle and ReturnToSetup move
 * between the states, and the setter methods change values that the next battle uses.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using TMPro;
using UnityEngine.UI;

public class VSModeManager : MonoBehaviour
{
    /// <summary>
    /// 0 is setup, 1 is battle and 2 is result, starting at 0.
    /// </summary>
    private int State;

    public MessageOnScreen messageOnScreen;

    public int LivesP1;
    public int LivesP2;
    // The lives chosen in setup by SetPlayerLives, that each battle starts with.
    int chosenLives = 3;

    [Header("Text Output P1")]
    public TextMeshProUGUI Lives_P1;
    public TextMeshProUGUI HP_P1;
    public TextMeshProUGUI AMMO_P1;
    public TextMeshProUGUI BOMBS_P1;
    [Header("Text Output P2")]
    public TextMeshProUGUI Lives_P2;
    public TextMeshProUGUI HP_P2;
    public TextMeshProUGUI AMMO_P2;
    public TextMeshProUGUI BOMBS_P2;

    [Header("Menus")]
    public Image SetUpMenu;
    public Image OptionsMenu;
    public Image VictoryScreen_P1;
    public Image VictoryScreen_P2;

    [Header("StarPos Of Player")]
    public Transform StartPosP1;
    public Transform StartPosP2;

    [Header("ManagerOfPlayer")]
    public HealthManager healthManagerP1;
    public HealthManager healthManagerP2;
    public BulletManager bulletManagerP1;
    public BulletManager bulletManagerP2;

    /// <summary>
    /// These mark a death as already counted, so a dead player loses one life and not one per
    /// frame.
    /// </summary>
    private bool DeathSet_P1, DeathSet_P2;

    [Header("Spawn Enemies")]
    public Transform ZombieSpawn;
    public Rigidbody2D zombiePrefab;
    public int Zombies_NR;
    private Enemy_Zombie[] zombies;
    public float SpawnRate_Zombies;
    /// <summary>
    /// This starts at 0, so the first zombie appears on the first battle frame, and it is not reset
    /// between battles.
    /// </summary>
    private float NextZombieSpawn;
    private int ZombieHealth;

    public Slider EnemyHealthSlider;
    public Slider EnemyRateSlider;

    public GameObject PowerUp_Ammo;
    int howManyPlayers = 1;

    void Start()
    {
        InitGame();

        // The pool is built once and is then reused by activating and deactivating its zombies.
        zombies = new Enemy_Zombie[Zombies_NR];

        for(int i = 0; i < Zombies_NR; i++)
        {
            Rigidbody2D clone = Instantiate(zombiePrefab, ZombieSpawn.position, transform.rotation);
            zombies[i] = clone.gameObject.GetComponent<Enemy_Zombie>();
            zombies[i].gameObject.SetActive(false);
        }

        // This overrides the slider value that InitGame just read, until the next InitGame.
        SetZombieHealth(2);

    }

    void CheckZombieHealth()
    {
        for(int i = 0; i < Zombies_NR; i++)
        {
            // A zombie at zero health or less drops one ammo pickup and goes back to the pool.
            if(zombies[i].gameObject.activeSelf && zombies[i].Health <= 0)
            {
                Instantiate(PowerUp_Ammo, zombies[i].transform.position, transform.rotation);
                zombies[i].gameObject.SetActive(false);
            }
        }
    }


    void CreateZombieOnStage()
    {
        for (int i = 0; i <  Zombies_NR; i++)
        {
            // This takes the first free zombie, and when all are active no zombie spawns on this
            // tick.
            if (!zombies[i].gameObject.activeSelf)
            {
                zombies[i].gameObject.SetActive(true);

                zombies[i].Health = ZombieHealth;
                zombies[i].InitZombie();

                zombies[i].transform.position = ZombieSpawn.position;
                // Range with ints excludes the top, so flip is 0 or 1, a 50 percent chance.
                int flip = UnityEngine.Random.Range(0, 2);
                if (flip == 0)
                {
                    zombies[i].SetFlip();
                }
                return;
            }
        }
    }

    void Update ()
    {
        if(State == 0)
        {
            // The setup menu is shown every frame while in state 0, and state 1 hides it along
            // with the options menu.
            SetUpMenu.gameObject.SetActive(true);

        }

        if (State == 1)
        {
            if (Time.time > NextZombieSpawn)
            {
                CreateZombieOnStage();
                // E.g. a spawn rate of 4 and a spawn at time 10.1 schedule the next one for 14.1.
                NextZombieSpawn = Time.time + SpawnRate_Zombies;
            }

            CheckZombieHealth();

            OptionsMenu.gameObject.SetActive(false);
            SetUpMenu.gameObject.SetActive(false);

            DisplayPlayerStats();

            // A player whose death was counted and who has lives left rejoins at its own start
            // point with fresh ammo when it presses jump.
            if (!healthManagerP1.gameObject.activeSelf && LivesP1 > 0)
            {
                if (CrossPlatformInputManager.GetButtonDown("Player1_Jump"))
                {
                    healthManagerP1.gameObject.SetActive(true);
                    healthManagerP1.SetAlive(2);
                    SetPlayerToPosition(1,1);
                    bulletManagerP1.normalBullets = 5;
                    DeathSet_P1 = false;
                }
            }

            if (!healthManagerP2.gameObject.activeSelf && LivesP2 > 0)
            {
                if (CrossPlatformInputManager.GetButtonDown("Player2_Jump"))
                {
                    healthManagerP2.gameObject.SetActive(true);
                    healthManagerP2.SetAlive(2);
                    SetPlayerToPosition(2, 2);
                    bulletManagerP2.normalBullets = 5;
                    DeathSet_P2 = false;
                }
            }

            if(LivesP1 <= 0)
            {
                VictoryScreen_P2.gameObject.SetActive(true);
                // Setting state 2 keeps this from being scheduled again on later frames.
                Invoke("ReturnToSetup",5f);
                State = 2;
            }

            if(LivesP2 <= 0)
            {
                VictoryScreen_P1.gameObject.SetActive(true);
                Invoke("ReturnToSetup", 5f);
                State = 2;
            }

            // This is checked after the win tests, so a last life lost here ends the battle on the
            // next frame.
            if (healthManagerP1.isDead && !DeathSet_P1)
            {
                messageOnScreen.DisplayText("Player 1 killed");
                LivesP1--;
                // Deactivating the player is what the rejoin check tests for.
                healthManagerP1.gameObject.SetActive(false);
                DeathSet_P1 = true;
            }

            if (healthManagerP2.isDead && !DeathSet_P2)
            {
                messageOnScreen.DisplayText("Player 2 killed");
                LivesP2--;
                healthManagerP2.gameObject.SetActive(false);
                DeathSet_P2 = true;
            }
        }

        if(State == 2)
        {

        }

    }

    public void StartBattle()
    {
        messageOnScreen.DisplayText("Fight!");

        healthManagerP1.gameObject.SetActive(true);
        healthManagerP2.gameObject.SetActive(true);
        healthManagerP1.SetAlive(2);
        healthManagerP2.SetAlive(2);
        // Lives come from chosenLives, so a battle restarts with the setup value even after
        // LivesP1 and LivesP2 have run down.
        LivesP1 = chosenLives;
        LivesP2 = chosenLives;
        bulletManagerP1.normalBullets = 5;
        bulletManagerP2.normalBullets = 5;
        SetPlayerToPosition(1, 1);
        SetPlayerToPosition(2, 2);
        DeathSet_P1 = false;
        DeathSet_P2 = false;

        State = 1;
    }

    public void ReturnToSetup()
    {
        // InitGame hides the players and victory screens and resets the spawn rate and zombie
        // health.
        InitGame();
        // Zombies still on stage go back to the pool.
        for (int i = 0; i < Zombies_NR; i++)
        {
            zombies[i].gameObject.SetActive(false);
        }
        State = 0;
    }

    private void InitGame()
    {
        healthManagerP1.gameObject.SetActive(false);
        healthManagerP2.gameObject.SetActive(false);
        VictoryScreen_P1.gameObject.SetActive(false);
        VictoryScreen_P2.gameObject.SetActive(false);

        // Any rate set by SetZombieSpawnRate is overwritten here, at start and on each return to
        // setup.
        SpawnRate_Zombies = 4f;
        // The cast drops the fraction, e.g. 3.7 becomes 3.
        ZombieHealth = (int) EnemyHealthSlider.value;
    }

    public void SetPlayerToPosition(int _playerNumber, int _startPosition)
    {
        // Only 1 and 2 are handled, and other numbers move nobody.
        if(_playerNumber == 1)
        {
            if(_startPosition == 1)
            {
                healthManagerP1.gameObject.transform.position = StartPosP1.position;
            }

            if(_startPosition == 2)
            {
                healthManagerP1.gameObject.transform.position = StartPosP2.position;
            }
        }

        if (_playerNumber == 2)
        {
            if (_startPosition == 1)
            {
                healthManagerP2.gameObject.transform.position = StartPosP1.position;
            }

            if (_startPosition == 2)
            {
                healthManagerP2.gameObject.transform.position = StartPosP2.position;
            }
        }
    }

    void DisplayPlayerStats()
    {
        // These are refreshed every battle frame from the managers' current values.
        HP_P1.text = healthManagerP1.Health.ToString();
        Lives_P1.text = LivesP1.ToString();
        AMMO_P1.text = bulletManagerP1.normalBullets.ToString();
        BOMBS_P1.text = bulletManagerP1.Bombs.ToString();
        HP_P2.text = healthManagerP2.Health.ToString();
        Lives_P2.text = LivesP2.ToString();
        AMMO_P2.text = bulletManagerP2.normalBullets.ToString();
        BOMBS_P2.text = bulletManagerP2.Bombs.ToString();
    }

    /// <summary>
    /// Sets both the running lives and the value that StartBattle will copy.
    /// </summary>
    public void SetPlayerLives(int _lives)
    {
        LivesP1 = _lives;
        LivesP2 = _lives;
        chosenLives = _lives;
    }


    public void SetZombieHealth(int _health)
    {
        ZombieHealth = _health;
    }

    public void SetZombieSpawnRate(float _spawnRate)
    {
        SpawnRate_Zombies = _spawnRate;
    }
}
