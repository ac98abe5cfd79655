/*
 * Turns a barrel into a chain of explosions once it is hit. Start hides every explosion, and
 * ApplyDamage starts the animation, clears the tag and activates the explosions one at a time,
 * 0.25 seconds apart. With four explosions, the last appears 0.75 seconds after the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pulverfass : MonoBehaviour {

    public Explosion[] explosions;
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();

        for (int i = 0; i < explosions.Length; i++)
        {
            explosions[i].gameObject.SetActive(false);
        }
    }

	// Update is called once per frame
	void Update () {
		
	}

    public void ApplyDamage(Vector3 _PosDamage)
    {
        animator.SetBool("Explode", true);
        gameObject.tag = "Untagged";
        StartCoroutine(CreateExplosions());
    }

    IEnumerator CreateExplosions()
    {
        for (int i = 0; i < explosions.Length; i++)
        {
            explosions[i].gameObject.SetActive(true);
            // insideUnitCircle gives a Vector2, and the cast sets z to 0, so each explosion keeps
            // the barrel's depth and lands within 1.2 units of it.
            explosions[i].transform.position = transform.position + (Vector3)Random.insideUnitCircle * 1.2f;
            yield return new WaitForSeconds(0.25f);
        }
    }
}
