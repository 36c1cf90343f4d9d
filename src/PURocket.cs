/*
 * Moves the rocket down and to the right while in Play. Once its y reaches zero or below, it
 * releases its explosion with power-up 6's values and destroys itself.
 */
using UnityEngine;

public class PURocket : MonoBehaviour {
	public Explosion explosion;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(GameController.instance.state == GameController.State.Play) {
		if(transform.position.y > 0) {
			// Fixed velocity of 200 right and 600 down per second.
			transform.position += new Vector3(200, -600, 0) * Time.deltaTime;
		} 
		else {			
			explosion.gameObject.SetActive(true);
			explosion.transform.parent = null;
			explosion.transform.eulerAngles = Vector3.zero;
			explosion.Emit(DataManager.powerupManager.GetPowerUpById(6).GetDistance(), 
					DataManager.powerupManager.GetPowerUpById(6).GetDame(),
					-2);
			Destroy(gameObject);
		}
		}
	}

}
