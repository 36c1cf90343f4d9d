/// <summary>
/// Describes a skill whose level is saved through DataManager and whose bonus grows linearly with
/// that level. GetData loads the level, UpSkillLv raises it up to maxLv and saves it, and
/// GetNumeralBonus scales the base bonus by the current level.
/// </summary>
public class DSkill {
	private int id;
	private string name, description;
	private int currentLv;
	private float baseNumeralBonus;
	private int maxLv;
	private DataManager.TypeBonus typeBonus;

	private string prefix = "skill_";


	public DSkill(int id, string name, string description, DataManager.TypeBonus typeBonus, float baseNumeralBonus, int maxLv) {
		this.id = id;
		this.name = name;
		this.description = description;
		this.typeBonus = typeBonus;
		this.baseNumeralBonus = baseNumeralBonus;
		this.maxLv = maxLv;
	}

	//===========================================================


	public void GetData() {
		// The key uses only the name, not the id, so two skills with the same name would share one
		// saved level.
		this.currentLv = DataManager.GetIntData (prefix + name + "_level", 0);
	}

	private void SaveLevel() {
		DataManager.SetIntData (prefix + name + "_level", this.currentLv);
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

	public bool UpSkillLv() {
		if (currentLv < maxLv) {
			currentLv += 1;
			SaveLevel();
			return true;
		} else {
			return false;
		}
	}

	public int GetCurrentLv() {
		return currentLv;
	}
	
	public int GetMaxlv() {
		return maxLv;
	}

	public float GetNumeralBonus() {
		// For example, a base of 0.05 at level 3 gives 0.15. At level 0 the bonus is 0.
		return baseNumeralBonus * currentLv;
	}
	
	public DataManager.TypeBonus GetTypeBonus() {
		return typeBonus;
	}
}
