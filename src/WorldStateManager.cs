/*
 * Applies the saved world state when the scene starts. It reads an int from the shared
 * TemporaryData asset, maps 1 to 4 onto the WorldState values, and switches that state's object
 * lists off and on. Other methods only write orb flags or the state number back into the asset, so
 * a state change shows the next time Start runs here.
 */
using UnityEngine;
using TMPro;

public class WorldStateManager : MonoBehaviour
{
    TemporaryData tmp_Data;

    private int WorldState = 1;
    global::WorldState worldState;



    [Header("Worldstate_Start")]
    public GameObject[] WorldState_1_Activate;
    public GameObject[] WorldState_1_Deactivate;

    [Header("Worldstate_Explore")]
    public GameObject[] WorldState_2_Activate;
    public GameObject[] WorldState_2_Deactivate;

    [Header("Worldstate_Danger")]
    public GameObject[] WorldState_3_Activate;
    public GameObject[] WorldState_3_Deactivate;

    [Header("Worldstate_Escape")]
    public GameObject[] WorldState_4_Activate;
    public GameObject[] WorldState_4_Deactivate;

    [Header("Debug")]
    public TextMeshProUGUI DebugWorldState;

    // Use this for initialization
    void Start ()
    {
        // WorldStateTrigger loads the same asset path, so both read and write the same values.
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");

        worldState = IntToWorldState(tmp_Data.WorldState);

        switch(worldState)
        {
            case global::WorldState.Start:
                // The Deactivate list is applied first and the Activate list second.
                ActivateAndDeacitvate(WorldState_1_Deactivate, WorldState_1_Activate);
                break;
            case global::WorldState.Explore:
                ActivateAndDeacitvate(WorldState_2_Deactivate, WorldState_2_Activate);
                break;
            case global::WorldState.Danger:
                ActivateAndDeacitvate(WorldState_3_Deactivate, WorldState_3_Activate);
                break;
            case global::WorldState.Escape:
                ActivateAndDeacitvate(WorldState_4_Deactivate, WorldState_4_Activate);
                break;
        }

        if(DebugWorldState != null)
        {
            // This shows the enum name, e.g. Danger for a stored 3.
            DebugWorldState.text = worldState.ToString();
        }
			
	}

    private global::WorldState IntToWorldState(int _value)
    {
        // Any value outside 1 to 4, such as 0 or 5, falls back to Start.
        global::WorldState tmp_WorldState = global::WorldState.Start;

        if(_value == 1)
        {
            tmp_WorldState = global::WorldState.Start;
        }else if(_value == 2)
        {
            tmp_WorldState = global::WorldState.Explore;
        }else if(_value == 3)
        {
            tmp_WorldState = global::WorldState.Danger;
        }else if(_value == 4)
        {
            tmp_WorldState = global::WorldState.Escape;
        }

        return tmp_WorldState;
    }

    public void SetOrb_Blue()
    {
        tmp_Data.Orb_Blue = true;
    }

    public void SetOrb_Red()
    {
        tmp_Data.Orb_Red = true;
    }

    public void SetOrb_Gold()
    {
        tmp_Data.Orb_Gold = true;
    }

    public void SetOrbs()
    {
        // This sets all three orb flags at once, and LooseOrbs clears them.
        tmp_Data.Orb_Blue = true;
        tmp_Data.Orb_Gold = true;
        tmp_Data.Orb_Red = true;
    }

    public void LooseOrbs()
    {
        tmp_Data.Orb_Blue = false;
        tmp_Data.Orb_Gold = false;
        tmp_Data.Orb_Red = false;
    }

    public void SetWorldState(int new_WorldState)
    {
        // Only the stored number changes, and objects switch when a later Start reads it.
        tmp_Data.WorldState = new_WorldState;
    }

    private void ActivateAndDeacitvate(GameObject[] toDeactivate, GameObject[] toActivate)
    {
        // Null entries are skipped, and an object in both lists ends up active because activation
        // runs last.
        for (int i = 0; i < toDeactivate.Length; i++)
        {
            if(toDeactivate[i]!=null)
            {
                toDeactivate[i].SetActive(false);
            }
        }

        for (int i = 0; i < toActivate.Length; i++)
        {
            if (toActivate[i] != null)
            {
                toActivate[i].SetActive(true);
            }
        }
    }
}
