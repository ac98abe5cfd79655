/*
 * Picks an arm sprite each frame from the angle and facing reported by a RotateToPosition. The
 * ranges are open, so an angle exactly on a boundary, or outside every range, keeps the previous
 * sprite.
 */
using UnityEngine;

public class ArmForShooting : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;
	public Sprite Arm_HighUp, Arm_Up, Arm_Mid, Arm_Down, Arm_VeryDown;

	public RotateToPosition rotator;

	private float EulerAngleOfGun;

	// Use this for initialization
	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update()
	{
		EulerAngleOfGun = rotator.GetEulerAngle();

		// Facing right, upward aim reads as angles just under 360 (319–352) and downward aim as
		// small angles (10–41). Both 0–10 and 350–360 count as level; these overlap Arm_Up between
		// 350 and 352, where the later check wins.
		if (rotator.GetIsRight())
		{
			if (isBetween(319, 330, EulerAngleOfGun))
			{
				spriteRenderer.sprite = Arm_HighUp;
			}
			if (isBetween(330, 352, EulerAngleOfGun))
			{
				spriteRenderer.sprite = Arm_Up;
			}
			if (isBetween(20, 41, EulerAngleOfGun))
			{
				spriteRenderer.sprite = Arm_VeryDown;
			}
			if (isBetween(10, 20, EulerAngleOfGun))
			{
				spriteRenderer.sprite = Arm_Down;
			}
			if (isBetween(0, 10, EulerAngleOfGun) || isBetween(350, 360, EulerAngleOfGun))
			{
				spriteRenderer.sprite = Arm_Mid;
			}

		}
		else
		{
			// Facing left, the same poses mirror around 180: 190–222 aims up, 160–190 is level and
			// 139–160 aims down.
			if (isBetween(210, 222, EulerAngleOfGun))
			{
				spriteRenderer.sprite = Arm_HighUp;
			}
			if (isBetween(190, 210, EulerAngleOfGun))
			{
				spriteRenderer.sprite = Arm_Up;
			}
			if (isBetween(160, 190, EulerAngleOfGun))
			{
				spriteRenderer.sprite = Arm_Mid;
			}
			if (isBetween(150, 160, EulerAngleOfGun))
			{
				spriteRenderer.sprite = Arm_Down;
			}
			if (isBetween(139, 150, EulerAngleOfGun))
			{
				spriteRenderer.sprite = Arm_VeryDown;
			}
		}
	}

	private bool isBetween(float valueMin, float ValueMax, float ValueToCheck)
	{
		if (ValueToCheck > valueMin && ValueToCheck < ValueMax)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
