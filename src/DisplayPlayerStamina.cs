using UnityEngine;

public class DisplayPlayerStamina : MonoBehaviour
{
    public StaminaManager staminaManager;
    public BossHealthBar bossHealthBar;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged PlayerStaminaBar.
        bossHealthBar = GameObject.FindGameObjectWithTag("PlayerStaminaBar").GetComponent<BossHealthBar>();
        // maxHP comes from FullStamina once, so later changes to it are not reflected.
        bossHealthBar.maxHP = staminaManager.FullStamina;
    }

    // Update is called once per frame
    void Update()
    {
        bossHealthBar.HP = staminaManager.CurrentStamina;
        bossHealthBar.UpdateHealthBarPos();
    }
}
