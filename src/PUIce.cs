/*
 * Moves right at 800 units per second while in Play and freezes every living zombie it touches. It
 * destroys itself once it is 800 units past the camera's x position.
 */
using UnityEngine;

public class PUIce : MonoBehaviour {	

	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {
		if(GameController.instance.state == GameController.State.Play) {
		if(transform.position.x < Camera.main.transform.position.x + 800) {			
			transform.position += new Vector3(800, 0, 0) * Time.deltaTime;			
		} else {
			Destroy(gameObject);
		}
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag.Equals("Zombie") && other.GetComponent<CharState>().state != CharState.State.Die) {			
			other.GetComponent<CharState>().Freeze();
		}
	}
}
