/*
 * Each frame, once every listed enemy is destroyed or inactive in the hierarchy, asks the linked
 * timer component to change level.
 */
using UnityEngine;

public class LoadLevelAfterDestroyedEnemies : MonoBehaviour
{
    public LoadLevelAutomaticByTimer loadLevelAutomaticByTimer;

    public GameObject[] ArrayOfEnemies;

    void Start()
    {
        
    }

    void Update()
    {
        int enemyCount = 0;
        for (int i = 0; i < ArrayOfEnemies.Length; i++)
        {
            if (ArrayOfEnemies[i] == null)
            {
                enemyCount++;
            }
            else if (!ArrayOfEnemies[i].activeInHierarchy)
            {
                enemyCount++;
            }
        }

        // An empty array also matches, since 0 equals 0; the call then repeats every frame while
        // this holds.
        if(enemyCount == ArrayOfEnemies.Length)
        {
            loadLevelAutomaticByTimer.ChangeLevel();
        }
    }
}
