/*
 * Highlights a UI element when the pointer is over it or it is selected. It copies its own text
 * into a shared central text element, scales itself to three times its starting size, moves to the
 * end of its sibling list and tints the optional image red. Pointer exit or deselect restores the
 * size and white tint but leaves the central text as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class HighlightedShowText : MonoBehaviour , IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    public TextMeshProUGUI CentralTextElement;
    public TextMeshProUGUI localTextElement;
    public Image image;
    Vector3 normalScale;
    Vector3 highLightedScale;

    // Start is called before the first frame update
    void Start()
    {
        CentralTextElement.text = string.Empty;
        normalScale = transform.localScale;
        // Start caches the starting scale, so (1,1,1) becomes (3,3,3) when highlighted.
        highLightedScale = normalScale * 3f;
    }


    #region PointerEventHandles
    public void OnPointerEnter(PointerEventData eventData)
    {
        CentralTextElement.text = localTextElement.text;
        SetHighlightedSize();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SetNormalSize();
    }
    #endregion

    #region SelectEventHandles
    public void OnSelect(BaseEventData eventData)
    {
        CentralTextElement.text = localTextElement.text;
        SetHighlightedSize();
    }

    public void OnDeselect(BaseEventData data)
    {
        SetNormalSize();
    }
    #endregion

    private void SetNormalSize()
    {
        transform.localScale = normalScale;
        if (image != null)
        {
            image.color = Color.white;
        }
            
    }

    private void SetHighlightedSize()
    {
        transform.localScale = highLightedScale;
        // In a UI layout the last sibling is drawn over the others, so the enlarged element is not
        // covered.
        transform.SetAsLastSibling();
        if (image != null)
        {
            image.color = Color.red;
        }
    }
}
