/*
 * Each frame, shows the musket timer from GameProgress as a bar together with the current musket's
 * sprite, skipping negative timer values.
 */
using UnityEngine;

public class MusketTimeDisplay : MonoBehaviour
{
    public BossHealthBar  healthBar;
    private GameProgress gameProgress;
    public SpriteRenderer spriteRenderer;

    void Start()
    {
        gameProgress = FindObjectOfType<GameProgress>();
        // Replaces any inspector-set bar with the BossHealthBar on this object.
        healthBar = GetComponent<BossHealthBar>();
    }

    // Update is called once per frame
    void Update()
    {
        if(gameProgress != null)
        {
            if(gameProgress.GetMusketTimer() >= 0)
            {
                // The bar shows a quarter of the timer value.
                healthBar.HP = gameProgress.GetMusketTimer() / 4;
                healthBar.UpdateHealthBarPos();
                spriteRenderer.sprite = gameProgress.CurrentMusket;
            }
        }
    }
}
