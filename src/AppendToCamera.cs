/*
 * At Start, parents this object to the camera tagged MainCamera, 20 units in front of it. With
 * keep_Ypos set, Update pins its world Y to that starting height while X follows the camera.
 */
using UnityEngine;

public class AppendToCamera : MonoBehaviour
{
	private GameObject cameraGameObject;
	public bool keep_Ypos;
	private Vector3 CamYPos;

	// Use this for initialization
	void Start()
	{
		cameraGameObject = GameObject.FindGameObjectWithTag("MainCamera");
		this.transform.parent = cameraGameObject.transform;
		this.transform.localPosition = new Vector3(0, 0, 20);
		CamYPos = this.transform.position;
	}

	// Update is called once per frame
	void Update()
	{
		if (keep_Ypos)
		{
			this.transform.position = new Vector3(this.transform.position.x, CamYPos.y, this.transform.position.z);
		}
	}
}
