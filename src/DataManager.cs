using UnityEngine;

/// <summary>
/// The game's catalogues and the saved progress. Everything is built from the data files and the
/// saved values on first use; Reload builds it all again, so progress saved since is read anew.
/// </summary>
public static class DataManager {

	public enum TypeBonus {HP, DEF, LEADERSHIP, INCR_LEADERSHIP, ENERGY, INCR_ENERGY, SPEED,
		AURA_ATK, AURA_SPEED, AURA_HP, BONUS_EXP, BONUS_MONEY, AURA_DISTANCE};
	public enum TypeEquip {HELMET, ARMOR, RING};
	public enum TypeReward {MONEY, JEWEL};
	public enum TypeQuest {UPGRADE_GUN, TOTAL_STAR, UNLOCK_UNIT, TOTAL_GOLD, ESCORT_WAVE,
		SET_EQUIPMENT, UPGRADE_SET_EQUIPMENT};
	/// <summary>
	/// Numbered from 0 in this order in the level files.
	/// </summary>
	public enum TypeMission {KILL_HAUNT, FINISH_PROTECT_MAP, FINISH_DEFENSE_MAP, FINISH_BOSS_MAP,
		BEFORE_TIME, HP_MIN, HP_CARRIAGE_MIN, BEFORE_UNIT_KILLED, COUNT_SUMONED_UNIT, WITHOUT_SUMONED_UNIT,
		COUNT_USED_GUN, WITHOUT_USE_GUN, KILL_ENEMY_WITH_GUN, COUNT_KILL_WITH_GUN};

	public static DWeaponManager weaponManager;
	public static DEquipmentManager equipmentManager;
	public static DPowerUpManager powerupManager;
	public static DUnitManager unitManager;
	public static DMonsterManager monsterManager;
	public static DLevelManager levelManager;
	public static DQuestManager questManager;
	public static DStoryManager storyManager;
	public static DCharacter character;

	static DataManager() {
		Reload();
	}

	/// <summary>
	/// Weapons, equipment and power-ups come before the character, whose LoadData turns its saved
	/// slot ids into those objects.
	/// </summary>
	public static void Reload() {
		weaponManager = new DWeaponManager();
		weaponManager.LoadData();
		equipmentManager = new DEquipmentManager();
		equipmentManager.LoadData();
		powerupManager = new DPowerUpManager();
		powerupManager.LoadData();
		unitManager = new DUnitManager();
		unitManager.LoadData();
		monsterManager = new DMonsterManager();
		levelManager = new DLevelManager();
		levelManager.LoadData();
		questManager = new DQuestManager();
		questManager.LoadData();
		storyManager = new DStoryManager();
		character = new DCharacter();
		character.LoadData();
	}

	/// <summary>
	/// What a unit, haunt, vehicle or barrier loses to a hit: the damage, at least 1, as the hero
	/// loses with no defence (DCharacter.GetLoseHp).
	/// </summary>
	public static int GetCommonHPLost(int damage) {
		if (damage <= 0) {
			return 1;
		}
		return damage;
	}

	public static int GetIntData(string key, int defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetIntData(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	/// <summary>
	/// Kept as 1 or 0.
	/// </summary>
	public static bool GetBoolData(string key, bool defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBoolData(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static string GetStringData(string key, string defaultValue) {
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetStringData(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}
}
