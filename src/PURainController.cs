/*
 * CallRain drops amount copies of the particle prefab, one every half second. Each lands at a
 * random x within 500 of the anchor, at y 600.
 */
using UnityEngine;
using System.Collections;

public class PURainController : MonoBehaviour {
	public GameObject prefabParticle;
	public int amount;
	int count;
	float xAnchor;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void CallRain(float xAnchor) {
		this.xAnchor = xAnchor;
		count = 0;
		StartCoroutine(WaitToCreateParticle());
	}

	IEnumerator WaitToCreateParticle() {
		// Each pass waits before checking, so with amount 3 the drops appear at 0.5, 1.0 and 1.5
		// s, and the fourth pass stops.
		yield return new WaitForSeconds(0.5f);		
		if(count < amount) {
			Instantiate(prefabParticle, new Vector3(Random.Range(xAnchor - 500, xAnchor + 500), 600, -1), prefabParticle.transform.rotation);
			count += 1;
			StartCoroutine(WaitToCreateParticle());
		}
	}
}
