// Stands in for 2D Toolkit's tk2dSpriteAnimator: records which clip it was told to play (nothing is drawn).
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {

	// The clip Play() starts, as a scene sets it.
	public string defaultClip;
	// Host-readable: the clip last started, and how many times Play was called.
	public string currentClip;
	public int playCount;

	public void Play() {
		Play(defaultClip);
	}

	public void Play(string name) {
		currentClip = name;
		playCount++;
	}
}
