using UnityEngine;

/// <summary>
/// Makes the cursor visible when this object starts, for scenes that use the mouse.
/// </summary>
public class ActivateMouse : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		Cursor.visible = true;
	}

}
