/*
 * In Awake, reads the int preference named PlayerprefName and destroys this object when it equals
 * ValueToDestroy. A missing key reads as 0, so a ValueToDestroy of 0 also destroys it.
 */
using UnityEngine;

public class DestroyWhenPlayerPref : MonoBehaviour
{
    public string PlayerprefName;

    public int ValueToDestroy;
    
    private int value;
    
    void Awake()
    {

        value = PlayerPrefs.GetInt(PlayerprefName);

        if (value == ValueToDestroy)
        {
            Destroy(gameObject);
        }
        
    }
    
}
