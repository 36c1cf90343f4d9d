// Stands in for 2D Toolkit's UI: tk2dUIItem (a button the host touches with SimulateDown/SimulateRelease/SimulateClick) and tk2dUIScrollableArea.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {

	public event Action OnDown;
	public event Action OnClick;
	public event Action OnRelease;

	// Host-only: a finger put on the button.
	public void SimulateDown() {
		if (IsTouchable() && OnDown != null) {
			OnDown();
		}
	}

	// Host-only: the finger lifted over the button: OnClick, then OnRelease.
	public void SimulateRelease() {
		if (IsTouchable()) {
			if (OnClick != null) OnClick();
			if (OnRelease != null) OnRelease();
		}
	}

	// Host-only: a tap, i.e. down then release.
	public void SimulateClick() {
		SimulateDown();
		SimulateRelease();
	}

	// A button answers only while its object is active in the hierarchy and the item is enabled; a touch also
	// needs the object's collider, where it has one, to be on.
	bool IsTouchable() {
		Collider box = GetComponent<Collider>();
		return gameObject.activeInHierarchy && enabled && (box == null || box.enabled);
	}
}

public class tk2dUIScrollableArea : MonoBehaviour {

	// Length of the scrolled content, in world units.
	public float ContentLength;
}
