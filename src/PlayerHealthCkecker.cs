/*
 * Each frame, reads the linked HealthManager's Health and shows more flame objects as it falls:
 * none at 3 or above, one at 2, two at 1, and all four at 0 or below. Once Health goes below zero,
 * it spawns the after-death prefab a single time and deactivates the manager's GameObject.
 */
using UnityEngine;

public class PlayerHealthCkecker : MonoBehaviour
{
    public Rigidbody2D SpawnElementAfterDeath;
    public HealthManager healthManager;
    /// <summary>
    /// Latch that limits the death spawn to one time, because Update keeps running after Health
    /// drops below zero.
    /// </summary>
    private bool isDead;

    public GameObject Flame_1;
    public GameObject Flame_2;
    public GameObject Flame_3;
    public GameObject Flame_4;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(healthManager.Health >= 3)
        {
            Flame_1.SetActive(false);
            Flame_2.SetActive(false);
            Flame_3.SetActive(false);
            Flame_4.SetActive(false);
        }

        if (healthManager.Health == 2)
        {
            Flame_1.SetActive(true);
            Flame_2.SetActive(false);
            Flame_3.SetActive(false);
            Flame_4.SetActive(false);
        }

        if (healthManager.Health == 1)
        {
            Flame_1.SetActive(true);
            Flame_2.SetActive(true);
            Flame_3.SetActive(false);
            Flame_4.SetActive(false);
        }

        if (healthManager.Health <= 0)
        {
            Flame_1.SetActive(true);
            Flame_2.SetActive(true);
            Flame_3.SetActive(true);
            Flame_4.SetActive(true);
        }

        // The test is strictly below zero. At exactly 0 all four flames are shown but nothing is
        // spawned. At -1 the flames stay on and the spawn runs.
        if (healthManager.Health < 0 && !isDead)
        {
            // Uses the HealthManager's position but this component's own rotation.
            Instantiate(SpawnElementAfterDeath, healthManager.transform.position, transform.rotation);
            healthManager.gameObject.SetActive(false);
            isDead = true;
        }
    }
}
