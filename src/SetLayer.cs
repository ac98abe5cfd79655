/*
 * Copies the inspector's sorting layer name and order onto this object's Renderer once in Awake,
 * before any frame renders.
 */
using UnityEngine;
using UnityStandardAssets._2D;
public class SetLayer : MonoBehaviour
{
	public string sortingLayerName;
	public int sortingOrder;
	private Renderer renderer;

	private void Awake()
	{
		renderer = GetComponent<Renderer>();
		renderer.sortingLayerName = sortingLayerName;
		renderer.sortingOrder = sortingOrder;
	}

	private void Update()
	{

	}
}
