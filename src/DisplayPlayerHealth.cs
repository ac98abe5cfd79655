using UnityEngine;

public class DisplayPlayerHealth : MonoBehaviour
{
    public HealthManager healthManager;
    public BossHealthBar bossHealthBar;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged PlayerHealthBar.
        bossHealthBar = GameObject.FindGameObjectWithTag("PlayerHealthBar").GetComponent<BossHealthBar>();
        // maxHP is taken at Start, so health must be full at that moment.
        bossHealthBar.maxHP = healthManager.Health;
    }

    // Update is called once per frame
    void Update()
    {
        bossHealthBar.HP = healthManager.Health;
        bossHealthBar.UpdateHealthBarPos();
    }

    
}
