/*
 * Offers methods that set the "Attack" and "CallTroops" triggers on a linked Animator; DeathAnim
 * does nothing.
 */
using UnityEngine;

public class Boss_LocalSpriteAnimTrigger : MonoBehaviour
{
	public Animator animator;

	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void AttackAnim()
	{
		animator.SetTrigger("Attack");
	}

	public void CallTroopsAnim()
	{
		animator.SetTrigger("CallTroops");
	}

	public void DeathAnim()
	{

	}
}
