/*
 * Popup offering an unlock of the second ring. Unlocking charges the jewel price and tells
 * EquipmentController, then the popup closes after a delay that is polled each frame. Closing by
 * button or by timeout restarts the timer and clears the wait flag.
 */
using UnityEngine;

public class PopupUnlockRing2 : Popup {

	public tk2dUIItem btUnlock;
	bool isWaitToClose;
	TimerClass timer;

	void Start () {
		timer = new TimerClass ();
		Init ();
		btClose.OnClick += BtCloseListener;
		btUnlock.OnClick += UnlockListener;

	}

	void Update () {
		WaitToClose ();
	}

	public void ShowPopupUnlock () {
		CheckButton ();
		ShowPopup (new Vector3 (0, 40, transform.position.z));
		// This jewel check runs after CheckButton, so it decides the button's final state.
		if (DataManager.character.GetPriceUnlockRing2 () <= DataManager.character.GetJewel()) {
			DFunction.EnableClickButton (btUnlock);
		} else {
			DFunction.DisableClickButton (btUnlock);
		}
	}

	void UnlockListener () {
		MusicManager.instance.PlayAudio (MusicManager.instance.buyAudio);
		// The button is disabled first so it stays off during the wait before closing.
		DFunction.DisableClickButton (btUnlock);
		ResourceBar.instance.MinusJewel (DataManager.character.GetPriceUnlockRing2 ());
		EquipmentController.instance.UnlockRing2 ();
		// Closing is deferred; Update polls WaitToClose until more than three seconds have passed
		// since the unlock.
		timer.StartTimer ();
		isWaitToClose = true;
	}

	void WaitToClose () {
		if (isWaitToClose) {
			if (timer.GetDeltaTime () > 3) {
				BtCloseListener ();
			}
		}
	}

	public override void BtCloseListener () {
		timer.StartTimer ();
		// Clearing the flag stops WaitToClose from closing the popup again on later frames.
		isWaitToClose = false;
		base.BtCloseListener ();
	}

	void CheckButton () {
		if (DataManager.character.GetMoney () >= DataManager.character.GetPriceUnlockRing2()) {
			DFunction.EnableClickButton (btUnlock);
		} else {
			DFunction.DisableClickButton (btUnlock);
		}
	}
}
