/// <summary>
/// Read-only pairing of an id with a bonus amount and its bonus type.
/// </summary>
public class DSetEquipment {
	
	private int id;
	private float numeralBornus;
	private DataManager.TypeBonus typeBonus;


	public DSetEquipment(int id, float numeralBornus, DataManager.TypeBonus type) {
		this.id = id;
		this.numeralBornus = numeralBornus;
		this.typeBonus = type;
	}

	public int GetId() {
		return this.id;
	}
	
	public float GetNumeralBonus() {
		return this.numeralBornus;
	}

	public DataManager.TypeBonus GetTypeBonus() {
		return this.typeBonus;
	}
}
