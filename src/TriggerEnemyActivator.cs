/*
 * Switches on a prepared list of enemy objects at once, spawns an effect at each one, plays the
 * spawn sound and marks itself Activated.
 */
using UnityEngine;

public class TriggerEnemyActivator : MonoBehaviour
{

    public GameObject EffectOfSpawn;
    public GameObject[] allEnemies;
    public bool Activated;

    private CentralSoundEffects centralSoundEffects;

	// Use this for initialization
	void Start ()
    {
        centralSoundEffects = FindObjectOfType<CentralSoundEffects>();
    }

    public void ActivateEnemies()
    {
        for (int i = 0; i < allEnemies.Length;i++)
        {
            // Empty slots are skipped and get no effect.
            if(allEnemies[i] != null)
            {
                allEnemies[i].SetActive(true);

                if (EffectOfSpawn != null)
                {
                    Instantiate(EffectOfSpawn, allEnemies[i].transform.position, transform.rotation);
                }
            }
        }

        // The sound plays once per call, however many enemies were woken.
        centralSoundEffects.PlaySpawnSound();

        Activated = true;
    }
}
