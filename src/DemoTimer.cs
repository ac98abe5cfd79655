/*
 * Reloads the active scene after 30 seconds without player input, and shows a countdown during the
 * last ten seconds.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class DemoTimer : MonoBehaviour
{
    public TextMeshPro text;
    private float nextTime;
    // Start is called before the first frame update
    void Start()
    {
        nextTime = Time.time + 30;
    }

    // Update is called once per frame
    void Update()
    {
        // Both times are truncated before subtracting; for example nextTime 40.7 and Time.time
        // 31.2 give 40 - 31 = 9.
        int secondsLeft = (int)nextTime - (int)Time.time;
        if(secondsLeft < 10){
            text.text = "Refresh in Seconds: " + secondsLeft;
        }
        else{
            text.text = string.Empty;

        }
        // A horizontal axis beyond ±0.5, or holding attack or jump, pushes the reload deadline 30
        // seconds ahead.
        if (Input.GetAxis ("Player1_Horizontal") > 0.5f || Input.GetAxis ("Player1_Horizontal") < -0.5f || Input.GetButton ("Player1_Attack") || Input.GetButton ("Player1_Jump")){
            nextTime = Time.time + 30;

        }

        if (Time.time >= nextTime)
        {
            
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }


    }
}
