/*
 * Shows one equipment-screen slot: an icon plus either a "+level" label for gear or a stock count
 * for power-ups. It forwards clicks, Buy, Upgrade and UnEquip to EquipmentController and the data
 * managers. The Equip overloads fill the slot from a gear, weapon or power-up record, or by id
 * through the matching manager. A null record turns the slot into its type's empty placeholder
 * with idItem -1. FindObj caches child references lazily, so a slot can be filled whether or not
 * Awake has run.
 */
using UnityEngine;

public class SlotItem : MonoBehaviour {
	private tk2dTextMesh txtLevelEquip;
	private tk2dTextMesh txtNumberPowerUp;
	private tk2dSprite spriteIcon;
	private GameObject borderTxtNumerPowerUp;
	private tk2dUIItem button;

	public EquipmentController.TypeEquip typeEquip;
	public EquipmentController.TypeItem typeItem;

	/// <summary>
	/// idItem is the shown record's id, or -1 when the slot is empty. indexItem picks one of the
	/// two ring or power-up slots, or holds the weapon position plus one.
	/// </summary>
	public int idItem;
	public int indexItem;

	/// <summary>
	/// isDefault marks a programmatic click from Equip that skips the touch sound and is allowed
	/// during the tutorial. It is cleared after that one click.
	/// </summary>
	private bool isDefault;
	
	void Awake () {
		FindObj ();
	}
	
