/// <summary>
/// One of a level's three missions. The required values depend on the type: a time, an hp
/// percentage or a count in [0], or a unit or gun id in [0] and a count in [1].
/// </summary>
public class DMission {

	private DataManager.TypeMission typeMission;
	private string description;
	private string nameIconSprite;
	private int moneyReward;
	private int[] resultRequire;

	public DMission(DataManager.TypeMission typeMission, string description, string nameIconSprite,
	                int moneyReward, int[] resultRequire) {
		this.typeMission = typeMission;
		this.description = description;
		this.nameIconSprite = nameIconSprite;
		this.moneyReward = moneyReward;
		this.resultRequire = resultRequire;
	}

	public DataManager.TypeMission GetTypeMission() {
		return typeMission;
	}

	public string GetDescription() {
		return description;
	}

	public string GetNameIconSprite() {
		return nameIconSprite;
	}

	public int GetMoneyReward() {
		return moneyReward;
	}

	public int[] GetResultRequire() {
		return resultRequire;
	}
}
