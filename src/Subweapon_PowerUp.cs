/*
 * Pickup that trades sub-weapons with the player. On start it shows its weapon's icon and the ammo
 * count from the asset. When the player touches it, it shows a localized message and gives its
 * weapon and ammo to the player's SubweaponManager. If the player held a loaded weapon, the pickup
 * takes that weapon and its ammo and ignores the player for one second; otherwise it destroys
 * itself.
 */
using UnityEngine;
using UnityStandardAssets._2D;
using TMPro;

public class Subweapon_PowerUp : MonoBehaviour
{
    public int localAmmo;
    private SpriteRenderer spriteRenderer;
    public Subweapon subweaponType;
    private SubweaponManager subweaponManager_Player;

    public TextMeshPro text;

    private CentralSoundEffects centralSoundEffects;

    private LocalizationManager localizationManager;
    private MessageOnScreen messageOnScreen;

    private void Start()
    {
        localizationManager = FindObjectOfType<LocalizationManager>();
        messageOnScreen = FindObjectOfType<MessageOnScreen>();
        centralSoundEffects = FindObjectOfType<CentralSoundEffects>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = subweaponType.SubWeaponSymbol;
        subweaponManager_Player = FindObjectOfType<SubweaponManager>();
        localAmmo = subweaponType.Ammo;
        text.text = localAmmo.ToString();
    }

    /// <summary>
    /// Cleared after a swap and set again one second later, so re-entering within that second does
    /// not swap the weapons back.
    /// </summary>
    private bool checkforPlayer=true;

    private void CheckForPlayerInSeconds()
    {
        checkforPlayer = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player")&& checkforPlayer)
        {
            messageOnScreen.DisplayText(localizationManager.GetText("SUBWEAPON"));
            // Copied before the fields are overwritten with the player's weapon, so the player
            // still receives this pickup's original weapon and ammo.
            Subweapon storeSub = subweaponType;
            int storeAmmo = localAmmo;
            bool allowDestroy = false;
            if (subweaponManager_Player.GetCurrentAmmo() > 0 && subweaponManager_Player.GetCurrentSubWeapon() != null)
            {
                subweaponType = subweaponManager_Player.GetCurrentSubWeapon();
                localAmmo = subweaponManager_Player.GetCurrentAmmo();
                text.text = localAmmo.ToString();
                spriteRenderer.sprite = subweaponType.SubWeaponSymbol;
                checkforPlayer = false;
                // Invoke finds the method by name, so the string must match
                // CheckForPlayerInSeconds for the cooldown to end.
                Invoke("CheckForPlayerInSeconds", 1);

                allowDestroy = false;
            }
            else
            {
                allowDestroy = true;
            }

            subweaponManager_Player.SetAmmo(storeAmmo);
            subweaponManager_Player.SetSubweapon(storeSub);
            // The pickup stays only while it holds the player's old weapon.
            if (allowDestroy)
            {
                Destroy(gameObject);
            }
        }
    }
}
