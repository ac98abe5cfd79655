/*
 * Spike hazard driven by its trigger. A player touching it is sent ApplyDamage, and the sprite
 * changes to the dead-player image. An enemy touching it is destroyed, and the spike becomes a
 * solid one-by-one platform tagged Platform, after which it no longer reacts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Spike_Bottom : MonoBehaviour
{
    public int Damage;
    public Sprite deadPlayer;
    public Sprite deadEnemy_Infected;
    SpriteRenderer spriteRenderer;
    BoxCollider2D boxCollider2D;
    bool isPlatform;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        boxCollider2D = GetComponent<BoxCollider2D>();        
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void SetToPlatform()
    {
        isPlatform = true;
        // A 1x1 box centred on the object and no longer a trigger, so other bodies collide with it
        // and can stand on it.
        this.boxCollider2D.size = new UnityEngine.Vector2(1,1);
        this.boxCollider2D.offset = Vector2.zero;
        this.gameObject.tag = ("Platform");
        boxCollider2D.isTrigger = false;
    }

    private void OnTriggerEnter2D(Collider2D _other)
    {
        // Once the spike is a platform, this check stops any further damage or kills.
        if(isPlatform == false)
        {
            if (_other.gameObject.tag == "Player")
            {
                // Position and damage travel in one Vector3: a spike at (4, 2) with Damage 1 sends
                // (4, 2, 1). SendMessageUpwards calls ApplyDamage on the collider's object and its
                // parents.
                _other.SendMessageUpwards("ApplyDamage", new Vector3(transform.position.x, transform.position.y, Damage));
                spriteRenderer.sprite = deadPlayer;
            }

            if (_other.gameObject.tag == "Enemy")
            {
                Debug.Log("Bla");
                Destroy(_other.gameObject);
                spriteRenderer.sprite = deadEnemy_Infected;
                this.SetToPlatform();
            }
        }
    }
}
