/*
 * Makes the attached tk2dSprite fade out and back in, over and over, once StartAlpha is called.
 * Each fade lasts about speed seconds: with speed 2, alpha moves 0.5 per second.
 */
using UnityEngine;
using System.Collections;

public class AlphaEffect : MonoBehaviour
{
	private bool isFadingIn = false;
	public float speed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void StartAlpha() {
		this.isFadingIn = false;
		StartCoroutine (WaitEffectAlpha());
	}

	private IEnumerator WaitEffectAlpha() {
		float i = 0.0f;
		float rate = 1.0f / speed;
		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			if (isFadingIn) {
				this.gameObject.GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, i);
			} else {
				this.gameObject.GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, 1-i);
			}
			yield return null;
		}
		// Flip the direction and chain a fresh coroutine, so the fades keep alternating with no
		// end.
		isFadingIn = !isFadingIn;
		StartCoroutine (WaitEffectAlpha());
	}
}
