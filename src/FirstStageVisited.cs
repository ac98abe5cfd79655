using UnityEngine;

/// <summary>
/// This flag is part of the condition for the hard mode win in FinalCredits.
/// </summary>
public class FirstStageVisited : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        PlayerPrefs.SetInt("VisitFirstStage", 1);
    }

}
