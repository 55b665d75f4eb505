using UnityEngine;

/// <summary>
/// Has empty lifecycle methods and holds no state.
/// </summary>
public class PlayerInven : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
