using UnityEngine;

/// <summary>
/// Holds objects meant to activate while the player kneels inside this trigger. The stay handler
/// does nothing yet.
/// </summary>
public class KneelCreateTrigger : MonoBehaviour
{
    public GameObject[] ToActivateWhenKneel;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            
        }
    }
}
