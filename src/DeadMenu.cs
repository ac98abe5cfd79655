/*
 * Death screen that hides itself in Awake and is shown by being activated. OnEnable moves it to
 * the camera and starts its animation. While isDead is set, the first key pressed respawns the
 * player at the checkpoint at the cost of a life, or reloads the scene once lives are used up.
 * HasSet limits each showing to one key press.
 */
using TMPro;
using UnityEngine;
using UnityStandardAssets._2D;
using UnityEngine.SceneManagement;

public class DeadMenu : MonoBehaviour
{
    public Transform CameraPos, PlayerPos;
    public TextMeshPro Name, Beschreibung, Leben;


    public bool isDead;
    /// <summary>
    /// Starting lives; after three respawns it reaches 0 and the next death shows GAME OVER.
    /// </summary>
    private int Lifes = 3;

    public HealthManager healthManager;
    public InActiveTimer inActiveTimer;
    public Animator animator;
    public Camera2DFollow camera2DFollow;
    public CheckpointSystem checkPoint;

    void Awake()
    {
        // The object starts hidden; the player transform is still looked up by tag in this same
        // call.
        this.gameObject.SetActive(false);
        PlayerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();

    }

    void OnEnable()
    {
        // Cleared each time the screen appears, so one new key press is accepted.
        HasSet = false;
        transform.position = new Vector3(CameraPos.position.x, CameraPos.position.y, 0);
        animator.SetTrigger("DeadAnim");
        
        
    }
    
    

    // Update is called once per frame
    void Update()
    {
        // isDead is public and not set in this class; the screen reacts to keys only while it is
        // true.
        if (isDead)
        {
            if (Lifes <= 0)
            {
                Name.text = "GAME OVER";
                Beschreibung.text = " Alle Muehe umsonst!";
            }

            if (Input.anyKeyDown && !HasSet)
            {
                if (Lifes > 0)
                {
                    Leben.text = "Lifes : " + Lifes.ToString();
                    ResetGame();
                }
                else
                {
                    ReloadScene();
                    
                }

                HasSet = true;
            }
    
        }
      
    }

    public void PlayerHasDied()
    {
       
    }
    void ReloadScene()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
    /// <summary>
    /// Uses a life, for example 3 to 2 showing "Lifes : 2". It moves the player to the active
    /// checkpoint if one is set, restores health to 1 and marks the player alive, points the camera
    /// back at the player and hides this screen.
    /// </summary>
    public void ResetGame()
    {
        
       

        Lifes--;
        Leben.text = "Lifes : " + Lifes.ToString();
        if (checkPoint != null)
        {
            checkPoint.SetToCurrentActivatetCheckpoint();
        }
       
        healthManager.Health = 1;
        healthManager.isDead = false;
        inActiveTimer.SetAlive();
        camera2DFollow.target = PlayerPos;
        // Deactivating means OnEnable runs again the next time the screen is shown.
        this.gameObject.SetActive(false);
    }

    private bool HasSet;
  
}
