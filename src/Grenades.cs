/*
 * Flies a grenade in an arc while the game is in Play. Once its y position reaches zero or below,
 * it fires its explosion with power-up 1's values and destroys itself.
 */
using UnityEngine;

public class Grenades : MonoBehaviour {
	Vector3 velocity;
	public Explosion explosion;
	// Use this for initialization
	void Start () {
		velocity = new Vector3(200, 400, 0);
	}
	
	// Update is called once per frame
	void Update () {
		if(GameController.instance.state == GameController.State.Play) {
		if(transform.position.y > 0) {
			transform.position += velocity * Time.deltaTime;
			// Vertical speed drops by 10 each frame, so starting from 400 it turns downward after
			// 40 frames.
			velocity -= new Vector3(0, 10, 0);
			transform.eulerAngles += new Vector3(0, 0, -100) * Time.deltaTime;
		} 
		else {
			Emit();
		}
		}
	}

	void Emit() {
		explosion.gameObject.SetActive(true);
		explosion.transform.parent = null;
		explosion.transform.eulerAngles = Vector3.zero;
		explosion.Emit(DataManager.powerupManager.GetPowerUpById(1).GetDistance(), 
					DataManager.powerupManager.GetPowerUpById(1).GetDame(),
					-2);
		Destroy(gameObject);
	}
}
