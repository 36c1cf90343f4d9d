/*
 * Fills an equipment info panel from a DEquipment. LoadInfo scales the bonus bar by item type,
 * writes the name, description and bonus-type icon, and then uses the item's level to choose the
 * price line and the bonus display. It ends with the level badge and the item icon, and keeps the
 * item in currentEquipment. The visibility of the price, currency icon and badge is set on every
 * call, so one panel can be reused from item to item.
 */
using UnityEngine;

public class GroupInfoEquipment : MonoBehaviour {

	public tk2dTextMesh txtName;
	
	public tk2dTextMesh txtDes;
	
	public tk2dTextMesh txtLevel;
	
	public tk2dTextMesh txtPrice;
	
	public NumeralItem numeralItem;

	public tk2dSprite spriteNumeralBonus;
	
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
		txtLevel.gameObject.SetActive (false);
	}
	
	public void LoadInfo(DEquipment equip) {
		// Armor sets the bar maximum to the largest defense bonus, and every other type uses the
		// largest HP bonus, so the bar is scaled against the top value of its kind.
		if (equip.GetTypeEquip() == DataManager.TypeEquip.ARMOR) {
			numeralItem.maxNumeral = DataManager.equipmentManager.GetMaxDefBonus();
		}else {
			numeralItem.maxNumeral = DataManager.equipmentManager.GetMaxHpBonus();
		}
		// The price and currency icon start visible on every call, and only the max-level branch
		// below hides them again.
		txtPrice.gameObject.SetActive(true);
		spriteIconMoney.gameObject.SetActive (true);
		currentEquipment = equip;
		DFunction.SetText(txtName, equip.GetName());
		DFunction.SetText(txtDes, equip.GetDescription());

		DFunction.SetSprite(spriteNumeralBonus, DFunction.GetSpriteIconNumeral(equip.GetTypeBonus()), this.gameObject);
		// Level 0 shows the purchase price. A money price of 0 means the item is priced in jewels,
		// otherwise in gold, and the bar shows only the current bonus.
		if (equip.GetCurrentLv() == 0) {
			if (equip.GetMoneyPrice() == 0) {
				DFunction.SetText(txtPrice, "" + equip.GetJewelPrice());
				DFunction.SetSprite (spriteIconMoney, "icon_jewel", this.gameObject);
			}else {
				DFunction.SetText(txtPrice, "" + equip.GetMoneyPrice());
				DFunction.SetSprite (spriteIconMoney, "icon_gold", this.gameObject);
			}
			numeralItem.SetNumeral(equip.GetNumeralBonus());
		} else if (equip.GetCurrentLv() < equip.GetMaxLv()) {
			DFunction.SetText(txtPrice, "" + equip.GetMoneyUpgrade());
			DFunction.SetSprite (spriteIconMoney, "icon_gold", this.gameObject);
			// Below max level the bar gets the current bonus and the gain from the next level; for
			// example, a bonus of 10 with a next bonus of 14 passes 10 and 4.
			numeralItem.SetNumeral(equip.GetNumeralBonus(), equip.GetNextNumeralBonus() - equip.GetNumeralBonus());
		}else {
			// At max level there is no further cost, so the price and currency icon are hidden.
			txtPrice.gameObject.SetActive(false);
			spriteIconMoney.gameObject.SetActive(false);
			numeralItem.SetNumeral(equip.GetNumeralBonus());
		}
		// The badge shows level minus one, so level 1 shows nothing and level 3 shows "+2". At max
		// level the badge takes the amber tint, and it is set back to white otherwise, because the
		// colour stays on the reused label between calls.
		if (equip.GetCurrentLv() > 1) {
			txtLevel.gameObject.SetActive(true);
			DFunction.SetText(txtLevel, "+" + (equip.GetCurrentLv() - 1));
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

	private string GetSpriteNameNumeral() {
		string spriteName = string.Empty;
		switch (currentEquipment.GetTypeBonus()) {
		case DataManager.TypeBonus.HP :
			break;
		case DataManager.TypeBonus.DEF :
			break;
		case DataManager.TypeBonus.LEADERSHIP :
			break;
		case DataManager.TypeBonus.INCR_LEADERSHIP :
			break;
		case DataManager.TypeBonus.ENERGY :
			break;
		case DataManager.TypeBonus.INCR_ENERGY :
			break;
		case DataManager.TypeBonus.SPEED :
			break;
		case DataManager.TypeBonus.AURA_ATK :
			break;
		case DataManager.TypeBonus.AURA_SPEED :
			break;
		case DataManager.TypeBonus.AURA_HP :
			break;
		case DataManager.TypeBonus.BONUS_EXP :
			break;
		case DataManager.TypeBonus.BONUS_MONEY :
			break;
		case DataManager.TypeBonus.AURA_DISTANCE :
			break;
		}
		return spriteName;
	}

}
