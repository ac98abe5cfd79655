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
            // This check skips only empty strings; a null slot, as written by Init_NewGame, would
            // pass it.
            if(tmp_Data.Inventory[i] != string.Empty)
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
