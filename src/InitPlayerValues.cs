/*
 * Moves player state between the shared TemporaryData asset and the scene's health, bullet and
 * progress managers. Awake pushes the stored health, max health, bullets, score, combo, combo
 * timer and lives into the managers. SaveTemporaryData copies these values back, except lives, and
 * adds the gun's loaded state; once SetEternalSave has been called, it runs every frame.
 * TemporaryDataAfterDeath overwrites the asset with post-death values, and in the editor keys 1 to
 * 4 set the time scale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class InitPlayerValues : MonoBehaviour
{
    public int PlayerBulletsAfterDeath;
    public int PlayerHealthAfterDeath;
    TemporaryData tmp_Data;

    public HealthManager healthManager;
    public BulletManager bulletManager;
    GameProgress gameProgress;
    [SerializeField] string[] copyOfInventory;
    bool SaveDataEternal;

    private void Awake()
    {
        this.tmp_Data = Resources.Load("ScriptableObjects/TemporaryData") as TemporaryData;
        // GameProgress is looked up here, while the two managers come from the inspector; all
        // three must be present before Awake uses them.
        this.gameProgress = FindObjectOfType<GameProgress>();
        this.healthManager.Health = this.tmp_Data.Health;
        this.healthManager.MaxHealth = this.tmp_Data.MaxHealth;
        this.bulletManager.normalBullets = this.tmp_Data.Bullets;
        this.gameProgress.SetScore(this.tmp_Data.Score);
        this.gameProgress.SetCombo(this.tmp_Data.Combo);
        this.gameProgress.SetComboTimer(this.tmp_Data.ComboTimer);
        this.gameProgress.SetLives(this.tmp_Data.Leben);

        // Snapshot of the inventory at scene start, copied slot by slot into a new array so later
        // slot changes in the asset's array do not reach it.
        copyOfInventory = new string[tmp_Data.Inventory.Length];

        // Only the manager is raised to 1; the asset keeps its 0 until the next save.
        if (healthManager.Health == 0)
        {
            healthManager.Health = 1;
        }

        for (int i = 0; i < tmp_Data.Inventory.Length; i++)
        {
            copyOfInventory[i] = tmp_Data.Inventory[i];
        }
    }

    public void SetEternalSave()
    {
        SaveDataEternal = true;
    }

    public void Update()
    {
        // Nothing clears this flag, so after SetEternalSave the asset mirrors the managers every
        // frame for the rest of the scene.
        if(SaveDataEternal == true)
        {
            this.SaveTemporaryData();
            
        }

        if(Application.isEditor == true)
        {
            this.SetTimeScaleNew();
        }
    }

    public void SetTimeScaleNew()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Time.timeScale = 1;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Time.timeScale = 2;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Time.timeScale = 3;
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            Time.timeScale = 4;
        }
    }

    public void SaveTemporaryData()
    {
        tmp_Data.Health = healthManager.Health;
        tmp_Data.Bullets = bulletManager.normalBullets;
        tmp_Data.MaxHealth = healthManager.MaxHealth;
        tmp_Data.Score = gameProgress.GetScore();
        tmp_Data.Combo = gameProgress.GetCombo();
        tmp_Data.ComboTimer = gameProgress.GetComboTimer();
        tmp_Data.GunIsLoaded = bulletManager.isLoaded;
    }

    public void TemporaryDataAfterDeath()
    {
        this.tmp_Data.MaxHealth = 3;
        this.tmp_Data.Bullets = this.PlayerBulletsAfterDeath;
        this.tmp_Data.Health = this.PlayerHealthAfterDeath;
        this.tmp_Data.Combo = 1;
        this.tmp_Data.Score = 0;
        this.tmp_Data.GunIsLoaded = true;
        // Also sets the HeartContainers preference to 3, matching the MaxHealth written above.
        PlayerPrefs.SetInt("HeartContainers", 3);
    }
}
