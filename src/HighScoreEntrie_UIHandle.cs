using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// One row of the high-score table; the prefab must have all four text fields assigned.
/// </summary>
public class HighScoreEntrie_UIHandle : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Multi;
    public TextMeshProUGUI Kills;
    public TextMeshProUGUI Score;

    /// <summary>
    /// Numbers are displayed as plain integers with no formatting.
    /// </summary>
    public void EnterValues(string _name, int _multi, int _kills, int _score)
    {
        Name.text = _name;
        Multi.text = _multi.ToString();
        Kills.text = _kills.ToString();
        Score.text = _score.ToString();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
