/*
 * Spawns copies of an enemy prefab, with a fixed number alive at once, either at random points
 * around the spawner or at listed spawn points. Update checks the timer, the player trigger and
 * whether a master controls the spawner, then calls CreateEnemy. CreateEnemy picks a position and
 * starts a coroutine that moves the spawner there and shows its sprite and sound for two seconds.
 * Only then does the coroutine instantiate the enemy into the first free slot of AllEnemies.
 * KillSlaves deactivates every tracked enemy and the spawner itself.
 */
using System.Collections;
using UnityEngine;

public class EnemySpawn : MonoBehaviour
{
    /// <summary>
    /// Chooses which branch of CreateEnemy computes the spawn position.
    /// </summary>
    public Options myOptions;

    /// <summary>
    /// When set, Update never spawns, so spawning then happens only through outside calls to
    /// CreateEnemy.
    /// </summary>
    public bool HaveAMaster;
    public Animator animator;

    [Header("Type Of Enemy ")]
    public Rigidbody2D Enemy;

    [Header("Infinite Amount in Spawner ")]
    public bool infiniteSpawning;

    [Header("Enemies On Screen ")]
    public int Max_Enemies;

    [Header("Enemies in Spawn ")]
    public int All_Enemies;

    public float spawnRate;
    public bool X_Axis;
    public bool Y_Axis;

    [Header("Radius and Rate ")]
    public float SpawnRadius = 1f;

    /// <summary>
    /// Slot array sized to Max_Enemies in Start; a destroyed enemy reads as null through Unity's
    /// equality, which frees its slot.
    /// </summary>
    private Rigidbody2D[] AllEnemies;
    private float nextSpawn;

    private int countEnemeies;

    [Header("Spawnpoints ")]
    public Transform[] spawnPoints;

    private int spawnpointCounter;
    public bool RandomSpawnPoint;

    public SpawnTrigger spawnTrigger;
    private SpriteRenderer spriteRenderer;
    private CentralSoundEffects centralSoundEffects;

    public enum Options
    {
        Radius, Spawnpoints
    }

    private void Start()
    {
        centralSoundEffects = FindObjectOfType<CentralSoundEffects>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.enabled = false;
        spawnpointCounter = 0;
        // Max_Enemies must be set before Start, because it fixes the slot count for the
        // component's lifetime.
        AllEnemies = new Rigidbody2D[Max_Enemies];
        for (int i = 0; i < AllEnemies.Length; i++)
        {
            AllEnemies[i] = null;
            Debug.Log("Lenght: " + AllEnemies.Length);
        }
    }

    private void Update()
    {
        if (Time.time > nextSpawn && !HaveAMaster && spawnTrigger.PlayerIsTrigger)
        {
            // infiniteSpawning only skips this check; CreateEnemy still refuses when every slot is
            // filled.
            if (countEnemeies < Max_Enemies || infiniteSpawning)
            {
                CreateEnemy();
            }

            // The timer restarts even when no enemy was created, so attempts happen at most once
            // per spawnRate seconds.
            nextSpawn = Time.time + spawnRate;
        }
    }

    private void SetPosition()
    {
    }

    public void KillSlaves()
    {
        for (int i = 0; i < AllEnemies.Length; i++)
        {
            if (AllEnemies[i] != null)
            {
                AllEnemies[i].gameObject.SetActive(false);
            }
        }
        this.gameObject.SetActive(false);
    }

    private IEnumerator TheCreationOfEnemy(Vector3 _spawnPos)
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = true;
        }
        this.transform.position = _spawnPos;
        if (centralSoundEffects != null)
        {
            centralSoundEffects.PlaySpawnSound();
        }
        yield return new WaitForSeconds(2);
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = false;
        }
        // Fills the first empty slot; if other coroutines filled every slot during the two-second
        // wait, no enemy is made.
        for (int i = 0; i < AllEnemies.Length; i++)
        {
            if (AllEnemies[i] == null)
            {
                AllEnemies[i] = Instantiate(Enemy, _spawnPos, transform.rotation);
                countEnemeies++;
                break;
            }
        }
    }

    public void CreateEnemy()
    {
        if (animator != null)
        {
            animator.Play(0);
        }
        // Recounts occupied slots from scratch, so enemies destroyed since the last spawn no
        // longer count.
        countEnemeies = 0;
        for (int i = 0; i < AllEnemies.Length; i++)
        {
            if (AllEnemies[i] != null)
            {
                countEnemeies++;
            }
        }

        if (countEnemeies == Max_Enemies)
        {
            return;
        }

        Vector3 SpawnEnemiPos = Vector3.zero;
        if (myOptions == Options.Spawnpoints)
        {
            if (RandomSpawnPoint)
            {
                // Random choice; the counter is still advanced below, but the next random pick
                // overwrites it.
                spawnpointCounter = Random.Range(0, spawnPoints.Length);
            }
            SpawnEnemiPos = spawnPoints[spawnpointCounter].position;
            // Round-robin wrap: with three points the order is 0, 1, 2, 0.
            if (spawnpointCounter == spawnPoints.Length - 1)
            {
                spawnpointCounter = 0;
            }
            else
            {
                spawnpointCounter++;
            }
        }
        if (myOptions == Options.Radius)
        {
            // Example: SpawnRadius 2 and a unit-circle sample of (0.5, -0.3) give an offset of (1,
            // -0.6) from the spawner.
            SpawnEnemiPos = (Vector3)Random.insideUnitCircle * SpawnRadius + this.transform.position;

            // A disabled axis pins that coordinate to the spawner's own, so with both flags off
            // the enemy appears exactly on the spawner.
            if (Y_Axis == false)
            {
                SpawnEnemiPos = new Vector3(SpawnEnemiPos.x, this.transform.position.y, 0);
            }

            if (X_Axis == false)
            {
                SpawnEnemiPos = new Vector3(this.transform.position.x, SpawnEnemiPos.y, 0);
            }
        }
        StartCoroutine(TheCreationOfEnemy(SpawnEnemiPos));
    }
}
