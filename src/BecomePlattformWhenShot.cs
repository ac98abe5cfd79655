/*
 * A hidden, non-solid trigger that becomes a visible solid platform when a collider tagged
 * "Bullet" enters. It also shows its child objects and switches its tag to "Platform" and its
 * layer to 31.
 */
using UnityEngine;

public class BecomePlattformWhenShot : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;
	private BoxCollider2D boxCollider;
	public GameObject[] childObj;
	// Use this for initialization
	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.enabled = false;
		boxCollider = GetComponent<BoxCollider2D>();

		for (int i = 0; i < childObj.Length; i++)
		{
			childObj[i].SetActive(false);
		}
	}


	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.CompareTag("Bullet"))
		{
			spriteRenderer.enabled = true;
			boxCollider.isTrigger = false;
			for (int i = 0; i < childObj.Length; i++)
			{
				childObj[i].SetActive(true);
			}

			gameObject.tag = "Platform";
			gameObject.layer = 31;
		}
	}
}
