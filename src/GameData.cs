/*
 * Serializable record of one saved game: score, level number, entry point, time played and game
 * state, filled in by one constructor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class GameData
{
    public int score;
    public int levelNumber;
    public int entryPoint;
    public float timePlayed;
    public int gameState;

    /// <summary>
    /// Arguments come in a different order from the fields: level, entry point, score, time, state.
    /// </summary>
    public GameData(int _levelNumber, int _entryPoint, int _currentScore, float _timePlayed, int _gameState)
    {
        levelNumber = _levelNumber;
        entryPoint = _entryPoint;
        score = _currentScore;
        timePlayed = _timePlayed;
        gameState = _gameState;
    }   
}
