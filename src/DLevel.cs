using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One of the 60 levels. LoadData reads its saved stars and its mode, which the map shows; the
/// rest of the file "level/level" + number is read by LoadDataFromFile when the level is played.
/// </summary>
public class DLevel {

	/// <summary>
	/// Normal is 0, the mode UIController tests with "== 0"; level files number the modes in this
	/// order. Null is a level whose file has not been read.
	/// </summary>
	public enum GameMode {Normal, Protect, Defense, Boss, Null};

	private int level;
	private int pack;
	private GameMode gameMode;
	private int star;
	private int hpHaunt;
	private List<DWave> listWave;
	private DWave specialWave;
	private DWave bossWave;
	private int idBoss, levelBoss;
	private DMission[] missions;

	private string prefix = "level_";

	public DLevel(int level, int pack, GameMode gameMode) {
		this.level = level;
		this.pack = pack;
		this.gameMode = gameMode;
	}

	private Hashtable ReadFile() {
		return (Hashtable)JsonHelper.JsonDecode(DFunction.GetJsonFromFile("level/level" + level));
	}

	public void LoadData() {
		star = DataManager.GetIntData(prefix + level + "_star", 0);
		gameMode = (GameMode)int.Parse(ReadFile()["gameMode"].ToString());
	}

	/// <summary>
	/// Every level has a special wave (brought by the haunt's hp, or halfway along the timeline);
	/// only Boss levels have the boss, its level and its wave.
	/// </summary>
	public void LoadDataFromFile() {
		Hashtable hasInfo = ReadFile();
		gameMode = (GameMode)int.Parse(hasInfo["gameMode"].ToString());
		hpHaunt = int.Parse(hasInfo["hpHaunt"].ToString());

		listWave = new List<DWave>();
		foreach (Hashtable wave in (ArrayList)hasInfo["waves"]) {
			listWave.Add(new DWave(wave));
		}
		specialWave = new DWave((Hashtable)hasInfo["specialWave"]);
		if (gameMode == GameMode.Boss) {
			bossWave = new DWave((Hashtable)hasInfo["bossWave"]);
			idBoss = int.Parse(hasInfo["idBoss"].ToString());
			levelBoss = int.Parse(hasInfo["levelBoss"].ToString());
		}

		ArrayList listMission = (ArrayList)hasInfo["missions"];
		missions = new DMission[listMission.Count];
		for (int i = 0; i < listMission.Count; i++) {
			Hashtable missionInfo = (Hashtable)listMission[i];
			ArrayList require = (ArrayList)missionInfo["resultRequire"];
			int[] resultRequire = new int[require.Count];
			for (int j = 0; j < require.Count; j++) {
				resultRequire[j] = int.Parse(require[j].ToString());
			}
			missions[i] = new DMission((DataManager.TypeMission)int.Parse(missionInfo["typeMission"].ToString()),
			                           missionInfo["description"].ToString(), missionInfo["nameIconSprite"].ToString(),
			                           int.Parse(missionInfo["moneyReward"].ToString()), resultRequire);
		}
	}

	public int GetLevel() {
		return level;
	}

	public int GetPack() {
		return pack;
	}

	public GameMode GetGameMode() {
		return gameMode;
	}

	public int GetStar() {
		return star;
	}

	public void SetStar(int star) {
		this.star = star;
		DataManager.SetIntData(prefix + level + "_star", star);
	}

	public int GetHPHaunt() {
		return hpHaunt;
	}

	public List<DWave> GetListWave() {
		return listWave;
	}

	public DWave GetWave(int index) {
		return listWave[index];
	}

	public DWave GetSpecialWave() {
		return specialWave;
	}

	public DWave GetBossWave() {
		return bossWave;
	}

	public int GetIdBoss() {
		return idBoss;
	}

	public int GetLevelBoss() {
		return levelBoss;
	}

	public DMission[] GetMission() {
		return missions;
	}
}
