using UnityEngine;
using TMPro;

/// <summary>
/// Shows the localized text for TEXT_ID when the player enters the trigger.
/// </summary>
public class HintSystem : MonoBehaviour
{
    MessageOnScreen messageOnScreen;
    LocalizationManager localizationManager;
    public string TEXT_ID;

    // Start is called before the first frame update
    void Start()
    {
        // Both lookups run once at Start, so a MessageOnScreen and a LocalizationManager must
        // already be in the scene.
        messageOnScreen = FindObjectOfType<MessageOnScreen>();
        localizationManager = FindObjectOfType<LocalizationManager>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            messageOnScreen.DisplayText(localizationManager.GetText(TEXT_ID));
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
