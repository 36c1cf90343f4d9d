/// <summary>
/// Describes a summonable unit whose level is saved through DataManager, with stats and upgrade
/// cost derived from that level. Level 0 means the unit is not owned. Buy moves it to level 1, and
/// Upgrade raises it up to the cap, saving after each change. Stat getters add per-level steps to
/// the base values, and the aura overloads scale the result by a multiplier.
/// </summary>
public class DUnit  {

	public const string prefix = "unit_";

	private int id;
	private string name, description;
	private int currentLv, maxLv;
	private string spriteNameIcon;
	private int moneyUnlock, moneyNeedUpgrade;
	private int hp, atk;//hp
	private float delay;//attack delay
	private int speed, range, stepHp, stepAtk, leadership;
	private float countDown;//time to spawner again


	public DUnit(int id, string name, string description, int maxLv,
		string spriteNameIcon,
		int moneyUnlock, int moneyNeedUpgrade,
		int hp, int atk, float delay, int speed, int range, int stepHp, int stepAtk, int leadership, float countDown) {

		this.id = id;
		this.name = name;
		this.description = description;
		// The cap is always 20, whatever maxLv value the caller passes in.
		this.maxLv = 20;
		this.moneyUnlock = moneyUnlock;
		this.moneyNeedUpgrade = moneyNeedUpgrade;
		this.hp = hp;
		this.atk = atk;
		this.delay = delay;
		this.speed = speed;
		this.range = range;
		this.stepHp = stepHp;
		this.stepAtk = stepAtk;
		this.leadership = leadership;
		this.countDown = countDown;
		this.spriteNameIcon = spriteNameIcon;
	}

	public void LoadData() {
		// Unit 1 falls back to level 1, so it is owned from the start. Every other unit falls back
		// to 0 and must be bought first.
		if (id == 1) {
			this.currentLv = DataManager.GetIntData (prefix + "level_" + id, 1);
		} else {
			this.currentLv = DataManager.GetIntData (prefix + "level_" + id, 0);
		}
	}

	public void SaveData() {
		DataManager.SetIntData (prefix + "level_" + id, this.currentLv);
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

	public string GetSpriteNameIcon() {
		return this.spriteNameIcon;
	}

	public int GetCurrentLv() {
		return this.currentLv;
	}

	public int GetMaxLevel() {
		return maxLv;
	}

	public int GetMoneyUnlock() {
		return moneyUnlock;
	}

	public int GetMoneyUpgrade() {
		// The per-level price doubles from level 11 onward. For example, with moneyNeedUpgrade at
		// 100, level 10 costs 1000 and level 11 costs 2200.
		if (this.currentLv < 11) {
			return moneyNeedUpgrade * this.currentLv;
		} else {
			return moneyNeedUpgrade * 2 * currentLv;
		}
	}

	public int GetHp() {
		// Level 1 yields the base hp. For example, hp 100, stepHp 10 and level 5 give 140. An
		// unowned unit at level 0 yields hp minus stepHp.
		return hp + (currentLv - 1) * stepHp;
	}

	public int GetMaxHp() {
		return hp + (maxLv - 1) * stepHp;
	}

	public int GetHpNextLevel() {
		if (currentLv < maxLv) {
			// The next level's value uses currentLv as the step count, one more than GetHp uses.
			// At the cap it returns the current value instead.
			return hp + (currentLv) * stepHp;
		} else {
			return this.GetHp();
		}
	}

	public int GetAtk() {
		return atk + (currentLv - 1) * stepAtk;
	}

	public int GetMaxAtk() {
		return atk + (maxLv - 1) * stepAtk;
	}

	public int GetAtk(float auraMultiple) {
		// For example, attack 50 with a multiplier of 0.2 gives 60. Convert.ToInt32 rounds the
		// float result to the nearest integer, and ties go to the even number.
		return System.Convert.ToInt32(this.GetAtk () + this.GetAtk () * auraMultiple);
	}

	public int GetAtkNextLevel() {
		if (currentLv < maxLv) {
			return atk + (currentLv) * stepAtk;
		} else {
			return this.GetAtk();
		}
	}

	public float GetDelay() {
		return delay;
	}

	public int GetSpeed() {
		return speed;
	}

	public int GetSpeed(float auraMultiple) {
		return System.Convert.ToInt32(this.GetSpeed() + this.GetSpeed() * auraMultiple);
	}

	public int GetRange() {
		return range;
	}

	public int GetLeadership() {
		return leadership;
	}

	public float GetCountDown() {
		return countDown;
	}

	public bool Buy() {
		// Buying only succeeds from level 0. An owned unit returns false and its level is left
		// unchanged.
		if (currentLv < 1) {
			currentLv = 1;
			SaveData();
			return true;
		} else {
			return false;
		}
	}
	
	public bool Upgrade() {
		if (currentLv < this.maxLv) {
			currentLv += 1;
			SaveData();
			return true;
		} else {
			return false;
		}
	}
}
