/// <summary>
/// Pairs an id with a bonus amount and the kind of bonus it grants. All three values are fixed at
/// construction and only read afterwards.
/// </summary>
public class DSetEquipment {
	
	private int id;
	private float numeralBonus;
	private DataManager.TypeBonus typeBonus;


	public DSetEquipment(int id, float numeralBonus, DataManager.TypeBonus type) {
		this.id = id;
		this.numeralBonus = numeralBonus;
		this.typeBonus = type;
	}

	public int GetId() {
		return this.id;
	}
	
	public float GetNumeralBonus() {
		return this.numeralBonus;
	}

	public DataManager.TypeBonus GetTypeBonus() {
		return this.typeBonus;
	}
}
