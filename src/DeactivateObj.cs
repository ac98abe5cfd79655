/*
 * When a collider tagged Player enters this trigger, it deactivates every non-null object in objs;
 * null slots are skipped.
 */
using UnityEngine;

public class DeactivateObj : MonoBehaviour
{
    public GameObject[] objs;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i] != null)
                {
                    
                    objs[i].SetActive(false);
                }
            }
        }
    }
}
