using UnityEngine;

/// <summary>
/// Moves the crosshair on a Lissajous path: a sine in x around the target, and a sine in y around
/// the fixed height startYValue.
/// </summary>
public class FadenkreuzUmSpieler : MonoBehaviour
{
    public Transform AimAt;
    public float heightY;
    public float heightX;
    public float speedY;
    public float speedX;
    public float startYValue;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        transform.position = AimAt.position;

        Vector3 aimPosition = transform.position;

        float y = Mathf.Sin(Time.time * speedY); // math
        float x = Mathf.Sin(Time.time * speedX); // math
        Vector3 offset = new Vector3(x * heightX, y * heightY, aimPosition.z); // grafik variablen
        // Y does not follow AimAt, only x does.
        transform.position = new Vector3(AimAt.position.x + offset.x, offset.y + startYValue, aimPosition.z); // addieren von position + math
 
    }


}
