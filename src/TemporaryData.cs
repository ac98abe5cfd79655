using UnityEngine;

/// <summary>
/// Data asset that carries a run across scenes. Resources.Load("ScriptableObjects/TemporaryData")
/// hands every caller the same instance, so a value written in one scene is read in the next.
/// </summary>
[CreateAssetMenu(fileName = "TemporaryData", menuName = ("TemporaryData"))]
public class TemporaryData : ScriptableObject
{
    public enum worldState
    {
        level1
    }

    public int Health;
    public int MaxHealth;
    public int Bullets;
    public int Leben;
    public int Score;
    public int Combo;
    public int ComboTimer;
    public int NextLifeBase;
    public int Multiplier;
    public int EntryPoint;
    public int WorldState;
    public bool GunIsLoaded;

    //Orbs
    public bool Orb_Black;
    public bool Orb_Blue;
    public bool Orb_Gold;
    public bool Orb_Red;
    public bool Orb_White;

    //Inventory, one item ID per slot
    public string[] Inventory;
}
