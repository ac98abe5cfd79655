/*
 * Regenerates stamina in FixedUpdate: while below FullStamina, it adds RegenerationValue at most
 * once per RegenerationRate seconds.
 */
using UnityEngine;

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
                // Clamped: stamina never goes past FullStamina, e.g. 95 + 10 gives 100 with a maximum
                // of 100.
                CurrentStamina = Mathf.Min(CurrentStamina + RegenerationValue, FullStamina);
                // The timer restarts only after a gain, and nextRegenration starts at 0, so the
                // first step below full regenerates at once.
                nextRegenration = Time.time + RegenerationRate;
            }
        }
    }
}
