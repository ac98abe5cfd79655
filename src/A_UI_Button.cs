/*
 * Each frame, copies the public isSelected flag onto the attached SpriteRenderer: it swaps in the
 * matching sprite when one is assigned and tints the renderer red when selected, white otherwise.
 */
using UnityEngine;

public class A_UI_Button : MonoBehaviour
{

	private SpriteRenderer spriteRenderer;

	public Sprite selectedButton;
	public Sprite unSelectedButton;
	public bool isSelected;

	// Use this for initialization
	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update()
	{
		if (isSelected)
		{
			if (selectedButton != null)
			{
				spriteRenderer.sprite = selectedButton;
			}

			spriteRenderer.color = Color.red;

		}
		else
		{
			if (unSelectedButton != null)
			{
				spriteRenderer.sprite = unSelectedButton;
			}
			spriteRenderer.color = Color.white;
		}
	}
}
