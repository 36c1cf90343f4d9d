/*
 * Casts a ray along x from a point and returns the nearest living object of the opposing side, or
 * null when none is hit.
 */
using UnityEngine;

public class TargetFinder {
	public static GameObject CheckAhead(Vector3 start, float range, int direct, string tag ) {
		// direct is the ray's x direction, so 1 looks right and -1 looks left. RaycastAll gives no
		// set order, hence the distance comparison below.
		RaycastHit[] hit = Physics.RaycastAll(start, new Vector3(direct, 0, 0), range);	
		GameObject target = null;
		for(int i = 0; i < hit.Length; i++) {
			// Zombies target live players, teammates, vehicles and barriers. The three friendly
			// tags target live zombies and haunts not yet destroyed. Any other tag returns null.
			if(tag.Equals("Zombie")) {
				if((hit[i].collider.tag.Equals("Player") && hit[i].collider.GetComponent<MainCharacter>().state != MainCharacter.State.Die) ||
				(hit[i].collider.tag.Equals("Teammate") && hit[i].collider.GetComponent<CharState>().state != CharState.State.Die) ||
				(hit[i].collider.tag.Equals("Vehicle") && hit[i].collider.GetComponent<Vehicle>().state != Vehicle.State.Die) || 
				(hit[i].collider.tag.Equals("Barrier") && hit[i].collider.GetComponent<Barrier>().state != Barrier.State.Die)) {
				if(target == null) {
					target = hit[i].collider.gameObject;
				} else if(Vector3.Distance(hit[i].collider.gameObject.transform.position, start) < Vector3.Distance(target.transform.position, start)) {					
					target = hit[i].collider.gameObject;
				}
				}
			} else if(tag.Equals("Player") || tag.Equals("Teammate") || tag.Equals("Vehicle")) {
				if((hit[i].collider.tag.Equals("Zombie") && hit[i].collider.GetComponent<CharState>().state != CharState.State.Die) || 
					(hit[i].collider.tag.Equals("Haunt") && hit[i].collider.GetComponent<Haunt>().state != Haunt.State.Destroyed)) {
				if(target == null) {					
					target = hit[i].collider.gameObject;
				} else if(Vector3.Distance(hit[i].collider.gameObject.transform.position, start) < Vector3.Distance(target.transform.position, start)) {					
					target = hit[i].collider.gameObject;
				}
				}
			}
		}		

		return target;
	}
}
