/*
 * Bobs the object up and down on a sine wave around a base height, and X and Z stay as they are.
 * When Parent is set, the base height follows Parent's Y each frame.
 */
using UnityEngine;

public class MoveUpAndDown : MonoBehaviour
{
    private float startYValue;
    public float speedY = 5, speedX = 5, height = .5f;
    public Transform Parent;
    bool isAcive = true;
    [Header("Only move when visible")]
    public SpriteRenderer spriteRenderer;
    public float randomMax;

    // Start is called before the first frame update
    void Start()
    {
        startYValue = transform.position.y;
        // The inspector value becomes a random phase between 0 and itself, so copies with the same
        // settings bob out of step.
        randomMax = Random.Range(0, randomMax);
    }

    // Update is called once per frame
    void Update()
    {
        if(Parent != null)
        { 
            startYValue = Parent.transform.position.y;    
        }

        if (isAcive == true) 
        { 
            Vector3 location = transform.position;
            float yCoord = Mathf.Sin(Time.time * speedY + randomMax);
            float xCoord = Mathf.Sin(Time.time * speedX);
            Vector3 wave = new Vector3(xCoord, yCoord, location.z) * height;
            // Only the wave's Y is used: base plus height times the sine, so a height of 0.5 moves
            // the object from 0.5 below the base to 0.5 above it.
            transform.position = new Vector3(location.x, wave.y + startYValue , location.z);
        }
    }
}
