/*
 * Blinks a light object on a half-second cycle. When a living zombie enters the trigger, it
 * detaches and fires its explosion with power-up 4's GetDistance and GetDame values, then destroys
 * itself.
 */
using UnityEngine;

public class FooterBomb : MonoBehaviour {
	public Explosion explosion;
	public GameObject lightEffect;


	float timeLight;

	void Start() {
		timeLight = 0;
	}

	void Update() {
		// The counter resets to zero on each toggle, so the light flips about every 0.5 s.
		if(timeLight >= 0.5f) {
			timeLight = 0;
			if(lightEffect.activeSelf == true) {
				lightEffect.SetActive(false);
			} else {
				lightEffect.SetActive(true);
			}
		} else {
			timeLight += Time.deltaTime;
		}
	}

	void OnTriggerEnter(Collider other) {		
		if(other.tag.Equals("Zombie") && other.GetComponent<CharState>().state != CharState.State.Die) {				
			explosion.gameObject.SetActive(true);
			explosion.Emit(DataManager.powerupManager.GetPowerUpById(4).GetDistance(), 
					DataManager.powerupManager.GetPowerUpById(4).GetDame(),
					-2);
			// Unparent before Destroy so the explosion object is not destroyed with the bomb.
			explosion.transform.parent = null;
			Destroy(gameObject);
		}
	}
}
