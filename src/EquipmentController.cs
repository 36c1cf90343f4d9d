using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The equipment screen: the hero's slots (three guns, armour, helmet, two rings, two power-ups),
/// the list of one type's items, the info panel of the tapped item and the hero preview.
/// selectedSlot is the hero slot whose type the list shows and into which Equip puts an item;
/// selectedItem is the slot or list item whose panel is shown.
/// </summary>
public class EquipmentController : DoorManager {

	public enum State {
		NORMAL,
		TUTORIAL
	}

	public enum TypeEquip {
		ARMOR,
		GUN,
		HELMET,
		POWERUP,
		RING
	}

	public enum TypeItem {
		ITEM_EQUIP,
		ITEM_SCROLL,
		ITEM_LOCK
	}

	public static EquipmentController instance;
	// Only the default slot's own click gets through while TUTORIAL (SlotItem.ClickListener).
	public State state;

	// indexItem of each hero slot counts from 1 in its group.
	public SlotItem[] slotGuns;
	public SlotItem slotArmor;
	public SlotItem slotHelmet;
	public SlotItem[] slotRings;
	public SlotItem[] slotPowerUps;
	public ItemScroll[] itemScrolls;

	public GroupInfoGun groupInfoGun;
	public GroupInfoEquipment groupInfoEquipment;
	public GroupInfoEquipRing groupInfoRing;
	public GroupInfoPowerUp groupInfoPowerUp;
	public PopupUpgrade popupUpgrade;
	public PopupUnlockRing2 popupUnlockRing2;

	public SkeletonAnimation hero;
	// borderSelectItem marks the tapped item; borderSelectScrollItem marks in the list the item
	// worn in the selected hero slot.
	public GameObject borderSelectItem;
	public GameObject borderSelectScrollItem;

	public tk2dUIItem btBuy, btEquip, btUnequip, btUpgrade, btBack;

	private SlotItem selectedSlot;
	private SlotItem selectedItem;
	private int idGunPreview;
	private int price;
	private bool isNeedJewel;

	void Awake () {
		instance = this;
	}

	void Start () {
		OpendDoor ();
		btBuy.OnClick += BuyListener;
		btEquip.OnClick += EquipListener;
		btUnequip.OnClick += UnequipListener;
		btUpgrade.OnClick += UpgradeListener;
		btBack.OnClick += BackListener;

		LoadSlots ();
		idGunPreview = GetIdFirstGun ();
		LoadHero ();
		// The first gun slot clicks itself, so it starts selected with the guns listed.
		slotGuns[0].Equip (DataManager.character.GetWeapon (1), TypeEquip.GUN, true);
	}

	void LoadSlots () {
		DCharacter character = DataManager.character;
		for (int i = 0; i < slotGuns.Length; i++) {
			slotGuns[i].Equip (character.GetWeapon (i + 1), TypeEquip.GUN, false);
		}
		slotArmor.Equip (character.GetArmor (), TypeEquip.ARMOR);
		slotHelmet.Equip (character.GetHelmet (), TypeEquip.HELMET);
		slotRings[0].Equip (character.GetRing1 (), TypeEquip.RING);
		if (character.GetUnlockRing2 ()) {
			slotRings[1].Equip (character.GetRing2 (), TypeEquip.RING);
		} else {
			slotRings[1].SetLockRing2 ();
		}
		slotPowerUps[0].Equip (character.GetPowerUp1 (), TypeEquip.POWERUP);
		slotPowerUps[1].Equip (character.GetPowerUp2 (), TypeEquip.POWERUP);
	}

	/// <summary>
	/// The worn armour and helmet on the preview, holding idGunPreview. Armour 1 is the bare body,
	/// as in Common.ChangeGun.
	/// </summary>
	void LoadHero () {
		int idArmor = 1;
		if (DataManager.character.GetArmor () != null) {
			idArmor = DataManager.character.GetArmor ().GetId ();
		}
		Common.ChangeAmor (hero, idGunPreview, idArmor);
		Common.ChangeHelmet (hero);
	}

	/// <summary>
	/// With no gun worn the preview holds gun 1, the one every hero starts with.
	/// </summary>
	int GetIdFirstGun () {
		foreach (DWeapon weapon in DataManager.character.GetArrWeapon ()) {
			if (weapon != null) {
				return weapon.GetId ();
			}
		}
		return 1;
	}

	List<int> GetListId (TypeEquip typeEquip) {
		List<int> listId = new List<int> ();
		if (typeEquip == TypeEquip.GUN) {
			foreach (DWeapon weapon in DataManager.weaponManager.GetListWeapon ()) {
				listId.Add (weapon.GetId ());
			}
		} else if (typeEquip == TypeEquip.POWERUP) {
			foreach (DPowerUp powerUp in DataManager.powerupManager.GetListPowerUp ()) {
				listId.Add (powerUp.GetId ());
			}
		} else {
			List<DEquipment> list = DataManager.equipmentManager.GetListRing ();
			if (typeEquip == TypeEquip.ARMOR) {
				list = DataManager.equipmentManager.GetListArmor ();
			} else if (typeEquip == TypeEquip.HELMET) {
				list = DataManager.equipmentManager.GetListHelmet ();
			}
			foreach (DEquipment equip in list) {
				listId.Add (equip.GetId ());
			}
		}
		return listId;
	}

