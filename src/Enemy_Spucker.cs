/*
 * While visible and alive, Update starts an Attack volley every attackRate seconds, and Q starts
 * one directly. ApplyDamage subtracts z, and at zero it marks the enemy as "Flesh" once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Spucker : MonoBehaviour {

    public int Health = 3;
    public Transform Bulletspawn;
    public Rigidbody2D Projectile;
    private Renderer SpriteRenderer;
    public float attackRate;
    private float nextAttack;
    public ParticleSystem particleBlood;
    private bool isDead;

    public GameObject attackPlayerOnContact;


	// Use this for initialization
	void Start ()
    {
        SpriteRenderer = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            StartCoroutine(Attack());
        }

        if(SpriteRenderer.isVisible && !isDead)
        {
            if(Time.time > nextAttack)
            {
                StartCoroutine(Attack());
                // A volley spans 1.5 s, so an attackRate below that lets volleys overlap.
                nextAttack = Time.time + attackRate;
            }


        }

    }

    void ApplyDamage(Vector3 _posDamage)
    {
        Health -= (int)_posDamage.z;
        particleBlood.Play();
        if (Health <= 0)
        {
            // Health can keep dropping and bleeding, but the death switch runs only once.
            if (!isDead)
            {
                gameObject.tag = "Flesh";
                isDead = true;
                attackPlayerOnContact.SetActive(false);
            }



        }
    }

    IEnumerator Attack()
    {
        float amount = 3;
        for (int i = 0;i < amount; i++)
        {
            float random = Random.Range(0.2f, 1f);
            CreateBullet(Bulletspawn.position, 1, random, -80);
            yield return new WaitForSeconds(0.5f);
        }
        CreateBullet(Bulletspawn.position, 1, 3, -90);
    }

    void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree)
    {
        
            // Z rotation is -_degree and the push follows local up: -80 aims about (-0.98, 0.17),
            // and -90 aims straight left.
            Rigidbody2D bullet = Instantiate(Projectile, Pos, Quaternion.Euler(new Vector3(0, 0, -_degree)));
            bullet.AddForce(bullet.transform.up * _speed, ForceMode2D.Impulse);
        

    }

    
}
