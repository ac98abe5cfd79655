/*
 * Tracks whether the player is inside this trigger. On the player's entry, while the activator is
 * not yet active, it activates the enemies and destroys itself.
 */
using UnityEngine;
using UnityStandardAssets._2D;
public class SpawnTrigger : MonoBehaviour
{
	public bool PlayerIsTrigger;
	public TriggerEnemyActivator activator;
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	private void OnTriggerEnter2D(Collider2D _other)
	{
		if (_other.gameObject.tag == "Player")
		{
			PlayerIsTrigger = true;
			if (activator != null)
            {
                if (activator.Activated == false)
                {
					activator.ActivateEnemies();
					// Removed only when it did the activating; if the activator was already
					// active, the trigger stays and only tracks the player.
					Destroy(transform.gameObject);
				}

            }
		}
	}
	private void OnTriggerStay2D(Collider2D _other)
	{
		if (_other.gameObject.tag == "Player")
		{
			PlayerIsTrigger = true;
		}
	}

	private void OnTriggerExit2D(Collider2D _other)
	{
		if (_other.gameObject.tag == "Player")
		{
			PlayerIsTrigger = false;
		}
	}
}