	/// <summary>
	/// Lists that type's items, one to an ItemScroll, and hides the ItemScrolls left over. With
	/// isMarkEquipped the item worn in the selected hero slot gets borderSelectScrollItem.
	/// </summary>
	public void LoadScroll (TypeEquip typeEquip, bool isMarkEquipped) {
		List<int> listId = GetListId (typeEquip);
		if (isMarkEquipped) {
			VisibleBorderSelectScrollItem ();
		}
		for (int i = 0; i < itemScrolls.Length; i++) {
			if (i < listId.Count) {
				itemScrolls[i].Show (typeEquip, listId[i]);
				if (isMarkEquipped && listId[i] == selectedSlot.idItem) {
					borderSelectScrollItem.SetActive (true);
					SetPosition (borderSelectScrollItem, itemScrolls[i].transform.position);
				}
			} else {
				itemScrolls[i].Hide ();
			}
		}
	}

	/// <summary>
	/// Hides the worn item's mark once another list item is tapped.
	/// </summary>
	public void VisibleBorderSelectScrollItem () {
		borderSelectScrollItem.SetActive (false);
	}

	public void SetBorderSelectItem (Vector3 position) {
		borderSelectItem.SetActive (true);
		SetPosition (borderSelectItem, position);
	}

	/// <summary>
	/// A hero slot is tapped: it becomes the slot that Equip fills, and the list shows its type.
	/// </summary>
	public void SetBorderSelectScrollItem (SlotItem slot) {
		selectedSlot = slot;
		SetBorderSelectItem (slot.transform.position);
		LoadScroll (slot.typeEquip, true);
	}

	void SetPosition (GameObject border, Vector3 position) {
		border.transform.position = new Vector3 (position.x, position.y, border.transform.position.z);
	}

	/// <summary>
	/// Shows the item's panel and the buttons that apply to it. With isLoadItemCharacter the
	/// preview tries the item on (gun, armour or helmet).
	/// </summary>
	public void LoadMoreInfoItem (SlotItem slot, bool isItemScroll, bool isLoadItemCharacter) {
		selectedItem = slot;
		groupInfoGun.gameObject.SetActive (false);
		groupInfoEquipment.gameObject.SetActive (false);
		groupInfoRing.gameObject.SetActive (false);
		groupInfoPowerUp.gameObject.SetActive (false);
		btBuy.gameObject.SetActive (false);
		btEquip.gameObject.SetActive (false);
		btUnequip.gameObject.SetActive (false);
		btUpgrade.gameObject.SetActive (false);
		if (slot.idItem == -1) {
			return;
		}

		int id = slot.idItem;
		int level = 0;
		int maxLevel = 0;
		int money = 0;
		int jewel = 0;
		switch (slot.typeEquip) {
		case TypeEquip.GUN:
			DWeapon weapon = DataManager.weaponManager.GetWeaponById (id);
			groupInfoGun.gameObject.SetActive (true);
			groupInfoGun.LoadInfo (weapon);
			level = weapon.GetCurrentLv ();
			maxLevel = weapon.GetMaxLv ();
			money = weapon.GetMoneyPrice ();
			jewel = weapon.GetJewelPrice ();
			if (isLoadItemCharacter) {
				idGunPreview = id;
				Common.ChangeGun (hero, id, true, 0);
			}
			break;
		case TypeEquip.POWERUP:
			DPowerUp powerUp = DataManager.powerupManager.GetPowerUpById (id);
			groupInfoPowerUp.gameObject.SetActive (true);
			groupInfoPowerUp.LoadInfo (powerUp);
			money = powerUp.GetMoneyPrice ();
			break;
		default:
			DEquipment equip = GetEquipment (slot.typeEquip, id);
			if (slot.typeEquip == TypeEquip.RING) {
				groupInfoRing.gameObject.SetActive (true);
				groupInfoRing.LoadInfo (equip);
			} else {
				groupInfoEquipment.gameObject.SetActive (true);
				groupInfoEquipment.LoadInfo (equip);
			}
			level = equip.GetCurrentLv ();
			maxLevel = equip.GetMaxLv ();
			money = equip.GetMoneyPrice ();
			jewel = equip.GetJewelPrice ();
			if (isLoadItemCharacter && slot.typeEquip == TypeEquip.ARMOR) {
				Common.ChangeAmor (hero, idGunPreview, id);
			} else if (isLoadItemCharacter && slot.typeEquip == TypeEquip.HELMET) {
				Common.ChangeHelmet (hero, id);
			}
			break;
		}

		// Power-ups are bought again and again, one to the stock; the rest once, from level 0. The
		// panel shows the price: as there, jewels only when there is no gold price.
		bool isPowerUp = slot.typeEquip == TypeEquip.POWERUP;
		if (isItemScroll && (isPowerUp || level == 0)) {
			isNeedJewel = money == 0;
			price = isNeedJewel ? jewel : money;
			int have = isNeedJewel ? DataManager.character.GetJewel () : DataManager.character.GetMoney ();
			btBuy.gameObject.SetActive (true);
			if (have >= price) {
				DFunction.EnableClickButton (btBuy);
			} else {
				DFunction.DisableClickButton (btBuy);
			}
		}
		if (isItemScroll && (isPowerUp || level > 0) && selectedSlot.typeEquip == slot.typeEquip) {
			btEquip.gameObject.SetActive (true);
		}
		btUnequip.gameObject.SetActive (!isItemScroll);
		btUpgrade.gameObject.SetActive (!isPowerUp && level > 0 && level < maxLevel);
	}

