using UnityEngine;

/// <summary>
/// Data asset naming the scene to load next and the entry point the player starts at there.
/// </summary>
[CreateAssetMenu(fileName = "new LevelLink", menuName = ("LevelLink"))]
public class LevelLink : ScriptableObject
{
    public string NextLevelName;
    public StageEnter stageEnter;
}
