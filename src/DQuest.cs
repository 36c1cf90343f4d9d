/// <summary>
/// Describes one quest and keeps its completion flag in DataManager. Quests can form a chain
/// through nextQuest; the shorter constructor leaves that link null. LoadData reads the flag and
/// DoneQuest writes it as 1. isDone is public, so setting it directly changes the in-memory state
/// without saving it.
/// </summary>
public class DQuest {
	
	
	private int id;
	private DQuest nextQuest;
	private string nameIconSprite, name, description;
	private DataManager.TypeReward typeReward;
	private DataManager.TypeQuest typeQuest;
	/// <summary>
	/// Both constructors assign numeralRequire, so the initial value of 1 is always replaced by the
	/// argument.
	/// </summary>
	private int numeralReward, numeralRequire = 1;
	private int idUnit;
	public bool isDone;


	private string prefix = "quest_";



	public DQuest(int id, DQuest nextQuest, string nameIconSprite, string name, string description, 
				  DataManager.TypeReward typeReward, DataManager.TypeQuest typeQuest, int numeralReward, int numeralRequire, int idUnit) {
		
		this.id = id;
		if (nextQuest != null) {
			this.nextQuest = nextQuest;
		}
		this.nameIconSprite = nameIconSprite;
		this.name = name;
		this.description = description;
		this.typeReward = typeReward;
		this.typeQuest = typeQuest;
		this.numeralReward = numeralReward;
		this.numeralRequire = numeralRequire;
		this.idUnit = idUnit;
	}

	public DQuest(int id, string nameIconSprite, string name, string description, 
	              DataManager.TypeReward typeReward, DataManager.TypeQuest typeQuest, int numeralReward, int numeralRequire, int idUnit) {
		
		this.id = id;
		this.nameIconSprite = nameIconSprite;
		this.name = name;
		this.description = description;
		this.typeReward = typeReward;
		this.typeQuest = typeQuest;
		this.numeralReward = numeralReward;
		this.numeralRequire = numeralRequire;
		this.idUnit = idUnit;
	}
	
	public void LoadData() {
		// The key puts an extra underscore after the prefix. For example, id 5 gives
		// "quest__5_done_". Any stored value other than 0 counts as done.
		int done = DataManager.GetIntData (prefix + "_" + this.id + "_done_", 0);
		if (done == 0) {
			isDone = false;
		} else {
			isDone = true;
		}
	}

	

	public int GetId() {
		return id;
	}
	
	public DQuest GetNextQuest() {
		return nextQuest;
	}
	
	public string GetNameIconSprite() {
		return nameIconSprite;
	}
	
	public string GetName() {
		return name;
	}
	
	public string GetDescription() {
		return description;
	}

	public DataManager.TypeReward GetTypeReward() {
		return typeReward;
	}

	public DataManager.TypeQuest GetTypeQuest() {
		return typeQuest;
	}
	
	public int GetNumeralReward() {
		return numeralReward;
	}

	public int GetNumeralRequire() {
		return numeralRequire;
	}

	public int GetIdUnit() {
		return idUnit;
	}

	public bool GetIsDone() {
		return this.isDone;
	}

	public void DoneQuest() {
		// This writes under the same key that LoadData reads, so the completion survives a reload.
		// Nothing in this class sets the flag back to 0.
		DataManager.SetIntData (prefix + "_" + id + "_done_", 1);
		this.isDone = true;
	}
}
