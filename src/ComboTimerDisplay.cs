/*
 * Each frame, while GameProgress exists and its combo timer is not negative, it sets the attached
 * bar's HP to half the timer and redraws the bar.
 */
using UnityEngine;

public class ComboTimerDisplay : MonoBehaviour
{
    public BossHealthBar healthBar;
    private GameProgress gameProgress;
    void Start()
    {
        gameProgress = FindObjectOfType<GameProgress>();
        healthBar = GetComponent<BossHealthBar>();
    }

    // Update is called once per frame
    void Update()
    {
        if (gameProgress != null && gameProgress.GetComboTimer() >= 0)
        {
            healthBar.HP = gameProgress.GetComboTimer() / 2;
            healthBar.UpdateHealthBarPos();
        }
    }
}
