/*
 * Couples enemy spawners to boss health. Each entry pairs a spawner with a health threshold.
 * CreateEnemySoldier reads the current percentage from the root manager and fires every matching
 * spawner, and KillAllSlaves clears the enemies of every spawner.
 */
using UnityEngine;

[System.Serializable]
public class EnemySpawnBasedOnBossHealth
{
    [Header("Der Spawner")]
    public EnemySpawn enemySpawn;
    [Header("100 = Erschaffe Immer Gegner")]
    public int PercentageOfBossHealth;

    public bool SpawnIsActive = true;

};

public class Boss_SpawnEnemies : MonoBehaviour
{

    [Header("Ein EnemySpawn Pro Gegner")]
    [SerializeField]
    public EnemySpawnBasedOnBossHealth[] spawner;

    [Header("Information Gesundheitszustand")]
    public Boss_RootManger boss_RootManager;

    /// <summary>
    /// Every active spawner whose threshold is at or above the current health percentage spawns; a
    /// threshold of 100 spawns at any health.
    /// </summary>
    public void CreateEnemySoldier()
    {
        float currentHealth = boss_RootManager.GetHealthPercentage();

        Debug.Log("lifebar: " + currentHealth);
        for (int i = 0; i < spawner.Length; i++)
        {
            // For example, at 45 percent health, thresholds of 100 and 50 spawn while a threshold
            // of 30 does not.
            if (currentHealth <= spawner[i].PercentageOfBossHealth && spawner[i].SpawnIsActive)
            {
                spawner[i].enemySpawn.CreateEnemy();
            }
        }
    }
    public void KillAllSlaves()
    {
        // Ignores SpawnIsActive, so inactive spawners are also told to kill their enemies.
        for (int i = 0; i < spawner.Length; i++)
        {
            spawner[i].enemySpawn.KillSlaves();
        }
    }       

}
