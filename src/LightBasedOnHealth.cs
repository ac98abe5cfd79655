/*
 * Each frame, tints a Light by the linked HealthManager's health: one color at MaxHealth, then
 * fixed colors for health 2, 1, and 0 or below.
 */
using UnityEngine;

public class LightBasedOnHealth : MonoBehaviour
{
    public HealthManager healthManager;
    public Color Health_Full;
    public Color Health_Medium;
    public Color Health_Low;
    public Color Health_Dead;
    public Light light;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The MaxHealth check comes first, so if MaxHealth is 2 the medium color never shows.
        // Health above 2 but below the maximum matches no branch and keeps the last color.
        if(healthManager.Health == healthManager.MaxHealth)
        {
            light.color = Health_Full;
        }
        else if(healthManager.Health == 2)
        {
            light.color = Health_Medium;
        }
        else if(healthManager.Health == 1)
        {
            light.color = Health_Low;
        }
        else if (healthManager.Health <= 0)
        {
            light.color = Health_Dead;
        }
    }
}