	DEquipment GetEquipment (TypeEquip typeEquip, int id) {
		if (typeEquip == TypeEquip.ARMOR) {
			return DataManager.equipmentManager.GetArmorById (id);
		} else if (typeEquip == TypeEquip.HELMET) {
			return DataManager.equipmentManager.GetHelmetById (id);
		}
		return DataManager.equipmentManager.GetRingById (id);
	}

	public void ShowUnlockPopup () {
		popupUnlockRing2.ShowPopupUnlock ();
	}

	/// <summary>
	/// PopupUnlockRing2 has taken the jewels; the empty ring 2 slot opens and is selected.
	/// </summary>
	public void UnlockRing2 () {
		DataManager.character.UnlockRing2 ();
		slotRings[1].UnlockRing2 ();
		slotRings[1].Equip (DataManager.character.GetRing2 (), TypeEquip.RING);
		SetBorderSelectScrollItem (slotRings[1]);
		LoadMoreInfoItem (slotRings[1], false, false);
	}

	/// <summary>
	/// PopupUpgrade has charged the price: the selected item goes up a level, the hero slots and
	/// the list show it, and the popup shows the next level.
	/// </summary>
	public void Upgrade () {
		selectedItem.Upgrade ();
		LoadSlots ();
		LoadScroll (selectedSlot.typeEquip, false);
		if (selectedItem.typeEquip == TypeEquip.GUN) {
			popupUpgrade.LoadInfo (DataManager.weaponManager.GetWeaponById (selectedItem.idItem));
		} else {
			popupUpgrade.LoadInfo (GetEquipment (selectedItem.typeEquip, selectedItem.idItem));
		}
	}

	void BuyListener () {
		MusicManager.instance.PlayAudio (MusicManager.instance.buyAudio);
		if (isNeedJewel) {
			ResourceBar.instance.MinusJewel (price);
		} else {
			ResourceBar.instance.MinusMoney (price);
		}
		selectedItem.Buy ();
		// A worn power-up shows its stock on the hero slot too.
		LoadSlots ();
	}

	void EquipListener () {
		MusicManager.instance.PlayAudio (MusicManager.instance.touchAudio);
		DCharacter character = DataManager.character;
		int id = selectedItem.idItem;
		int index = selectedSlot.indexItem;
		switch (selectedSlot.typeEquip) {
		case TypeEquip.GUN:
			character.SetWeapon (index - 1, DataManager.weaponManager.GetWeaponById (id));
			idGunPreview = id;
			break;
		case TypeEquip.ARMOR:
			character.SetArmor (DataManager.equipmentManager.GetArmorById (id));
			break;
		case TypeEquip.HELMET:
			character.SetHelmet (DataManager.equipmentManager.GetHelmetById (id));
			break;
		case TypeEquip.RING:
			if (index == 1) {
				character.SetRing1 (DataManager.equipmentManager.GetRingById (id));
			} else {
				character.SetRing2 (DataManager.equipmentManager.GetRingById (id));
			}
			break;
		case TypeEquip.POWERUP:
			if (index == 1) {
				character.SetPowerUp1 (DataManager.powerupManager.GetPowerUpById (id));
			} else {
				character.SetPowerUp2 (DataManager.powerupManager.GetPowerUpById (id));
			}
			break;
		}
		LoadSlots ();
		LoadHero ();
		LoadScroll (selectedSlot.typeEquip, true);
		LoadMoreInfoItem (selectedItem, true, false);
	}

	void UnequipListener () {
		MusicManager.instance.PlayAudio (MusicManager.instance.touchAudio);
		selectedItem.UnEquip ();
		if (selectedItem.typeEquip == TypeEquip.GUN) {
			idGunPreview = GetIdFirstGun ();
		}
		LoadHero ();
		LoadScroll (selectedItem.typeEquip, true);
		LoadMoreInfoItem (selectedItem, false, false);
	}

	void UpgradeListener () {
		MusicManager.instance.PlayAudio (MusicManager.instance.touchAudio);
		if (selectedItem.typeEquip == TypeEquip.GUN) {
			popupUpgrade.ShowGunUpgrade (DataManager.weaponManager.GetWeaponById (selectedItem.idItem));
		} else {
			popupUpgrade.ShowEquipmentUpgrade (GetEquipment (selectedItem.typeEquip, selectedItem.idItem));
		}
	}

	void BackListener () {
		MusicManager.instance.PlayAudio (MusicManager.instance.touchAudio);
		CloseDoor ("MainScene");
	}
}
