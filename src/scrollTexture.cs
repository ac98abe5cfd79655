/*
 * Scrolls this mesh's material texture horizontally at speed UV units per second, adding to the
 * offset each frame.
 */
using UnityEngine;


public class scrollTexture : MonoBehaviour
{
	private Material _material;
	private float currentscroll;
	public float speed = 1.0f;

	void Start()
	{
		_material = GetComponent<MeshRenderer>().material;
	}

	void Update()
	{
		currentscroll += speed * Time.deltaTime;
		_material.mainTextureOffset = new Vector2(currentscroll, 0);
	}
}
