/*
 * When a collider with the configured tag enters the trigger, waits one second, stores EnterPos in
 * the shared TemporaryData asset and loads LevelName.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class LoadLevelByContact : MonoBehaviour
{
    public string  CollideWithTag;
    public string LevelName;
    public int EnterPos;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag(CollideWithTag))
        {
            // Each matching contact schedules its own load, and nothing cancels earlier ones.
            Invoke("LoadLevel", 1f);
            
        }
    }


    void LoadLevel()
    {
        // Same entry point as MainMenu.LoadScene(int, int).
        Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData").EntryPoint = EnterPos;
        SceneManager.LoadScene(LevelName);
    }

}
