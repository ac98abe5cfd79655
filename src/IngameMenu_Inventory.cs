using UnityEngine;
using TMPro;

/// <summary>
/// Creates one text element for each non-empty inventory slot when the menu opens.
/// </summary>
public class IngameMenu_Inventory : MonoBehaviour
{
    TemporaryData tmp_Data;
    public GameObject InventoryElement;

    // Start is called before the first frame update
    void Start()
    {
        tmp_Data = Resources.Load("ScriptableObjects/TemporaryData") as TemporaryData;

        for(int i = 0; i < tmp_Data.Inventory.Length; i++)
        {
            // Skips empty slots, "" or null as Init_NewGame writes them.
            if(!string.IsNullOrEmpty(tmp_Data.Inventory[i]))
            {
                GameObject _tmpInventoryElement = Instantiate(this.InventoryElement);
                _tmpInventoryElement.transform.parent = this.gameObject.transform;
                TextMeshProUGUI _tmpInventoryText = _tmpInventoryElement.GetComponent<TextMeshProUGUI>();
                _tmpInventoryText.text = tmp_Data.Inventory[i];
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
