using UnityEngine;

/// <summary>
/// Switches this enemy off for good once the game has ended. It needs a GameProgress in the scene.
/// </summary>
public class EnemyCheckIfGameIsActive : MonoBehaviour
{
    GameProgress gameProgress;
    // Start is called before the first frame update
    void Start()
    {
        gameProgress = FindObjectOfType<GameProgress>();
    }

    // Update is called once per frame
    void Update()
    {
        if(gameProgress.EndOfGame)
        {
            this.transform.gameObject.SetActive(false);
        }        
    }
}
