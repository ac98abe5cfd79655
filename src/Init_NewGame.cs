/*
 * Start resets the shared TemporaryData asset for a new game: three bullets, health 1 of a maximum
 * of 2, all five orbs cleared, world state set to level 1, score 0 and every inventory slot
 * emptied.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Init_NewGame : MonoBehaviour
{
    TemporaryData tmp_Data;
    
    // Start is called before the first frame update
    void Start()
    {
        this.tmp_Data = Resources.Load("ScriptableObjects/TemporaryData") as TemporaryData;
        this.tmp_Data.Bullets = 3;
        this.tmp_Data.Health = 1;
        this.tmp_Data.MaxHealth = 2;
        this.tmp_Data.Orb_Black = false;
        this.tmp_Data.Orb_Blue = false;
        this.tmp_Data.Orb_Gold = false;
        this.tmp_Data.Orb_Red = false;
        this.tmp_Data.Orb_White = false;
        this.tmp_Data.WorldState = (int)TemporaryData.worldState.level1;
        this.tmp_Data.Score = 0;

        for (int i = 0; i < tmp_Data.Inventory.Length;i++)
        {
            // Slots are set to null in place, so the array keeps its length.
            tmp_Data.Inventory[i] = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
