/*
 * Moves an enemy projectile each frame during play. On its first contact with a living player,
 * teammate, vehicle or barrier, it sends that object an Attacked message and destroys itself.
 */
using UnityEngine;

public class BulletSkeleton : MonoBehaviour {
	public Vector3 velocity;
	public Vector3 rotateVelocity;

	int dmg;

	public bool isRotate;

	public bool isRonaldo;

	bool isAttacked = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if ( GameController.instance.state == GameController.State.Play ) {
			// Projectiles that pass x -1000 are removed, and movement and spin pause whenever the
			// game is not in Play.
			if (transform.position.x > -1000) {
				transform.position += velocity * Time.deltaTime;
				if ( isRotate ) {
					transform.eulerAngles += rotateVelocity * Time.deltaTime;
				}
			} else {
				Destroy (this.gameObject);
			}
		}
	}

	void OnTriggerEnter (Collider other) {
		// isAttacked stops a second trigger from hitting again before Destroy takes effect at the
		// end of the frame.
		if (isAttacked==false) {
			if (other.tag.Equals ("Player") && other.gameObject.GetComponent <MainCharacter> ().state != MainCharacter.State.Die
			    || (other.tag.Equals ("Teammate") && other.gameObject.GetComponent<CharState> ().state != CharState.State.Die)
			    || (other.tag.Equals ("Vehicle") && other.gameObject.GetComponent<Vehicle>().state != Vehicle.State.Die)
			    || (other.tag.Equals ("Barrier") && other.gameObject.GetComponent<Barrier>().state != Barrier.State.Die)) {
				
				isAttacked = true;
				if (isRonaldo) {
					// isRonaldo adds a third element, 1, to the damage array sent to the target.
					other.SendMessage ("Attacked", new int[] { dmg, -2, 1 });
				} else {
					other.SendMessage ("Attacked", new int[] { dmg, -2 });
				}
				Destroy (this.gameObject);
			}
		}
	}
	
	public void Emit (int[] dmg) {
		this.dmg = dmg [0];
	}
}
