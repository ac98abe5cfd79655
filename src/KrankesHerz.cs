using UnityEngine;

/// <summary>
/// Rises up to 100 units above its start point and is consumed on touching a heart-eater enemy.
/// </summary>
public class KrankesHerz : MonoBehaviour
{
    Vector3 Target;

    // Start is called before the first frame update
    void Start()
    {
        Target = this.transform.position + new Vector3(0.0f, 100.0f, 0.0f);
    }

    // Update is called once per frame
    void Update()
    {
        // The step is 0.1 units per frame, so the speed depends on the frame rate.
        transform.position = Vector3.MoveTowards(transform.position, Target, 0.1f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Enemy_HeartEater"))
        {
            // The receiver must have an ApplyKrankesHerz method, otherwise SendMessage logs an
            // error.
            collision.SendMessage("ApplyKrankesHerz");
            Destroy(this.gameObject); 
        }
    }
}
