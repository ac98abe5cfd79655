/*
 * Represents a collectible that stores its ID in the shared Inventory array of a TemporaryData
 * asset loaded from Resources. On Start it destroys itself if its ID is already in that array, so
 * a collected item does not come back when the scene loads again. When the player touches it, it
 * writes its ID into the first null or empty slot. It then applies a heart container or shows its
 * on-screen name, depending on its type, spawns the optional effect and destroys itself.
 */
using UnityEngine;
using TMPro;

public class InventoryElement : MonoBehaviour
{
    [Header("The ID")]
    public string NameOfElement;
    [Header("The Name Of Object")]
    public string NameOnScreen;
    [Header("The Type Of Object")]
    public TypeOfInventory type;
    [Header("Effect")]
    public Rigidbody2D EffectForDestruction;
    MessageOnScreen messageOnScreen;
    TemporaryData tmp_Data;
    bool showMessage = false;
    // Start is called before the first frame update
    void Start()
    {
        messageOnScreen = FindObjectOfType<MessageOnScreen>();
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");

        // A match calls Destroy but does not stop the loop, so a duplicate ID further on only
        // repeats the same Destroy request.
        for(int i = 0; i < tmp_Data.Inventory.Length; i++)
        {
            if (tmp_Data.Inventory[i] == NameOfElement)
            {
                Destroy(this.gameObject);
            }
        }
    }

    void EffectHandling()
    {
        if (EffectForDestruction != null)
        {
            Instantiate(EffectForDestruction, transform.position, transform.rotation);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            showMessage = true;
            // If every slot already holds a value, no branch runs and the item stays in the scene
            // untouched.
            for (int i = 0; i < tmp_Data.Inventory.Length; i++)
            {
                if (tmp_Data.Inventory[i] == null || tmp_Data.Inventory[i] == string.Empty)
                {
                    tmp_Data.Inventory[i] = NameOfElement;
                    switch (this.type)
                    {
                        case TypeOfInventory.Key:
                            break;
                        case TypeOfInventory.HeartContainer:
                            // The colliding object tagged Player must carry a HealthManager, or
                            // this call fails.
                            HealthManager hm_temp = collision.GetComponent<HealthManager>();
                            hm_temp.ApplyHeartContainer();
                            // Heart containers clear the flag, so they show no pickup text; every
                            // other type shows NameOnScreen.
                            showMessage = false;
                            break;
                        case TypeOfInventory.Weapon:
                            break;
                        default:
                            break;
                    }

                    if(showMessage)
                    {
                        messageOnScreen.DisplayText(NameOnScreen);
                    }
                    EffectHandling();
                    Destroy(this.gameObject);
                    break;
                }
            }
        }
    }
}
