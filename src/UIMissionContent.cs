/*
 * Shows one mission in a briefing panel and, after the battle, judges whether it was met and sets
 * the status icon. SetMission fills the description, reward and icon; for the unit and gun mission
 * types shown, it also shows the required unit or weapon. CheckMissionDone compares end-of-battle
 * figures with the mission's required values, picked by mission type.
 */
using UnityEngine;

public class UIMissionContent : MonoBehaviour {

	public tk2dSprite brgStatusMission;
	public tk2dSprite iconMission;
	public tk2dSprite iconStatus;
	public tk2dSprite iconUnit;
	public tk2dTextMesh textInfo;
	public tk2dSprite iconReward;
	public tk2dTextMesh textReward;
	
	public DMission mission;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void SetMission(DMission mission)
	{
		this.mission = mission;

		DFunction.SetText(textInfo, mission.GetDescription());
		DFunction.SetText(textReward, mission.GetMoneyReward().ToString());

		iconMission.SetSprite(mission.GetNameIconSprite());

		switch(mission.GetTypeMission())
		{
		case DataManager.TypeMission.COUNT_SUMONED_UNIT:
			iconUnit.gameObject.SetActive(true);
			// GetResultRequire()[0] holds the unit or weapon id for these types.
			iconUnit.SetSprite(DataManager.unitManager.GetUnitById(mission.GetResultRequire()[0]).GetSpriteNameIcon());
			break;
		case DataManager.TypeMission.WITHOUT_SUMONED_UNIT:
			iconUnit.gameObject.SetActive(true);
			iconUnit.SetSprite(DataManager.unitManager.GetUnitById(mission.GetResultRequire()[0]).GetSpriteNameIcon());
			break;
		case DataManager.TypeMission.COUNT_USED_GUN:
			iconUnit.gameObject.SetActive(true);
			iconUnit.SetSprite(DataManager.weaponManager.GetWeaponById(mission.GetResultRequire()[0]).GetSpriteName()+"_mission");
			break;
		case DataManager.TypeMission.KILL_ENEMY_WITH_GUN:
			iconUnit.gameObject.SetActive(true);
			iconUnit.SetSprite(DataManager.weaponManager.GetWeaponById(mission.GetResultRequire()[0]).GetSpriteName()+"_mission");
			break;
		case DataManager.TypeMission.WITHOUT_USE_GUN:
			iconUnit.gameObject.SetActive(true);
			iconUnit.SetSprite(DataManager.weaponManager.GetWeaponById(mission.GetResultRequire()[0]).GetSpriteName()+"_mission");
			break;
		}
	}
	
	/// <summary>
	/// arrUnit and arrGun are indexed by id - 1. In arrUnit, column 0 is the summon count and
	/// column 1 is the value summed for BEFORE_UNIT_KILLED. In arrGun, column 0 is uses and column
	/// 1 is kills. A mission type not listed leaves isDone false.
	/// </summary>
	public bool CheckMissionDone(bool killHaunt, float time, float hpMain, float hpCar, int[,] arrUnit, int[,] arrGun)
	{
		bool isDone = false;
		
		switch(mission.GetTypeMission())
		{
		case DataManager.TypeMission.BEFORE_TIME:
			if(time <= mission.GetResultRequire()[0])
			{
				isDone = true;
			}
			break;
		case DataManager.TypeMission.BEFORE_UNIT_KILLED:
			int unitsLost = 0;
			// Sums a fixed 9 rows; the count must stay strictly below the required value.
			for(int i=0; i<9; i++)
			{
				unitsLost += arrUnit[i, 1];
			}
			if(unitsLost < mission.GetResultRequire()[0])
			{
				isDone = true;
			}
			break;
		case DataManager.TypeMission.COUNT_SUMONED_UNIT:
			// Example: required values [3, 5] pass when arrUnit[2, 0] is at least 5.
			if(arrUnit[mission.GetResultRequire()[0] - 1, 0] >= mission.GetResultRequire()[1])
			{
				isDone = true;
			}
			break;
		case DataManager.TypeMission.COUNT_USED_GUN:
			if(arrGun[mission.GetResultRequire()[0] - 1, 0] >= mission.GetResultRequire()[1])
			{
				isDone = true;
			}
			break;
		case DataManager.TypeMission.HP_CARRIAGE_MIN:
			// The HP checks need strictly more than the required value; BEFORE_TIME accepts an
			// equal time.
			if(hpCar > mission.GetResultRequire()[0])
			{
				isDone = true;
			}
			break;
		case DataManager.TypeMission.HP_MIN:
			if(hpMain > mission.GetResultRequire()[0])
			{
				isDone = true;
			}
			break;
		case DataManager.TypeMission.KILL_ENEMY_WITH_GUN:
			if(arrGun[mission.GetResultRequire()[0] - 1, 1] >= mission.GetResultRequire()[1])
			{
				isDone = true;
			}
			break;
		case DataManager.TypeMission.KILL_HAUNT:
			isDone = killHaunt;
			break;
		case DataManager.TypeMission.WITHOUT_SUMONED_UNIT:
			if(arrUnit[mission.GetResultRequire()[0] - 1, 0] == 0)
			{
				isDone = true;
			}
			break;
		case DataManager.TypeMission.WITHOUT_USE_GUN:
			if(arrGun[mission.GetResultRequire()[0] - 1, 0] == 0)
			{
				isDone = true;
			}
			break;
		case DataManager.TypeMission.COUNT_KILL_WITH_GUN:
			int gunKills = 0;
			// Sums kills over a fixed 14 gun rows.
			for(int i=0; i<14; i++)
			{
				gunKills += arrGun[i, 1];
			}
			if(gunKills >= mission.GetResultRequire()[0])
			{
				isDone = true;
			}
			break;
		case DataManager.TypeMission.FINISH_PROTECT_MAP:
			isDone = killHaunt;
			break;
		case DataManager.TypeMission.FINISH_DEFENSE_MAP:
			isDone = killHaunt;
			break;
		case DataManager.TypeMission.FINISH_BOSS_MAP:
			isDone = killHaunt;
			break;
		}
		
		brgStatusMission.gameObject.SetActive(true);
		
		if(isDone)
		{
			// A completed mark is shifted by (7, 7) from its current position on each call.
			iconStatus.transform.position += new Vector3(7f, 7f, 0f);
			iconStatus.SetSprite("icon_complete_mission");
		}
		else
		{
			iconStatus.SetSprite("icon_uncomplete_mission");
		}
		
		return isDone;
	}
}