	void Start () {
		button = gameObject.GetComponent<tk2dUIItem> ();
		button.OnClick += ClickListener;
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Power-up mode shows the count only when it is positive and always hides the level label.
	/// Gear mode hides the count and shows level minus one, so level 1 shows nothing and level 5
	/// shows +4.
	/// </summary>
	private void ShowCurrentLvOrNumberPowerUp (bool isNumberPowerUp, int number, int level) {
		if (isNumberPowerUp == true) {
			if (number == 0) {
				DisablePowerUp ();
			} else if (number > 0) {
				EnablePowerUp ();
				DFunction.SetText ( txtNumberPowerUp, "" + number);
			} else {
				DisablePowerUp ();
			}
			DisableEquipment ();
		} else {
			DisablePowerUp ();
			if (level == 0) {
				DisableEquipment ();
			} else if (level == 1) {
				DisableEquipment ();
			} else {
				EnableEquipment ();
				DFunction.SetText (txtLevelEquip, "+" + (level - 1));

				// Level 21, shown as +20, is tinted gold, and Upgrade applies the same colour on
				// reaching +20.
				if (level == 21) {
					txtLevelEquip.color = new Color (250f / 255f, 194f / 255f, 0f);
				} else {
					txtLevelEquip.color = new Color (1f, 1f, 1f);
				}
			}
		}
	}
	
	public void Equip (DEquipment equipment, EquipmentController.TypeEquip typeEquip) {
		this.typeEquip = typeEquip;
		FindObj ();

		if (equipment == null) {
			SetNull ();
		} else {
			DisablePowerUp ();
			DFunction.SetSprite ( spriteIcon, equipment.GetIconSpriteName (), gameObject);
			ShowCurrentLvOrNumberPowerUp (false, 0, equipment.GetCurrentLv ());
			
			this.idItem = equipment.GetId ();
		}
	}
	
	public void Equip (DWeapon weapon, EquipmentController.TypeEquip typeEquip, bool isDefault) {
		this.typeEquip = typeEquip;
		FindObj ();
		if (weapon == null) {
			SetNull ();
		} else {
			DisablePowerUp ();
			DFunction.SetSprite ( spriteIcon, weapon.GetSpriteName (), gameObject);
			ShowCurrentLvOrNumberPowerUp (false, 0, weapon.GetCurrentLv ());
			
			this.idItem = weapon.GetId ();
		}
		
		// A default weapon selects itself by calling ClickListener as if it had been clicked.
		if (isDefault == true) {
			this.isDefault = isDefault;
			ClickListener ();
		}
	}
	
	public void Equip (DPowerUp powerUp, EquipmentController.TypeEquip typeEquip) {
		this.typeEquip = typeEquip;
		FindObj ();

		if (powerUp == null) {
			SetNull ();
		} else {
			this.ShowCurrentLvOrNumberPowerUp (true, powerUp.GetInStock(), 0);
			this.idItem = powerUp.GetId();
			DFunction.SetSprite ( spriteIcon, powerUp.GetIconSpriteName(), gameObject);
		}
	}
	
	public void Equip (int id, EquipmentController.TypeEquip typeEquip) {
		// Id-based fills are scroll items, so clicking one opens the scroll list for its type. Any
		// type other than armour, helmet, ring or power-up is treated as a weapon id.
		typeItem = EquipmentController.TypeItem.ITEM_SCROLL;
		if (typeEquip == EquipmentController.TypeEquip.ARMOR) {
			DEquipment armour = DataManager.equipmentManager.GetArmorById(id);
			Equip (armour, typeEquip);
		} else if (typeEquip == EquipmentController.TypeEquip.HELMET) {
			DEquipment helmet = DataManager.equipmentManager.GetHelmetById(id);
			Equip (helmet, typeEquip);
		} else if (typeEquip == EquipmentController.TypeEquip.RING) {
			DEquipment ring = DataManager.equipmentManager.GetRingById(id);
			Equip (ring, typeEquip);
		} else if (typeEquip == EquipmentController.TypeEquip.POWERUP) {
			DPowerUp powerUp = DataManager.powerupManager.GetPowerUpById(id);
			Equip (powerUp, typeEquip);
		} else {
			DWeapon weapon = DataManager.weaponManager.GetWeaponById(id);
			this.Equip (weapon, typeEquip, false);
		}
	}

	private void SetNull () {
		this.idItem = -1;
		this.DisablePowerUp ();
		this.DisableEquipment ();

		// The placeholder icon depends on typeEquip, so typeEquip must be set before SetNull runs,
		// as each Equip overload does.
		DFunction.SetSprite (spriteIcon, this.GetSpriteNull (), gameObject);
	}

	private string GetSpriteNull () {
		string nameSpriteNull = string.Empty;

		switch (typeEquip) {

		case EquipmentController.TypeEquip.ARMOR:
			nameSpriteNull = "icon_amor_disable";
			break;
		case EquipmentController.TypeEquip.GUN:
			nameSpriteNull = "icon_gun_disable";
			break;
		case EquipmentController.TypeEquip.HELMET:
			nameSpriteNull = "icon_hat_diasble";
			break;
		case EquipmentController.TypeEquip.POWERUP:
			nameSpriteNull = "icon_powerup_disable";
			break;
		case EquipmentController.TypeEquip.RING:
			nameSpriteNull = "icon_ring_disable";
			break;
		}

		return nameSpriteNull;
	}

	/// <summary>
	/// Marks the slot as locked, so a click shows the unlock popup instead of selecting it.
	/// </summary>
	public void SetLockRing2 () {
		typeItem = EquipmentController.TypeItem.ITEM_LOCK;
		FindObj ();

		DFunction.SetSprite (spriteIcon, "icon_ring_locked", gameObject);
		DisableEquipment ();
		DisablePowerUp ();
	}

	/// <summary>
	/// Reverts to an empty ring slot of the equip kind. It does not call FindObj, so spriteIcon
	/// must already be cached.
	/// </summary>
	public void UnlockRing2 () {
		typeItem = EquipmentController.TypeItem.ITEM_EQUIP;
		typeEquip = EquipmentController.TypeEquip.RING;
		DFunction.SetSprite (spriteIcon, "icon_ring_disable", gameObject);
	}

	private void EnableEquipment () {
		txtLevelEquip.gameObject.SetActive (true);
	}

	private void DisableEquipment () {
		txtLevelEquip.gameObject.SetActive (false);
	}
	
	private void EnablePowerUp () {
		borderTxtNumerPowerUp.gameObject.SetActive (true);
		txtNumberPowerUp.gameObject.SetActive (true);
	}
	
	private void DisablePowerUp () {
		borderTxtNumerPowerUp.gameObject.SetActive (false);
		txtNumberPowerUp.gameObject.SetActive (false);
	}

	/// <summary>
	/// Each reference is looked up once and cached. FindChild returns null for a missing child, so
	/// a slot without TxtLevelItem, TxtNumerPowerUp or Border throws here.
	/// </summary>
	private void FindObj () {
		if (txtLevelEquip == null) {
			txtLevelEquip = transform.FindChild ("TxtLevelItem").gameObject.GetComponent <tk2dTextMesh> ();
		}
		
		if (txtNumberPowerUp == null) {
			txtNumberPowerUp = transform.FindChild ("TxtNumerPowerUp").gameObject.GetComponent <tk2dTextMesh> ();
		}
		
		if (spriteIcon == null) {
			spriteIcon = gameObject.GetComponent<tk2dSprite> ();
		}
		
		if (borderTxtNumerPowerUp == null) {
			borderTxtNumerPowerUp = gameObject.transform.FindChild ("Border").gameObject;
		}
	}

	private void ClickListener () {
		// During the tutorial only the default click goes through, and user clicks are ignored.
		if (EquipmentController.instance.state != EquipmentController.State.TUTORIAL || this.isDefault) {
			if (isDefault == false) {
				MusicManager.instance.PlayAudio (MusicManager.instance.touchAudio);
			}

			if (isDefault == true) {
				isDefault = false;
			}

			// Scroll items reload the scroll for their type and select themselves, locked slots
			// show the unlock popup, and equip slots select this item in the scroll list.
			if (this.typeItem == EquipmentController.TypeItem.ITEM_SCROLL) {
				EquipmentController.instance.LoadScroll (typeEquip, false);	
				EquipmentController.instance.VisibleBorderSelectScrollItem ();
				EquipmentController.instance.SetBorderSelectItem (transform.position);
				EquipmentController.instance.LoadMoreInfoItem (this, true, true);
			} else 	if (this.typeItem == EquipmentController.TypeItem.ITEM_LOCK) {
				EquipmentController.instance.SetBorderSelectItem (transform.position);
				EquipmentController.instance.ShowUnlockPopup ();
			} else {
				EquipmentController.instance.SetBorderSelectScrollItem (this);
				EquipmentController.instance.LoadMoreInfoItem (this, false, true);
			}
		}
	}

	//--Item functions--

	public void Buy () {
		switch (typeEquip) {
		case EquipmentController.TypeEquip.ARMOR:
			DataManager.equipmentManager.GetArmorById(idItem).Buy();
			break;
		case EquipmentController.TypeEquip.GUN:
			DataManager.weaponManager.GetWeaponById(idItem).Buy();
			break;
		case EquipmentController.TypeEquip.HELMET:
			DataManager.equipmentManager.GetHelmetById(idItem).Buy();
			break;
		case EquipmentController.TypeEquip.POWERUP:
			DataManager.powerupManager.GetPowerUpById(idItem).Buy();
			// Only power-ups refresh a label here, reading the stock back from the manager after
			// Buy.
			this.EnablePowerUp ();
			DFunction.SetText ( txtNumberPowerUp, "" + DataManager.powerupManager.GetPowerUpById(idItem).GetInStock ());
			break;
		case EquipmentController.TypeEquip.RING:
			DataManager.equipmentManager.GetRingById(idItem).Buy();
			break;
		}
		this.LoadMoreInfo (false);
	}

	public void UnEquip () {
		// SetNull clears the icon and id but keeps typeEquip and indexItem, so the switch still
		// knows which character slot to empty.
		this.SetNull ();
		switch (typeEquip) {
		case EquipmentController.TypeEquip.ARMOR:
			DataManager.character.UnequipArmor ();
			break;
		case EquipmentController.TypeEquip.GUN:
			// Weapon slots are numbered from 1 and the character's list from 0, so slot 2 empties
			// index 1.
			DataManager.character.UnequipWeapon (indexItem - 1);
			break;
		case EquipmentController.TypeEquip.HELMET:
			DataManager.character.UnequipHelmet();
			break;
		case EquipmentController.TypeEquip.POWERUP:
			// indexItem 1 selects the first power-up slot, and any other value selects the second.
			if ( indexItem == 1 ) {
				DataManager.character.UnequipPowerUp1 ();
			} else {
				DataManager.character.UnequipPowerUp2 ();
			}
			break;
		case EquipmentController.TypeEquip.RING:
			if (indexItem == 1) {
				DataManager.character.UnequipRing1 ();
			} else {
				DataManager.character.UnequipRing2 ();
			}
			break;
		}
	}
	
	public void Upgrade () {
		int level = 0;
		txtLevelEquip.gameObject.SetActive (true);
		// Power-ups match no case here, so level stays 0 and the label just gets white text.
		switch (typeEquip) {
		case EquipmentController.TypeEquip.ARMOR:
			DataManager.equipmentManager.GetArmorById(idItem).Upgrade();
			// The shown bonus is the level minus one, so reaching level 6 displays +5.
			level = DataManager.equipmentManager.GetArmorById(idItem).GetCurrentLv() - 1;
			DFunction.SetText (txtLevelEquip, "+" + level);
			break;
		case EquipmentController.TypeEquip.GUN:
			DataManager.weaponManager.GetWeaponById(idItem).Upgrade();
			level = DataManager.weaponManager.GetWeaponById(idItem).GetCurrentLv() - 1;
			DFunction.SetText (txtLevelEquip, "+" + level);
			break;
		case EquipmentController.TypeEquip.HELMET:
			DataManager.equipmentManager.GetHelmetById(idItem).Upgrade();
			level = DataManager.equipmentManager.GetHelmetById(idItem).GetCurrentLv() - 1;
			DFunction.SetText (txtLevelEquip, "+" + level);
			break;
		case EquipmentController.TypeEquip.RING:
			DataManager.equipmentManager.GetRingById(idItem).Upgrade();
			level = DataManager.equipmentManager.GetRingById(idItem).GetCurrentLv() - 1;
			DFunction.SetText (txtLevelEquip, "+" + level);
			break;
		}

		if (level == 20) {
			txtLevelEquip.color = new Color (250f/255f, 194f/255f, 0f);
		} else {
			txtLevelEquip.color = new Color (1f, 1f, 1f);
		}
		this.LoadMoreInfo (false);
	}

	private void LoadMoreInfo (bool isLoadItemCharacter) {
		// Scroll items refresh their info as scroll entries, and Buy and Upgrade both pass false
		// for isLoadItemCharacter.
		if (typeItem == EquipmentController.TypeItem.ITEM_SCROLL) {
			EquipmentController.instance.LoadMoreInfoItem (this, true, isLoadItemCharacter);
		} else {
			EquipmentController.instance.LoadMoreInfoItem (this, false, isLoadItemCharacter);
		}
	}
}
