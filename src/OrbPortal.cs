/*
 * Blocks a passage until the player holds a named inventory entry. While the assigned SensorBox
 * reports the player, Update calls CheckForKeys every frame, and CheckForKeys scans the shared
 * TemporaryData inventory for keyName. A match shows the localized open text and deactivates this
 * object. No match shows the localized closed text, repeated each frame the player stays detected.
 */
using UnityEngine;

public class OrbPortal : MonoBehaviour
{
    [Header("Open With (1)")]
    public string keyName;

    private TemporaryData tmp_Data;
    private BoxCollider2D col2D;

    public SensorBox sensorBox;
    public GameObject SetObjectiveActive;
    private MessageOnScreen messageOnScreen;


    // Start is called before the first frame update
    void Start()
    {
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        messageOnScreen = FindObjectOfType<MessageOnScreen>();
    }

    void CheckForKeys()
    {
        
        bool correct = false;
        for (int i = 0; i < tmp_Data.Inventory.Length; i++)
        {
            if (tmp_Data.Inventory[i] == keyName)
            {
                correct = true;
                OpenPortal();
                break;
            }
        }

        if (correct == false)
        {
            messageOnScreen.DisplayText(LocalizationManager.Instance.GetText("ORB_PORTAL_CLOSE"));
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (sensorBox.PlayerDetected)
        {
            CheckForKeys();
        }
    }

    void OpenPortal()
    {
        messageOnScreen.DisplayText(LocalizationManager.Instance.GetText("ORB_PORTAL_OPEN"));
        // Deactivating the object also stops its Update, so the inventory check ends once the
        // portal is open.
        this.gameObject.SetActive(false);
    }
}
