/*
 * Once per rate seconds (1 s), writes a new random integer from min to max inclusive to the
 * animator's RandomNumber parameter. When the range holds at least two values, the new number
 * always differs from the previous one.
 */
using UnityEngine;

public class Boss_RandomNumber : MonoBehaviour
{
    private Animator animator;
    public int min, max;

    private float nextRandomNumber;
    private float rate;
    
   
    private int lastRandomNumber;


    void Start()
    {
        animator = GetComponent<Animator>();
        rate = 1.0f;
        lastRandomNumber = min;
    }

    void Update()
    {
        if (Time.time > nextRandomNumber)
        {
            //wert erschaffen
            int currentRandomNumber = (Random.Range(min, max + 1));
            currentRandomNumber = GetRandom(min, max);

            //ausgeben
         lastRandomNumber =  currentRandomNumber;
            animator.SetInteger("RandomNumber", currentRandomNumber);
            //anpassung
            nextRandomNumber = Time.time + rate;
        }
    }

    int GetRandom(int min, int max)
    {
        int randomValue = Random.Range(min, max + 1);
        // Retries only while at least two values exist, since with min == max the draw could never
        // differ. For example, min 0, max 2 and last 1 yields 0 or 2.
        while (randomValue == lastRandomNumber && max > min)
        {
            randomValue = Random.Range(min, max + 1);
        }
        lastRandomNumber = randomValue;
        return randomValue;
    }
}
