// Stands in for spine-unity's SkeletonRenderer and SkeletonAnimation: a skeleton and its animation state, run every frame (nothing is drawn).
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour {

	public SkeletonDataAsset skeletonDataAsset;
	public Spine.Skeleton skeleton;

	public virtual void Awake() {
		Reset();
	}

	// Builds the skeleton afresh, e.g. after another skeletonDataAsset is set.
	public virtual void Reset() {
		skeleton = new Spine.Skeleton();
	}
}

public class SkeletonAnimation : SkeletonRenderer {

	public Spine.AnimationState state;
	// The animation track 0 starts with, as a scene sets it (none when empty).
	public string animationName;
	public bool loop;

	public override void Reset() {
		base.Reset();
		state = new Spine.AnimationState(skeletonDataAsset);
		if (!string.IsNullOrEmpty(animationName)) {
			state.SetAnimation(0, animationName, loop);
		}
	}

	public virtual void Update() {
		state.Update(Time.deltaTime);
	}
}
