using UnityEngine;

/// <summary>
/// Hides these UI parts when the scene starts. All four must be set, or Start fails.
/// </summary>
public class FlugPlayerUI_HACK : MonoBehaviour
{
    
    public GameObject BulletObj, KeyObj_1, KeyObj_2, SubWeaponObj;
    // Start is called before the first frame update
    void Start()
    {
        BulletObj.SetActive(false);
        KeyObj_1.SetActive(false);
        KeyObj_2.SetActive(false);
        SubWeaponObj.SetActive(false);
    }

}
