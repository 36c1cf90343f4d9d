/*
 * Upgrade popup for a weapon or an equipment piece. The Show methods open it and the LoadInfo
 * methods refresh it; both fill in the level, current stat, stat gain and price. Loading records
 * the price and whether it is paid in jewels. The upgrade button then charges exactly that through
 * ResourceBar before asking EquipmentController to upgrade, so a load must happen before the
 * button is clicked. From level 20 the price row is hidden and the button is disabled.
 */
using UnityEngine;

public class PopupUpgrade : Popup {

	public tk2dSprite iconNumeral;
	public tk2dSprite iconItem;

	DWeapon gun;
	object selectedItem;

	public tk2dTextMesh txtCurrentLevel;
	public tk2dTextMesh txtCurrentNumeral;
	public tk2dTextMesh txtNextNumeral;
	public tk2dTextMesh txtGoldNeed;
	public GameObject txtPlushLevel;
	public tk2dUIItem buttonUpgrade;
	public tk2dSprite iconMoney;

	/// <summary>
	/// Set by the last load; chooses which currency UpgradeListener deducts.
	/// </summary>
	bool isNeedJewel;
	/// <summary>
	/// Price from the last load, in gold or jewels as isNeedJewel says.
	/// </summary>
	int moneyRequire;


	void Start () {
		Init ();
		buttonUpgrade.OnClick += UpgradeListener;
	}

	public void ShowGunUpgrade (DWeapon gun) {
		ShowPopup (new Vector3 (0, 0, transform.gameObject.transform.position.z));
		// Up to level 10 the cost shown and charged is gold; above level 10 it is the jewel price.
		if (gun.GetCurrentLv () <= 10) {
			// The fourth argument is the damage gain, not the next damage: 50 now and 55 next
			// shows 5.
			LoadInfoGun (gun.GetSpriteName (), 	gun.GetCurrentLv (), gun.GetDamage (), gun.GetDamageAtNextLv () - gun.GetDamage (), gun.GetMoneyNeedUpgrade ());
		} else {
			LoadInfoGun (gun.GetSpriteName (), 	gun.GetCurrentLv (), gun.GetDamage (), gun.GetDamageAtNextLv () - gun.GetDamage (), gun.GetJewelNeedUpgrade ());
		}
	}

	public void ShowEquipmentUpgrade (DEquipment equip) {
		ShowPopup (new Vector3 (0, 0, transform.gameObject.transform.position.z));
		LoadInfoEquip (equip.GetIconSpriteName (), equip.GetCurrentLv (), equip.GetNumeralBonus (), equip.GetNextNumeralBonus () - equip.GetNumeralBonus (),
		               equip.GetMoneyUpgrade (), equip.GetTypeBonus ());
	}

	void UpgradeListener () {
		// Charges whatever the last load stored; nothing here rechecks the balance.
		if (isNeedJewel) {
			ResourceBar.instance.MinusJewel (moneyRequire);
		} else {
			ResourceBar.instance.MinusMoney (moneyRequire);
		}

		EquipmentController.instance.Upgrade ();
	}

	/// <summary>
	/// Refreshes the open popup with the same gold-or-jewel price rule as ShowGunUpgrade, without
	/// repositioning it.
	/// </summary>
	public void LoadInfo (DWeapon gun) {
		if (gun.GetCurrentLv () <= 10) {
			LoadInfoGun (gun.GetSpriteName (), 	gun.GetCurrentLv (), gun.GetDamage (), gun.GetDamageAtNextLv () - gun.GetDamage (), gun.GetMoneyNeedUpgrade ());
		} else {
			LoadInfoGun (gun.GetSpriteName (), 	gun.GetCurrentLv (), gun.GetDamage (), gun.GetDamageAtNextLv () - gun.GetDamage (), gun.GetJewelNeedUpgrade ());
		}
	}

	public void LoadInfo (DEquipment equip) {
		LoadInfoEquip (equip.GetIconSpriteName (), equip.GetCurrentLv (), equip.GetNumeralBonus (), equip.GetNextNumeralBonus () - equip.GetNumeralBonus (), 
		               equip.GetMoneyUpgrade (), equip.GetTypeBonus ());
	}

