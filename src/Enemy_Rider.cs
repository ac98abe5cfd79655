/*
 * Plays a death burst when ApplyDamage runs, which pressing O triggers with a zero position.
 */
using UnityEngine;

public class Enemy_Rider : MonoBehaviour {

    public Rigidbody2D rigidBody;
    private Animator animator;
    public ParticleSystem particleSystem;

    public Flesh flesh;

    // Use this for initialization
    void Start ()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            ApplyDamage(Vector3.zero);
        }
    }

    void ApplyDamage(Vector3 _PosDamage)
    {

        particleSystem.Play();
        animator.SetTrigger("Die");
        // Impulse in a random direction, with a magnitude of up to 20.
        rigidBody.AddForce(Random.insideUnitCircle * 20, ForceMode2D.Impulse);

        flesh.DestroyBody();
    }
}
