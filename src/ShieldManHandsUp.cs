/*
 * Fires the animator's "Enarmed" trigger when this object is destroyed.
 */
using UnityEngine;

public class ShieldManHandsUp : MonoBehaviour
{
	public Animator animator;
	void OnDestroy()
	{
		animator.SetTrigger("Enarmed");

	}
}
