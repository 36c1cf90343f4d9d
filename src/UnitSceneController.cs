using UnityEngine;

/// <summary>
/// The units screen: a tapped UnitItem shows its unit's stats and preview; Buy unlocks a locked
/// unit and Upgrade raises an owned one, each for gold.
/// </summary>
public class UnitSceneController : DoorManager {

	public static UnitSceneController instance;

	public UnitInformation unitInformation;
	public tk2dUIItem btBuy, btUpgrade, btBack;
	public tk2dTextMesh txtPrice;

	private UnitItem currentItem;

	void Awake () {
		instance = this;
	}

	void Start () {
		OpendDoor ();
		btBuy.OnClick += BuyListener;
		btUpgrade.OnClick += UpgradeListener;
		btBack.OnClick += BackListener;
	}

	public void UnitOnClickListener (UnitItem item) {
		currentItem = item;
		unitInformation.SetInformation (item.unit, item.animateUnit, false);
		LoadButton ();
	}

	/// <summary>
	/// Buy for a locked unit, Upgrade for an owned one; a button answers only when the gold covers
	/// the price, and Upgrade not at the max level, where no price is shown.
	/// </summary>
	void LoadButton () {
		DUnit unit = currentItem.unit;
		bool isLocked = unit.GetCurrentLv () == 0;
		bool isMax = unit.GetCurrentLv () >= unit.GetMaxLevel ();
		int price = isLocked ? unit.GetMoneyUnlock () : unit.GetMoneyUpgrade ();
		btBuy.gameObject.SetActive (isLocked);
		btUpgrade.gameObject.SetActive (!isLocked);
		txtPrice.gameObject.SetActive (!isMax);
		DFunction.SetText (txtPrice, "" + price);
		tk2dUIItem button = isLocked ? btBuy : btUpgrade;
		if (!isMax && DataManager.character.GetMoney () >= price) {
			DFunction.EnableClickButton (button);
		} else {
			DFunction.DisableClickButton (button);
		}
	}

	void BuyListener () {
		MusicManager.instance.PlayAudio (MusicManager.instance.buyAudio);
		ResourceBar.instance.MinusMoney (currentItem.unit.GetMoneyUnlock ());
		currentItem.unit.Buy ();
		Refresh ();
	}

	/// <summary>
	/// Refused while the last level-up effect still plays.
	/// </summary>
	void UpgradeListener () {
		if (!unitInformation.canUpgrade) {
			return;
		}
		MusicManager.instance.PlayAudio (MusicManager.instance.buyAudio);
		ResourceBar.instance.MinusMoney (currentItem.unit.GetMoneyUpgrade ());
		currentItem.unit.Upgrade ();
		unitInformation.StartUpgradeAnimation ();
		Refresh ();
	}

	void Refresh () {
		unitInformation.SetInformation (currentItem.unit, currentItem.animateUnit, true);
		currentItem.LoadLevelUnit ();
		LoadButton ();
	}

	void BackListener () {
		MusicManager.instance.PlayAudio (MusicManager.instance.touchAudio);
		CloseDoor ("MainScene");
	}
}
