/// <summary>
/// A monster's stats at level 1; hp, atk, exp and money grow by their step for each level above 1.
/// Exp and money are raised by the hero's exp and money bonuses, cut to int.
/// </summary>
public class DMonster {

	private int id;
	private int hp, atk;
	private float delay;
	private int speed, range;
	private int baseExp, baseMoney;
	private int stepHp, stepAtk, stepExp, stepMoney;

	public DMonster(int id, int hp, int atk, float delay, int speed, int range, int baseExp, int baseMoney,
	                int stepHp, int stepAtk, int stepExp, int stepMoney) {
		this.id = id;
		this.hp = hp;
		this.atk = atk;
		this.delay = delay;
		this.speed = speed;
		this.range = range;
		this.baseExp = baseExp;
		this.baseMoney = baseMoney;
		this.stepHp = stepHp;
		this.stepAtk = stepAtk;
		this.stepExp = stepExp;
		this.stepMoney = stepMoney;
	}

	/// <summary>
	/// With hp 100 and a step of 20, level 3 has 140.
	/// </summary>
	public int GetHp(int level) {
		return hp + stepHp * (level - 1);
	}

	public int GetAtk(int level) {
		return atk + stepAtk * (level - 1);
	}

	public int GetExp(int level) {
		return (int)((baseExp + stepExp * (level - 1)) * (1 + DataManager.character.GetBonusExp()));
	}

	public int GetMoney(int level) {
		return (int)((baseMoney + stepMoney * (level - 1)) * (1 + DataManager.character.GetBonusMoney()));
	}

	public float GetDelay() {
		return delay;
	}

	public int GetSpeed() {
		return speed;
	}

	public int GetRange() {
		return range;
	}
}
