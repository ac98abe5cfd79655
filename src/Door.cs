/*
 * Opens a door when given the matching KeyType. Opening disables the collider so the door can be
 * passed, swaps to the Open sprite, disables the BreathAndDie component and destroys its object,
 * and plays the door sound if an AudioSource exists. OpenDoorWithoutKey does the same without a
 * key check or sound.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public KeyType OpenWith;
    private Sprite Closed;
    public Sprite Open;
    private SpriteRenderer spriteRenderer;
    public BoxCollider2D collider;
    public BreathAndDie breathAndDie;

    private AudioSource audioSource;
    public AudioClip OpenDoorSound;
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Replaces any inspector value with this object's own BoxCollider2D.
        collider = GetComponent<BoxCollider2D>();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OpenDoorWithoutKey()
    {
        collider.enabled = false;
        spriteRenderer.sprite = Open;
        breathAndDie.enabled = false;
        Destroy(breathAndDie.gameObject);
    }
    /// <summary>
    /// Returns true only when the key matches; with any other key the door is left unchanged and
    /// false is returned.
    /// </summary>
    public bool OpenDoor(KeyType keyType)
    {
        if (keyType == OpenWith){
            collider.enabled = false;
            spriteRenderer.sprite = Open;
            breathAndDie.enabled = false;
            Destroy(breathAndDie.gameObject);
            if (audioSource != null)
            {
                audioSource.PlayOneShot(OpenDoorSound);
            }
            return true;
        }
        return false;
    }
}
