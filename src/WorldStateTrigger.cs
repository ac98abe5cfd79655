/*
 * Writes nextWorldState into the shared TemporaryData asset at once in Start when ChangeState is
 * set, and again when the player touches it. On touch it also announces the change and removes
 * itself, so it fires once.
 */
using UnityEngine;

public class WorldStateTrigger : MonoBehaviour {

    public int nextWorldState;

    private TemporaryData tmp_Data;

    private MessageOnScreen messageOnScreen;

    public bool ChangeState;

    // Use this for initialization
    void Start () {
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");

        messageOnScreen = FindObjectOfType<MessageOnScreen>();

        if (ChangeState)
        {
            tmp_Data.WorldState = nextWorldState;
        }


    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            tmp_Data.WorldState = nextWorldState;
            messageOnScreen.DisplayText("The World has changed");
            Destroy(gameObject);
        }
    }
}
