using UnityEngine;

/// <summary>
/// Base type for enemy AI; its Start and Update are hidden by the same-named methods in subclasses.
/// </summary>
public class AI_Enemy : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
