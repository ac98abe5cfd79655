using UnityEngine;

/// <summary>
/// Holds no logic; start and update are both empty.
/// </summary>
public class SaveGameControls : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		
	}

    // Update is called once per frame
    void Update() {

    }
}
