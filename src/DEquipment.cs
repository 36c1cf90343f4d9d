/// <summary>
/// A helmet, armour or ring. Its id is the id of its set, so ids repeat across the three types;
/// the saved level (0 not owned, 1 bought, up to maxLv) is keyed by type and id.
/// </summary>
public class DEquipment {

	private int id;
	private string name, description;
	private string spriteName, iconSpriteName;
	private int money, jewel;
	private int moneyBaseUpgrade;
	private int currentLv, maxLv = 21;
	private DataManager.TypeEquip typeEquip;
	private DataManager.TypeBonus typeBonus;
	private float upStep, numeralBonusBase;
	private DSetEquipment setEquipment;

	private string prefix = "Equipment_";

	public DEquipment(int id, string name, string description, string spriteName, string iconSpriteName,
	                  int money, int jewel, int moneyBaseUpgrade, DataManager.TypeEquip typeEquip, DataManager.TypeBonus typeBonus,
	                  float upStep, float numeralBonusBase, DSetEquipment setEquipment) {
		this.id = id;
		this.name = name;
		this.description = description;
		this.spriteName = spriteName;
		this.iconSpriteName = iconSpriteName;
		this.money = money;
		this.jewel = jewel;
		this.moneyBaseUpgrade = moneyBaseUpgrade;
		this.typeEquip = typeEquip;
		this.typeBonus = typeBonus;
		this.upStep = upStep;
		this.numeralBonusBase = numeralBonusBase;
		this.setEquipment = setEquipment;
	}

	private string GetKey() {
		return prefix + typeEquip + "_level_" + id;
	}

	public void GetData() {
		currentLv = DataManager.GetIntData(GetKey(), 0);
	}

	public int GetId() {
		return id;
	}

	public string GetName() {
		return name;
	}

	public string GetDescription() {
		return description;
	}

	public string GetIconSpriteName() {
		return iconSpriteName;
	}

	public int GetCurrentLv() {
		return currentLv;
	}

	public int GetMaxLv() {
		return maxLv;
	}

	public int GetMoneyPrice() {
		return money;
	}

	public int GetJewelPrice() {
		return jewel;
	}

	public DataManager.TypeEquip GetTypeEquip() {
		return typeEquip;
	}

	public DataManager.TypeBonus GetTypeBonus() {
		return typeBonus;
	}

	public DSetEquipment GetSetEquipment() {
		return setEquipment;
	}

	/// <summary>
	/// Like DWeapon.GetDamage: levels 0 and 1 give the base, each level above adds upStep.
	/// </summary>
	public float GetNumeralBonus() {
		if (currentLv > 1) {
			return numeralBonusBase + upStep * (currentLv - 1);
		}
		return numeralBonusBase;
	}

	public float GetNextNumeralBonus() {
		return numeralBonusBase + upStep * currentLv;
	}

	public float GetMaxNumeralBonus() {
		return numeralBonusBase + upStep * (maxLv - 1);
	}

	/// <summary>
	/// from currentLv upto currentLv + 1: like DWeapon.GetMoneyNeedUpgrade, the sum of base * i
	/// for i from 1 to currentLv, so a base of 50 at level 3 costs 50 + 100 + 150 = 300.
	/// </summary>
	public int GetMoneyUpgrade() {
		int total = 0;
		for (int i = 1; i <= currentLv; i++) {
			total += moneyBaseUpgrade * i;
		}
		return total;
	}

	public bool Buy() {
		if (currentLv == 0) {
			currentLv = 1;
			DataManager.SetIntData(GetKey(), currentLv);
			return true;
		}
		return false;
	}

	public bool Upgrade() {
		if (currentLv < maxLv) {
			currentLv += 1;
			DataManager.SetIntData(GetKey(), currentLv);
			return true;
		}
		return false;
	}
}
