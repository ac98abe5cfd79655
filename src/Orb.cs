/*
 * Marks a collectible orb of one or more colours as taken in a shared TemporaryData asset and
 * keeps it from reappearing. On Start the orb destroys itself if any of its colour flags is
 * already recorded in that asset. Otherwise, when a collider tagged Player enters its trigger,
 * DestroyBasedOnOrb records each of its set colours, shows that colour's name through
 * MessageOnScreen and destroys the object.
 */
using UnityEngine;

public class Orb : MonoBehaviour
{
    [Header("What it is (1)")]
    public bool Orb_Gold;
    public bool Orb_Red;
    public bool Orb_Blue;
    public bool Orb_Black;
    public bool Orb_White;
    private TemporaryData tmp_Data;
    private MessageOnScreen messageOnScreen;
    // Start is called before the first frame update
    void Start()
    {
        // Resources.Load returns the same loaded asset instance for this path, so flags written
        // here are seen by every other script that loads it.
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");

        //Destroy on return

        if (Orb_Gold && tmp_Data.Orb_Gold)
        {
            Destroy(this.gameObject);
        }
        if (Orb_Red && tmp_Data.Orb_Red)
        {
            Destroy(this.gameObject);
        }
        if (Orb_Blue && tmp_Data.Orb_Blue)
        {
            Destroy(this.gameObject);
        }
        if (Orb_Black && tmp_Data.Orb_Black)
        {
            Destroy(this.gameObject);
        }
        if (Orb_White && tmp_Data.Orb_White)
        {
            Destroy(this.gameObject);
        }

        // Destroy takes effect at the end of the frame, so this lookup still runs for an orb that
        // was just scheduled for removal.
        messageOnScreen = FindObjectOfType<MessageOnScreen>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each colour is checked separately, so an orb with several flags set records and announces
    /// all of them.
    /// </summary>
    void DestroyBasedOnOrb()
    {
        if (Orb_Gold)
        {
            tmp_Data.Orb_Gold = true;
            messageOnScreen.DisplayText("The Golden Orb");
            Destroy(this.gameObject);
        }
        if (Orb_Red)
        {
            tmp_Data.Orb_Red = true;
            messageOnScreen.DisplayText("The Red Orb");
            Destroy(this.gameObject);
        }
        if (Orb_Blue)
        {
            tmp_Data.Orb_Blue = true;
            messageOnScreen.DisplayText("The Blue Orb");
            Destroy(this.gameObject);
        }
        if (Orb_Black)
        {
            tmp_Data.Orb_Black = true;
            messageOnScreen.DisplayText("The Black Orb");
            Destroy(this.gameObject);
        }
        if (Orb_White)
        {
            tmp_Data.Orb_White = true;
            messageOnScreen.DisplayText("The White Orb");
            Destroy(this.gameObject);
        }    
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            DestroyBasedOnOrb();
        }
    }
}
