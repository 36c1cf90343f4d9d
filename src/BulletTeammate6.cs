/*
 * Flies a teammate's shell forward with growing speed until it passes its range. On hitting a
 * living zombie or an intact haunt, it detaches its explosion at the target's height, triggers it
 * and destroys itself.
 */
using UnityEngine;

public class BulletTeammate6 : MonoBehaviour {
	public Vector3 velocity;
	public Vector3 accel;
	int dmg;
	int idGun;
	public Explosion explosion;
	float distance;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if ( GameController.instance.state == GameController.State.Play ) {
			// distance stays 0 until Emit runs, and a zero distance destroys the shell on its
			// first play frame.
			if (transform.position.x < distance && distance != 0) {
				transform.position += velocity * Time.deltaTime;
				velocity += accel;
			} else {
				Destroy (this.gameObject);
			}
		}
	}
	
	void OnTriggerEnter (Collider other) {
		if ( other.tag.Equals ("Zombie") && other.gameObject.GetComponent <CharState> ().state != CharState.State.Die ) {
			explosion.gameObject.SetActive (true);
			// Unparenting lets the explosion outlive this shell, which is destroyed right after.
			explosion.transform.parent = null;
			explosion.transform.position = new Vector3 ( explosion.transform.position.x, other.transform.position.y, explosion.transform.position.z);
			explosion.Emit (400, dmg, idGun);
			Destroy (this.gameObject);
		} else if (other.tag.Equals ("Haunt") && other.gameObject.GetComponent <Haunt> ().state != Haunt.State.Destroyed) {
			explosion.gameObject.SetActive (true);
			explosion.transform.parent = null;
			explosion.transform.position = new Vector3 ( explosion.transform.position.x, other.transform.position.y, explosion.transform.position.z);
			explosion.Emit (400, dmg, -2);
			Destroy (this.gameObject);
		}
	}
	
	public void Emit (int[] dmg) {
		this.dmg = dmg [0];
		idGun = dmg [1];

		// A positive gun id takes the range from that weapon, and any other id takes it from unit
		// 6. For example, x 100 with range 500 gives a distance of 600.
		if ( idGun > 0 ) {
			DWeapon weapon = DataManager.weaponManager.GetWeaponById (idGun);
			distance = transform.position.x + weapon.GetRange ();

		} else {
			DUnit dUnit = DataManager.unitManager.GetUnitById (6);
			distance = transform.position.x + dUnit.GetRange ();
		}
	}
}
