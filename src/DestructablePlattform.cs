/*
 * When the sensor box reports the player, it shows the hit sprite, waits TimeTillBreak seconds and
 * destroys the platform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestructablePlattform : MonoBehaviour
{
    public SensorBox sensorBox;
    public SpriteRenderer spriteRenderer;
    public Sprite Platform_Hit_1;
    public Sprite Platform_Hit_2;

    public float TimeTillBreak;

    private bool destructionSet;

    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (sensorBox.PlayerDetected == true)
        {
        // Without this flag, a new coroutine would start on every frame the player stays on the
        // sensor.
        if (destructionSet == false){
            StartCoroutine(DestroyPlatform());
            destructionSet = true;
        }
        }

    }

    IEnumerator DestroyPlatform()
    {

        spriteRenderer.sprite = Platform_Hit_1;
        yield return new WaitForSeconds(TimeTillBreak);
        Destroy(gameObject);
    }
    

}
