using UnityEngine;

/// <summary>
/// Fills one shop panel for a ring. Level 0 means not yet owned; levels above 1 show as "+N", so
/// level 6 reads "+5".
/// </summary>
public class GroupInfoEquipRing : MonoBehaviour {

	public tk2dTextMesh txtName;

	public tk2dTextMesh txtDes;

	public tk2dTextMesh txtLevel;

	public tk2dTextMesh txtPrice;

	public tk2dSprite spriteIcon;

	public tk2dSprite spriteIconMoney;

	public DEquipment currentEquipment;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void VisibleTextLevel() {
		txtLevel.gameObject.SetActive(false);
	}

	public void LoadInfo(DEquipment equip) {
		currentEquipment = equip;
		DFunction.SetText(txtName, equip.GetName());
		DFunction.SetText(txtDes, equip.GetDescription());
		// Jewel price is used only when the gold price is zero, so an item with both set shows
		// gold.
		if (equip.GetCurrentLv() == 0) {
			txtPrice.gameObject.SetActive(true);
			spriteIconMoney.gameObject.SetActive(true);
			if (equip.GetMoneyPrice() == 0) {
				DFunction.SetText(txtPrice, "" + equip.GetJewelPrice());
				DFunction.SetSprite (spriteIconMoney, "icon_jewel", this.gameObject);
			}else {
				DFunction.SetText(txtPrice, "" + equip.GetMoneyPrice());
				DFunction.SetSprite (spriteIconMoney, "icon_gold", this.gameObject);
			}
		} else {
			// Owned items show the gold upgrade cost; the max-level branch below hides it again.
			txtPrice.gameObject.SetActive(true);
			spriteIconMoney.gameObject.SetActive(true);
			DFunction.SetText(txtPrice, "" + equip.GetMoneyUpgrade());
			DFunction.SetSprite (spriteIconMoney, "icon_gold", this.gameObject);
		}
		if (equip.GetCurrentLv() > 1) {
			if (equip.GetCurrentLv() < equip.GetMaxLv()) {
				txtPrice.gameObject.SetActive(true);
				spriteIconMoney.gameObject.SetActive(true);
				DFunction.SetText(txtPrice, "" + equip.GetMoneyUpgrade());
			}else {
				txtPrice.gameObject.SetActive(false);
				spriteIconMoney.gameObject.SetActive(false);
			}
			txtLevel.gameObject.SetActive(true);
			DFunction.SetText(txtLevel, "+" + (equip.GetCurrentLv() - 1));
			// The top level ("+20") gets a gold-coloured label; every other level resets to white,
			// since the panel is reused across items.
			if (equip.GetCurrentLv() == equip.GetMaxLv()) {
				txtLevel.color = new Color(250f / 255f, 194f / 255f, 0f / 255f);
			}else {
				txtLevel.color = new Color(1f, 1f, 1f);
			}
		}else {
			txtLevel.gameObject.SetActive(false);
		}
		DFunction.SetSprite(spriteIcon, equip.GetIconSpriteName(), this.gameObject);
	}




}
