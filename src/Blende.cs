using UnityEngine;

/// <summary>
/// Wraps the fade animator; FadeOut fires its "FadeOut" trigger.
/// </summary>
public class Blende : MonoBehaviour
{
	private Animator animator;
	// Use this for initialization
	void Start()
	{
		animator = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void FadeOut()
	{
		animator.SetTrigger("FadeOut");
	}
}
