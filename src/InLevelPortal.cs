/*
 * Moves the player and the camera to LinkedPosition, spawning an optional effect there. A plain
 * portal moves them as soon as the player enters its trigger. A door instead shows its arrow while
 * the player stands inside and waits for up input.
 */
using UnityEngine;

public class InLevelPortal : MonoBehaviour
{
    public bool IsDoor;
    bool isTriggered;
    public GameObject Arrow;
    public Transform PlayerPos;
    public Transform CameraPos;
    public Transform LinkedPosition;
    public Rigidbody2D EffectOfSpawn;

    // Start is called before the first frame update
    void Start()
    {
       if(IsDoor == true)
        {
            Arrow.SetActive(false);
        }
        // Start looks up the player by path and the camera by tag, replacing any values set in the
        // inspector.
        PlayerPos = GameObject.Find("Player_1/Character").GetComponent<Transform>();
        CameraPos = GameObject.FindGameObjectWithTag("CameraMan").GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if(IsDoor == true)
        {
            Arrow.SetActive(isTriggered);
            float _aY = Input.GetAxis("Vertical");
            // A vertical axis value above 0.5 counts as up.
            if(isTriggered == true && _aY > 0.5f)
            {
                SetToNewPos();
            }
        }
    }

    private void SetToNewPos()
    {
        if (EffectOfSpawn != null)
        {
            Instantiate(EffectOfSpawn, LinkedPosition.position, LinkedPosition.rotation);
        }
        PlayerPos.position = this.LinkedPosition.position;
        // The camera snaps to the same point, so the view does not pan across the level.
        CameraPos.position = LinkedPosition.position;

    }

    private void OnTriggerEnter2D(Collider2D _other)
    {
        if(_other.gameObject.tag == "Player")
        {
            // A door waits for up input in Update.
            if(IsDoor == true)
            {
                isTriggered = true;
            }
            else
            {
                SetToNewPos();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D _other)
    {
        if(_other.gameObject.tag == "Player")
        {
            // Leaving clears the flag, which also hides a door's arrow on the next Update.
            isTriggered = false;
        }
    }
}
