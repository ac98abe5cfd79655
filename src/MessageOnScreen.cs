/*
 * Shows a TextMeshPro message and hides it after a delay, and the text starts hidden. Each timed
 * display cancels a pending hide first, so a new message gets its full time instead of being cut
 * off by the earlier one.
 */
using UnityEngine;
using TMPro;

public class MessageOnScreen : MonoBehaviour
{
    public TextMeshPro textObj;
    bool textIsActivated;
    // Start is called before the first frame update
    void Start()
    {
        if (textIsActivated == false) 
        {
            textObj.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DisplayText(string _text)
    {
        CancelInvoke("DeactivateText");
        textIsActivated = true;
        textObj.enabled = true;
        textObj.text = _text;
        Invoke("DeactivateText", 2f);
    }

    public void DisplayText(string _text, float _time)
    {
        CancelInvoke("DeactivateText");
        textIsActivated = true;
        textObj.enabled = true;
        textObj.text = _text;
        Invoke("DeactivateText", _time);
    }

    /// <summary>
    /// Changes only the text; visibility and any pending hide stay as they are.
    /// </summary>
    public void DisplayConstantText(string _text)
    {
        textObj.text = _text;
    }

    /// <summary>
    /// Cancels a pending hide, so the text stays shown until DeactivateText runs; textIsActivated
    /// is not set here.
    /// </summary>
    public void ActivateText()
    {
        CancelInvoke("DeactivateText");
        textObj.enabled = true;
    }

    public void DeactivateText()
    {
        textIsActivated = false;
        textObj.enabled = false;
    }
}
