/*
 * Each physics step, raises the Rigidbody2D gravity scale to fallMultiplier while falling and
 * restores normalgravityScale otherwise, so descents are faster than ascents.
 */
using UnityEngine;

public class BetterJump : MonoBehaviour
{

	private Rigidbody2D rb;

	public float normalgravityScale = 1f;
	public float fallMultiplier = 2.5f;
	public float lowJumpMultiplier = 2f;
	// Use this for initialization
	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate()
	{
		if (rb.velocity.y < 0)
		{
			rb.gravityScale = fallMultiplier;
		}
		else
		{
			rb.gravityScale = normalgravityScale;
		}
	}
}
