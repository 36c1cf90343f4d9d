/*
 * Fills a weapon info panel from a DWeapon. Awake reads the top attack, delay, energy and range
 * values once to cap the four stat bars. LoadInfo stores the weapon and sets the icon, name and
 * three plain stats. It then adds a "+N" level badge and chooses between a purchase price with a
 * level requirement, an upgrade cost, or no price at max level. Attack is set inside those
 * branches because its bar may also show the next level's gain.
 */
using UnityEngine;

public class GroupInfoGun : MonoBehaviour {

	public tk2dTextMesh txtName;
	
	public tk2dTextMesh txtLevel;
	
	public tk2dTextMesh txtPrice;
	
	public tk2dTextMesh txtRequireLv;
	
	public NumeralItem itemAtk;

	public NumeralItem itemDelay;

	public NumeralItem itemEnergy;

	public NumeralItem itemRange;
	
	public tk2dSprite spriteIcon;

	public tk2dSprite spriteIconMoney;
	
	public tk2dTextMesh labelRequireLv;

	public DWeapon currentGun;

	void Awake () {
		// These caps are read only here, so the weapon data in DataManager must already be loaded
		// when this component awakes.
		itemAtk.maxNumeral = DataManager.weaponManager.GetAMax();
		itemDelay.maxNumeral = DataManager.weaponManager.GetDMax();
		itemEnergy.maxNumeral = DataManager.weaponManager.GetEMax();
		itemRange.maxNumeral = DataManager.weaponManager.GetRMax();
	}

	// Use this for initialization
	void Start () {
	
	}

	public void VisibleTextLevel() {
		txtLevel.gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		
	}
	
	public void LoadInfo(DWeapon gun) {
		currentGun = gun;
		DFunction.SetSprite(spriteIcon, gun.GetSpriteName(), this.gameObject);

		DFunction.SetText(txtName, gun.GetName());

		itemDelay.SetNumeral(gun.GetDelay());
		itemEnergy.SetNumeral(gun.GetEnergy());
		itemRange.SetNumeral(gun.GetRange());
		// Level 1 shows no badge and level 4 shows "+3". The badge is tinted amber at max level
		// and set back to white otherwise.
		if (gun.GetCurrentLv() > 1) {
			txtLevel.gameObject.SetActive(true);
			DFunction.SetText(txtLevel, "+" + (gun.GetCurrentLv() - 1).ToString());
			if (gun.GetCurrentLv() == gun.GetMaxLv()) {
				txtLevel.color = new Color(250f / 255f, 194f / 255f, 0f / 255f);
			}else {
				txtLevel.color = new Color(1f, 1f, 1f);
			}
		}else {
			txtLevel.gameObject.SetActive(false);
		}

		// Level 0 shows the required level and the purchase price, which is in jewels when the
		// money price is 0.
		if (gun.GetCurrentLv() == 0) {
			labelRequireLv.gameObject.SetActive(true);
			txtRequireLv.gameObject.SetActive(true);
			DFunction.SetText(txtRequireLv, string.Empty + gun.GetRequireLv());
			txtPrice.gameObject.SetActive(true);
			spriteIconMoney.gameObject.SetActive(true);
			if (gun.GetMoneyPrice() == 0) {
				DFunction.SetText(txtPrice, string.Empty + gun.GetJewelPrice());
				DFunction.SetSprite (spriteIconMoney, "icon_jewel", this.gameObject);
			}else {
				DFunction.SetText(txtPrice, string.Empty + gun.GetMoneyPrice());
				DFunction.SetSprite (spriteIconMoney, "icon_gold", this.gameObject);
			}
			itemAtk.SetNumeral(gun.GetDamage());
		}else {
			txtRequireLv.gameObject.SetActive(false);
			labelRequireLv.gameObject.SetActive(false);
			if (gun.GetCurrentLv() < gun.GetMaxLv()) {
				txtPrice.gameObject.SetActive(true);
				spriteIconMoney.gameObject.SetActive(true);
				// Above level 10 an upgrade costs jewels, and up to level 10 it costs gold; for
				// example, level 11 shows the jewel cost and level 10 the gold cost.
				if (gun.GetCurrentLv() > 10) {
					DFunction.SetText(txtPrice, string.Empty + gun.GetJewelNeedUpgrade());
					DFunction.SetSprite (spriteIconMoney, "icon_jewel", this.gameObject);
				}else {
					DFunction.SetText(txtPrice, string.Empty + gun.GetMoneyNeedUpgrade());
					DFunction.SetSprite (spriteIconMoney, "icon_gold", this.gameObject);
				}

				// The second value is the attack gained at the next level; for example, damage of
				// 50 now and 56 next passes 50 and 6.
				itemAtk.SetNumeral(gun.GetDamage(), (gun.GetDamageAtNextLv() - gun.GetDamage()));
			}else {
				// At max level there is no upgrade, so the cost is hidden and attack is shown
				// without a gain.
				txtPrice.gameObject.SetActive(false);
				spriteIconMoney.gameObject.SetActive(false);

				itemAtk.SetNumeral(gun.GetDamage());
			}
		}

	}

}
