/*
 * Each frame it writes health, normal bullets, bombs, combo, combo timer and lives into their text
 * fields. Health and bullets come from components found at Start on the object at the path
 * Player_1/Character; the rest comes from GameProgress.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityStandardAssets._2D;


public class DisplayPlayerStats : MonoBehaviour
{
    public HealthManager healthmanager;
    public BulletManager bulletManager;

    public TextMeshProUGUI HealthText, BulletText, BombText, ComboText, ComboTimerText, LivesText;

    private GameProgress gameProgress;
    
    void Start()
    {
        // Finds the Character child of Player_1 by path; this replaces any inspector assignment.
        healthmanager = GameObject.Find("Player_1/Character").GetComponent<HealthManager>();
        bulletManager = GameObject.Find("Player_1/Character").GetComponent<BulletManager>();
        gameProgress = FindObjectOfType<GameProgress>();
    }

    // Update is called once per frame
    void Update()
    {
        // Prefixing string.Empty turns each number into its text form.
        ComboTimerText.text = string.Empty + gameProgress.GetComboTimer();
        ComboText.text = string.Empty + gameProgress.GetCombo();
        
        HealthText.text = string.Empty + healthmanager.Health;
        BulletText.text = string.Empty + bulletManager.normalBullets;
        BombText.text = string.Empty + bulletManager.Bombs;
        LivesText.text = string.Empty + gameProgress.GetLives();
    }
}
