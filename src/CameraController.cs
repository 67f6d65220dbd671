using UnityEngine;

public class CameraController : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Adds to the current offset every frame, so the camera keeps drifting up and forward
		// while this holds. The sideways sway follows sin(time/5).
		if(PersonController.Instance.IsRooster && !PersonController.Instance.smashed){
			transform.localPosition = new Vector3 (transform.localPosition.x+Mathf.Sin(Time.time/5)*4, transform.localPosition.y+1, transform.localPosition.z+1);
		}
	}
}
