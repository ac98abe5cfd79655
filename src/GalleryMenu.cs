/*
 * Steps through the galleryElement array with the Player1_Horizontal axis, showing each entry's
 * sprite and localized text along with a one-based n/total counter. Holding the stick repeats a
 * step at most every rate seconds, and stepping stops at both ends instead of wrapping. The Menu
 * button loads the MainMenu scene through the MainMenu component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

public class GalleryMenu : MonoBehaviour {


    [Header("Links")]
    public SpriteRenderer ImageLink;
    public TextMeshPro textLink;
    public TextMeshPro textLinkCounter;
    public LocalizationManager localizationManager;
    private MainMenu mainMenu;
    float rate = 0.2f;

    [Header("Content")]
    private int index;
    public GalleryElement[] galleryElement;
    float nextBeat = 0.0f;


    [Header("Sound")]
    public AudioSource audioSource;
    public AudioClip clickSound;

    private void Start()
    {
        mainMenu = GetComponent<MainMenu>();
        UpdateImageAndText();
    }




    void Update()
    {
        float inpValueRight = CrossPlatformInputManager.GetAxis("Player1_Horizontal");
        // Axis values within ±0.4 count as no input.
        var threshold = 0.4f;
        
        textLinkCounter.text = (index+1).ToString() + "/" + galleryElement.Length.ToString();

        if (Time.time > nextBeat)
        {
            if (inpValueRight > threshold)
            {
                CLickRight();
                nextBeat = Time.time + rate;
            }
            else if (inpValueRight < -threshold)
            {
                CLickLeft();
                nextBeat = Time.time + rate;
            }
        }


        if (CrossPlatformInputManager.GetButtonUp("Menu"))
        {
            mainMenu.LoadScene("MainMenu");
        }

    }

    public void CLickRight()
    {
        int previousIndex = index;
        audioSource.PlayOneShot(clickSound);

        if (index == galleryElement.Length)
        {
            index = 0;
        }


        // At the last entry nothing changes, though the click sound still plays; with 3 elements
        // and index 2, the index stays 2.
        if (index < galleryElement.Length - 1)
        {
            index++;
        }


        // The display is redrawn only when the index actually moved.
        if (index != previousIndex)
        {
            UpdateImageAndText();

        }
    }


    public void CLickLeft()
    {
        int previousIndex = index;

        audioSource.PlayOneShot(clickSound);

        if (index > 0)
        {
            index--;
        }

        if (index != previousIndex)
        {
            UpdateImageAndText();
        }
    }


    void UpdateImageAndText()
    {
        // An empty galleryElement array makes this throw, already from Start.
        ImageLink.sprite = galleryElement[index].sprite;
        string newText = localizationManager.GetText(galleryElement[index].text);
        textLink.text = newText;
    }
}

[System.Serializable]
public class GalleryElement
{
    public Sprite sprite;
    public string text;
}
