using UnityEngine;

/// <summary>
/// Holds no behaviour.
/// </summary>
public class AvimationControlScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	
}
