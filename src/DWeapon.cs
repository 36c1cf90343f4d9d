/// <summary>
/// Describes a weapon whose level is saved through DataManager under a key built from the prefix,
/// name and id. Level 0 means the weapon is not owned. GetData loads the level and grants weapon 1
/// at level 1. Buy and Upgrade raise the level and save it at once. Damage grows linearly per
/// level, and the upgrade price is a running sum over the levels already reached.
/// </summary>
public class DWeapon {

	public enum TypeWeapon {
		OneHand,
		TwoHand,
		DualHand}

		;
	
	private int id;
	private string name;
	private string description;
	/// <summary>
	/// The cap is fixed at 21 for every weapon.
	/// </summary>
	private int currentLv, maxLv = 21;
	private string spriteName;
	private int money, jewel;
	private int baseDamage, stepDamage;
	private float delay;
	private int energy, range;
	private int requireLv;
	private int moneyBaseUpgrade;
	private int moneyStepUpgrade;
	private int jewelStepUpgrade;
	private TypeWeapon typeWeapon;

	private string prefix = "Weapon_";
	
	public DWeapon(int id, string name, string description, string spriteName, 
	               int money, int jewel, int baseDamage, int stepDamage, float delay, int energy, int range, int requireLv,
	               int moneyBaseUpgrade, int moneyStepUpgrade, int jewelStepUpgrade, TypeWeapon typeWeapon) {
		
		this.id = id;
		this.name = name;
		this.description = description;
		this.spriteName = spriteName;
		this.money = money;
		this.jewel = jewel;
		this.baseDamage = baseDamage;
		this.stepDamage = stepDamage;
		this.delay = delay;
		this.energy = energy;
		this.range = range;
		this.requireLv = requireLv;
		this.moneyBaseUpgrade = moneyBaseUpgrade;
		this.moneyStepUpgrade = moneyStepUpgrade;
		this.jewelStepUpgrade = jewelStepUpgrade;
		this.typeWeapon = typeWeapon;
	}

	//======================================

	public void GetData() {
		// For example, name "Sword" and id 2 give the key "Weapon_Sword_level_2".
		this.currentLv = DataManager.GetIntData (prefix + name + "_level_" + this.id, 0);

		// Weapon 1 is forced up to level 1 and saved immediately, so it is always owned once its
		// data is loaded.
		if (id == 1 && currentLv == 0) {
			currentLv = 1;
			DataManager.SetIntData(prefix + name + "_level_" + this.id, currentLv);
		}
	}

	//======================================

	public int GetId() {
		return id;
	}
	
	public string GetName() {
		return name;
	}
	
	public string GetDescription() {
		return description;
	}

	public int GetCurrentLv() {
		return currentLv;
	}

	public int GetMaxLv() {
		return maxLv;
	}

	public string GetSpriteName() {
		return spriteName;
	}
	
	public int GetMoneyPrice() {
		return money;
	}
	
	public int GetJewelPrice() {
		return jewel;
	}

	public int GetDamage() {
		// Levels 0 and 1 both yield the base damage. For example, base 10, step 3 and level 4 give
		// 10 + 3 × 3 = 19.
		if (currentLv > 1) {
			return baseDamage + stepDamage * (this.currentLv - 1);
		} else {
			return baseDamage;
		}
	}

	public int GetDamageAtNextLv() {
		// This uses currentLv as the step count, one step ahead of GetDamage. It does not check
		// the cap.
		return baseDamage + stepDamage * this.currentLv;
	}

	public int GetMaxDamage() {
		return baseDamage + stepDamage * (this.maxLv - 1);
	}

	public float GetDelay() {
		return delay;
	}
	
	public int GetEnergy() {
		return energy;
	}
	
	public int GetRange() {
		return range;
	}
	
	public int GetRequireLv() {
		return requireLv;
	}

	public TypeWeapon GetTypeWeapon() {
		return typeWeapon;
	}

	public bool Buy() {
		// Only a weapon at level 0 can be bought. Upgrade also moves level 0 to level 1.
		if (currentLv == 0) {
			currentLv = 1;
			DataManager.SetIntData(prefix + name + "_level_" + this.id, currentLv);
			return true;
		} else {
			return false;
		}
	}

	public bool Upgrade() {
		// Each successful step is saved immediately under the same key that GetData reads.
		if (currentLv < maxLv) {
			currentLv += 1;
			DataManager.SetIntData(prefix + name + "_level_" + this.id, currentLv);
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// from currentLv upto currentLv + 1
	/// </summary>
	/// <returns>The money need upgrade.</returns>
	public int GetMoneyNeedUpgrade() {
		// The total equals moneyBaseUpgrade × (1+…+currentLv) + moneyStepUpgrade × currentLv. For
		// example, base 100, step 50 and level 3 give 150 + 250 + 350 = 750. At level 0 the price
		// is 0.
		int totalMoney = 0;
		for (int i = 1; i <= currentLv; i++) {
			totalMoney += moneyBaseUpgrade * i + moneyStepUpgrade;
		}
		return totalMoney;
	}

	/// <summary>
	/// from currentLv upto currentLv + 1
	/// </summary>
	/// <returns>The jewel need upgrade.</returns>
	public int GetJewelNeedUpgrade() {
		// Jewels are only needed above level 10. For example, level 12 with a step of 5 gives 5 +
		// 10 = 15. At level 10 or below, numeral is 0 or less, the loop does not run, and the
		// price is 0.
		int numeral = currentLv - 10;
		int totalJewel = 0;
		for (int i = 1; i <= numeral; i++) {
			totalJewel += jewelStepUpgrade * i;
		}
		return totalJewel;
	}
}
