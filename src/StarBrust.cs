using UnityEngine;

public class StarBrust : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins clockwise at 100 degrees per second.
		transform.eulerAngles -= new Vector3(0, 0, 100) * Time.deltaTime;
	}
}
