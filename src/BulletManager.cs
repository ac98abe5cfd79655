/*
 * Keeps the player's ammunition count, capped at maxBullets, and announces pickups with sounds and
 * on-screen text. The sound, localization and shooting references are looked up in Start, and
 * messageOnScreen is also found there, replacing any inspector value. AddAmmunition reads
 * localizationManager only while messageOnScreen is present.
 */
using UnityEngine;

public class BulletManager : MonoBehaviour
{
    private ShootBullet shootBullet;
    public int maxBullets = 6;
    public int normalBullets;
    public int Bombs;
    public bool isLoaded;
    public MessageOnScreen messageOnScreen;
    private PlayerSoundContainer playerSoundContainer;
    private LocalizationManager localizationManager;

    public void AddAmmunition(int _bullets)
    {
        if (playerSoundContainer != null)
        {
            playerSoundContainer.VoiceSound_PulverLadung();
            playerSoundContainer.Sound_GrapAmmo();
        }
        
        // A pickup of exactly one uses the localized text; any other amount, including zero or a
        // negative one, shows the fixed "Bullets" wording.
        if(_bullets == 1)
        {
            if (messageOnScreen != null)
            {
                messageOnScreen.DisplayText("+ " + _bullets +" " +  localizationManager.GetText("GET_AMMO"));
            }
           
        }
        else
        {
            if (messageOnScreen != null)
            {
                messageOnScreen.DisplayText("+ " + _bullets + " Bullets");
            }
          
        }
      
        // The amount is added first and clamped afterwards, so the message shows the full pickup
        // even when part of it is discarded; e.g. 5 held plus 3 picked up with maxBullets 6 shows
        // "+ 3" and leaves 6.
        normalBullets += _bullets;

        if (normalBullets > maxBullets)
        {
            LimitBullets();
            if (messageOnScreen != null)
            {
                messageOnScreen.DisplayText(localizationManager.GetText("MAX_AMMO"));
            }
        }
    }

    public void MessageMaxAmmo()
    {
        messageOnScreen.DisplayText(localizationManager.GetText("MAX_AMMO"));
    }

    /// <summary>
    /// Only lowers the count; a count at or below maxBullets is left as is.
    /// </summary>
    private void LimitBullets()
    {
        if (normalBullets > maxBullets)
        {
            normalBullets = maxBullets;
        }
    }

    private void Start()
    {
        shootBullet = GetComponentInChildren<ShootBullet>();
        messageOnScreen = FindObjectOfType<MessageOnScreen>();
        playerSoundContainer = GetComponent<PlayerSoundContainer>();
        localizationManager = FindObjectOfType<LocalizationManager>();
    }
}
