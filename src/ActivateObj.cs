/*
 * A trigger zone that switches two sets of scene objects when a collider tagged "Player" enters.
 * The objs are hidden at Start and shown on contact, while DeactivateObjs are hidden on contact.
 * IgnoreContact turns the switching off from then on. The AddToArray methods put an object into
 * the first null slot of these fixed-size arrays.
 */
using UnityEngine;

public class ActivateObj : MonoBehaviour
{
	public GameObject[] objs;
	public GameObject[] DeactivateObjs;
	private bool Ignore;

	// Use this for initialization
	void Start()
	{
		DeactivateStarObjects();

	}

	public void DeactivateStarObjects()
	{
		for (int i = 0; i < objs.Length; i++)
		{
			if (objs[i] != null)
			{
				objs[i].SetActive(false);
			}
		}
	}

	public void IgnoreContact()
	{
		Ignore = true;
	}

	public void AddToArray_Activate(GameObject _newGameObject)
	{
		for (int i = 0; i < objs.Length; i++)
		{
			// Only the first null slot is filled, and the arrays are never resized, so if no slot
			// is null nothing is stored.
			if (objs[i] == null)
			{
				objs[i] = _newGameObject;
				break;
			}

		}
	}
	public void AddToArray_Dectivate(GameObject _newGameObject)
	{
		for (int i = 0; i < DeactivateObjs.Length; i++)
		{
			if (DeactivateObjs[i] == null)
			{
				DeactivateObjs[i] = _newGameObject;
				break;
			}

		}
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.tag == "Player")
		{
			if (!Ignore)
			{
				for (int i = 0; i < objs.Length; i++)
				{
					if (objs[i] != null)
					{
						objs[i].SetActive(true);
					}
				}


				for (int j = 0; j < DeactivateObjs.Length; j++)
				{
					if (DeactivateObjs[j] != null)
					{
						DeactivateObjs[j].SetActive(false);
					}
				}
			}

		}
	}
}
