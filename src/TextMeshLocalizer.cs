/*
 * At start, finds the scene's LocalizationManager and writes the text for TextID into the assigned
 * TextMeshPro 3D text, the UI text, or both.
 */
using UnityEngine;
using TMPro;

public class TextMeshLocalizer : MonoBehaviour
{
    [Header("LocalizationManager ID")]
    public string TextID;

    [Header("Link Text Asset!")]
    public TextMeshPro text3D;
    public TextMeshProUGUI textUI;

    void Start()
    {
        LocalizationManager localizationManager = GameObject.FindObjectOfType<LocalizationManager>();

        if(text3D != null)
        {
            text3D.text = localizationManager.GetText(TextID);
        }

        if (textUI != null)
        {
            textUI.text = localizationManager.GetText(TextID);
        }
    }
}
