/*
 * Plays a flip-book sprite animation. While the renderer is visible, or PlayAlways is set, it
 * shows the next sprite once animationRate seconds have passed. After the last sprite it wraps to
 * the start if Loop is set, or else stops by clearing Play. PlayAnimation restarts playback from a
 * chosen frame.
 */
using UnityEngine;
using UnityStandardAssets._2D;
public class SimpleAnimation : MonoBehaviour
{
	public bool PlayAlways;
	public Sprite[] sprites;
	private int currentSprite;
	private SpriteRenderer spriteRenderer;
	public float animationRate;
	public bool randomnes;

	public bool Loop;
	public bool Play = true;
	private float nextframe;

	private bool hasSprites;

	// Start is called before the first frame update
	void Start()
	{
        if (randomnes)
        {
			// Adds 0 to 0.05 seconds to the frame interval once, so instances with randomnes
			// change frames at slightly different times.
			float deviationTime = Random.Range(0f, 0.05f);

			animationRate += deviationTime;
        }
		spriteRenderer = GetComponent<SpriteRenderer>();
		currentSprite = 0;
		nextframe = Time.time + animationRate;

		if (sprites.Length > 0)
		{
			// With an empty array hasSprites stays false and Update never touches the renderer.
			hasSprites = true;
		}
	}


	// Update is called once per frame
	void Update()
	{

		if (spriteRenderer.isVisible == true || PlayAlways)
		{
			if (Play)
			{
				if (hasSprites)
				{
					if (Time.time > nextframe)
					{
						spriteRenderer.sprite = sprites[currentSprite];
						currentSprite = currentSprite + 1;
						// E.g. with 4 sprites, showing index 3 moves the index to 4, which wraps
						// to 0 or stops playback.
						if (currentSprite >= sprites.Length)
						{
							if (Loop)
							{
								currentSprite = 0;
							}
							else
							{
								Play = false;
							}
						}
						nextframe = Time.time + animationRate;
					}
				}
			}
		}
	}

	/// <summary>
	/// The index must lie within sprites, since Update reads sprites[currentSprite] directly.
	/// </summary>
	public void setCurrentSprite(int _spriteNumber)
    {
		currentSprite = _spriteNumber;
	}

	public int GetCurrentSprite()
	{
		return currentSprite;
	}

	public void PlayAnimation(bool _loop, int _startSprite)
    {
		Loop = _loop;
		currentSprite = _startSprite;
		Play = true;
	}
}
