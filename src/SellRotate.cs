using UnityEngine;

public class SellRotate : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Turns clockwise at 180 degrees per second, whatever the frame rate.
		this.transform.rotation = this.transform.rotation * Quaternion.Euler (0,0,-180 * Time.deltaTime);
	}
}