	/// <summary>
	/// Equipment upgrades are always priced in gold and compared against the character's money.
	/// </summary>
	void LoadInfoEquip (string nameSpriteIcon, int currentLevel, float currentNumeral, float nextNumeral, int goldNeed, DataManager.TypeBonus typeBonus) {
		DFunction.SetText (txtCurrentLevel, "" + currentLevel);
		DFunction.SetText (txtCurrentNumeral, "" + currentNumeral);

		DFunction.SetSprite (iconItem, nameSpriteIcon, gameObject);
		DFunction.SetSprite (iconNumeral, DFunction.GetSpriteIconNumeral (typeBonus), gameObject);

		int moneyHave = 0;
		moneyHave = DataManager.character.GetMoney ();

		// Below level 20 the price row is shown. At 20 or above, DisableUpgrade hides it, and
		// isNeedJewel and moneyRequire keep their previous values.
		if (currentLevel < 20) {
			// EnableUpgrade turns the button on, and the affordability check below may turn it off
			// again.
			EnableUpgrade ();
			DFunction.SetText (txtGoldNeed, "" + goldNeed);
			DFunction.SetText (txtNextNumeral, "" + nextNumeral);

			isNeedJewel = false;
			DFunction.SetSprite (iconMoney, "icon_gold", gameObject);

			if (moneyHave >= goldNeed) {
				DFunction.EnableClickButton (buttonUpgrade);
			} else {
				DFunction.DisableClickButton (buttonUpgrade);
			}

			moneyRequire = goldNeed;

		} else {
			DisableUpgrade ();
		}
	}

	void LoadInfoGun (string nameSpriteIcon, int currentLevel, int currentNumeral, int nextNumeral, int goldNeed) {
		DFunction.SetText (txtCurrentLevel, "" + currentLevel);
		DFunction.SetText (txtCurrentNumeral, "" + currentNumeral);

		DFunction.SetSprite (iconItem, nameSpriteIcon, gameObject);
		DFunction.SetSprite (iconNumeral, "icon_atk", gameObject);

		// Example: a gun at level 12 shows a jewel price, compares it with the jewel balance and
		// sets isNeedJewel; at level 20 the row is hidden.
		if (currentLevel < 20) {
			EnableUpgrade ();
			int moneyHave = 0;
			DFunction.SetText (txtNextNumeral, "" + nextNumeral);
			DFunction.SetText (txtGoldNeed, "" + goldNeed);

			// Levels 11 to 19 are paid in jewels, lower levels in gold; goldNeed already holds the
			// matching price.
			if (currentLevel > 10) {
				isNeedJewel = true;
				moneyHave = DataManager.character.GetJewel ();

				DFunction.SetSprite (iconMoney, "icon_jewel", gameObject);
			} else {
				isNeedJewel = false;
				moneyHave = DataManager.character.GetMoney ();

				DFunction.SetSprite (iconMoney, "icon_gold", gameObject);
			}

			if (moneyHave >= goldNeed) {
				DFunction.EnableClickButton (buttonUpgrade);
			} else {
				DFunction.DisableClickButton (buttonUpgrade);
			}

			moneyRequire = goldNeed;

		} else {
			DisableUpgrade ();
		}
	}

	/// <summary>
	/// Hides the price icon, price, stat gain and level-up label together; EnableUpgrade shows the
	/// same set.
	/// </summary>
	void DisableUpgrade () {
		DFunction.DisableClickButton (buttonUpgrade);
		iconMoney.gameObject.SetActive (false);
		txtGoldNeed.gameObject.SetActive (false);
		txtNextNumeral.gameObject.SetActive (false);
		txtPlushLevel.SetActive (false);
	}

	void EnableUpgrade () {
		DFunction.EnableClickButton (buttonUpgrade);
		iconMoney.gameObject.SetActive (true);
		txtGoldNeed.gameObject.SetActive (true);
		txtNextNumeral.gameObject.SetActive (true);
		txtPlushLevel.SetActive (true);
	}
}
