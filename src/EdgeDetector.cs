using UnityEngine;

public class EdgeDetector : MonoBehaviour
{
    public Player_Movement pM;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

     /// <summary>
     /// Reacts only to Edge_Left and Edge_Right tags; pM must be assigned in the Inspector.
     /// </summary>
     private void OnTriggerEnter2D (Collider2D _other)
    {
        if (_other.gameObject.tag == "Edge_Left")
        {
            if(pM.LookRight == true)
            {

            }
        }

        if (_other.gameObject.tag == "Edge_Right")
        {
            if (pM.LookRight == false)
            {
                
            }
        }
    }
}
