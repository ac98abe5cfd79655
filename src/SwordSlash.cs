/*
 * Moves a sword hitbox between a raised rest spot and a strike spot, and enables its collider only
 * during a 0.3 second slash. It sends ApplyDamage, with the damage packed into z, to any player or
 * enemy it touches.
 */
using UnityEngine;
using System.Collections;

public class SwordSlash : MonoBehaviour
{
    public string Enemy;
    public int Damage;

    private bool Attack;
    private BoxCollider2D col;
    private bool HasDamagedEnemy;

    private int DifferenceScale = 10;

    private Vector3 Attackposition;
    private Vector3 RestPosition;

    public AudioSource audioSource;
    public AudioClip hitFlesh;

    public Transform Attackposition2; 

    private void Start()
    {
        // The position set in the scene becomes the strike spot and rest is 10 units above it,
        // e.g. a start of (1,0,0) strikes there and rests at (1,10,0).
        Attackposition = transform.localPosition;
        transform.localPosition += Vector3.up * DifferenceScale;
        RestPosition = transform.localPosition;
        col = GetComponent<BoxCollider2D>();
        col.enabled = false;
        HasDamagedEnemy = false;
    }


    private void Update()
    {
    }


    public void StartAttack()
    {
        // The string form of StartCoroutine passes the position as the coroutine's one argument.
        StartCoroutine("Slash", Attackposition);
       
    }

    public void StartAttackFromKnees()
    {
        StartCoroutine("Slash", Attackposition2.localPosition);
    }


    IEnumerator Slash(Vector3 _attackPosition)
    {
        col.enabled = true;
        transform.localPosition = _attackPosition;
        HasDamagedEnemy = false;
        yield return new WaitForSeconds(0.3f);

        transform.localPosition = RestPosition;
        col.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D _other)
    {
        if(_other.gameObject.tag=="Player" || _other.gameObject.tag== "Enemy" || _other.gameObject.tag == "Enemy_Armor" || _other.gameObject.tag == "Enemy_Ghost")
        {

            Vector3 position = transform.position;
            // Receivers read the damage from z, since SendMessage carries one value.
            position.z = Damage;
            if (audioSource != null)
            {
                audioSource.PlayOneShot(hitFlesh);
            }
            _other.SendMessage("ApplyDamage",position, SendMessageOptions.DontRequireReceiver);
            HasDamagedEnemy = true;
        }
        if(_other.gameObject.tag=="Platform")
        {

        }
    }

}
