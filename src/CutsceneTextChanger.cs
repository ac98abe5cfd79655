/*
 * Shows cutscene lines by index. A normal entry in Text is a localization key: its voice clip
 * plays and its translated text is shown. An entry equal to "SKIP" starts the skip with a 3-second
 * delay, shows the CS_SKIP text and stops the animator.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CutsceneTextChanger : MonoBehaviour
{
    [Header("ADD Textlink / SKIP = Loads next level")]

    public string[] Text;
    public TextMeshPro textContainer;
    private LocalizationManager localizationManager;
    private SkipCutscene skipper;
    public Animator animator;
    public CutsceneVoice cutsceneVoice;

    void Start()
    {
        skipper = GetComponent<SkipCutscene>();
        // Replaces any inspector value with the Animator on this object, which may be null; that
        // is why the check below exists.
        animator = GetComponent<Animator>();
        localizationManager = FindObjectOfType<LocalizationManager>();
    }

    public void TextDisplay(int _element)
    {
        if (Text[_element] == "SKIP")
        {
            skipper.SkipCutsceneNow(3.0f);
            textContainer.text = localizationManager.GetText("CS_SKIP");

            if (animator != null)
            {
                animator.enabled = false;
            }
        }
        else
        {
            // Passes the same index, so voice clips must be ordered like the Text entries.
            if(cutsceneVoice != null){ cutsceneVoice.PlayVoiceSample(_element); }
            textContainer.text = localizationManager.GetText(Text[_element]);
        }
    }

    public void TextClear()
    {
        textContainer.text = string.Empty;
    }
}
