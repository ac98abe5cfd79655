/*
 * Awake resets the shared TemporaryData asset to start-of-run values and makes the cursor visible.
 * Health, bullets and lives come from the inspector, and every other field gets a fixed value.
 * Running in Awake puts this ahead of every Start in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class InitGame : MonoBehaviour
{
    public int Health;
    public int Bullets;
    public int Leben;

    TemporaryData tmp_Data;

    private void Awake()
    {
        Cursor.visible = true;
        tmp_Data = Resources.Load("ScriptableObjects/TemporaryData") as TemporaryData;
        tmp_Data.Health = Health;
        tmp_Data.MaxHealth = 3;
        tmp_Data.Bullets = Bullets;
        tmp_Data.Leben = Leben;
        tmp_Data.Combo = 1;
        tmp_Data.ComboTimer = 200;
        tmp_Data.NextLifeBase = 1000;
        tmp_Data.Score = 0;
        tmp_Data.Multiplier = 1;
        tmp_Data.EntryPoint = 0;
        tmp_Data.GunIsLoaded = true;
    }
}
