// Stands in for spine-unity's SkeletonDataAsset: here it only knows how long each animation lasts.
using System.Collections.Generic;
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject {

	// What an animation lasts when this asset (or no asset) names no time for it.
	public const float DefaultDuration = 1f;

	public float defaultDuration = DefaultDuration;
	Dictionary<string, float> durations = new Dictionary<string, float>();

	// Host-only: the length in seconds of one play of that animation.
	public void SetDuration(string animationName, float seconds) {
		durations[animationName] = seconds;
	}

	public float GetDuration(string animationName) {
		float seconds;
		return durations.TryGetValue(animationName, out seconds) ? seconds : defaultDuration;
	}
}
