/*
 * Pulses an object's X and Y scale between two sizes while leaving Z alone. StartScale resets the
 * scale to oldScale and starts one coroutine pass that shrinks it by (scaleMax - scaleMin). Each
 * pass then flips isZoomIn and starts the next pass from the scale it reached, so the object
 * alternates shrinking and growing. The isScale flag is shared between StopScale and the running
 * pass, and clearing it ends the chain.
 */
using UnityEngine;
using System.Collections;

public class AuraEffect : MonoBehaviour {

	public float scaleMax;
	public float scaleMin;
	public float speedZoomIn;
	public float speedZoomOut;

	public bool isZoomIn;
	public bool startInCreate;
	public bool isScale;
	public Vector3 oldScale;

	/// <summary>
	/// Set once in Start. Each pass adds this amount to X and Y, or subtracts it, whatever the
	/// starting size.
	/// </summary>
	float distance;

	void Start () {
		distance = scaleMax - scaleMin;
		if(startInCreate){
			StartScale();
		}
	}
	
	void Update () {
	
	}

	public void StartScale(){
		// Prevents a second coroutine chain, which would move the scale twice per frame.
		if(isScale){
			return;
		}

		isScale = true;
		gameObject.transform.localScale = oldScale;

		isZoomIn = true;
		StartCoroutine(WaitEffect());
	}

	public void StopScale(){
		isScale = false;
		StopAllCoroutines();
	}

	/// <summary>
	/// Each pass moves the scale by distance (scaleMax - scaleMin) over 1/speed seconds, then
	/// reverses. StopScale ends the loop at once.
	/// </summary>
	IEnumerator WaitEffect(){
		float i = 0.0f;
		
		float currentX = gameObject.transform.localScale.x;
		float currentY = gameObject.transform.localScale.y;
		float currentZ = gameObject.transform.localScale.z;

		// Each pass lasts speedZoomIn or speedZoomOut seconds. For example, speedZoomIn 0.5 gives
		// a rate of 2, so i reaches 1 after 0.5 s.
		float rate = isZoomIn ? 1.0f / speedZoomIn : 1.0f / speedZoomOut;
		while (i < 1.0f)
		{
			// Clamping makes the last frame land exactly on the full distance.
			i = Mathf.Min(i + Time.deltaTime * rate, 1.0f);
			if(isZoomIn){
				if(gameObject.activeSelf){
					gameObject.transform.localScale = new Vector3(currentX - distance * i, currentY - distance * i, currentZ);
				}
			}else{
				if(gameObject.activeSelf){
					gameObject.transform.localScale = new Vector3(currentX + distance * i, currentY + distance * i, currentZ);
				}
			}
			if(!isScale){
				break;
			}
			yield return null;
		}

		// Skipped after StopScale, so a stopped object keeps whatever scale it had reached.
		if(isScale){
			isZoomIn = !isZoomIn;
			StartCoroutine(WaitEffect());
		}
	}
}
