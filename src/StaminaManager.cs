using UnityEngine;

/// <summary>
/// Adds RegenerationValue every RegenerationRate seconds while below FullStamina.
/// </summary>
public class StaminaManager : MonoBehaviour
{
    public int FullStamina;
    public int CurrentStamina;
    public int RegenerationValue;
    public float RegenerationRate;
    private float nextRegenration;

	private void FixedUpdate()
    {
		if (CurrentStamina < FullStamina)
        {
            if (Time.time > nextRegenration)
            {
                // No clamp: stamina can go past FullStamina, e.g. 95 + 10 gives 105 with a maximum
                // of 100.
                CurrentStamina += RegenerationValue;
                nextRegenration = Time.time + RegenerationRate;
            }
        }
    }
}
