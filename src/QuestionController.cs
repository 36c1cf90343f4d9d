using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Quests of the main scene: each quest type's progress from the player's totals, and the claim.
/// </summary>
public class QuestionController : MonoBehaviour {

	public static QuestionController instance;
	public PopupQuest popupQuest;

	void Awake () {
		instance = this;
	}

	public int GetCurrentNumeral(DQuest quest)
	{
		switch (quest.GetTypeQuest()) {
		case DataManager.TypeQuest.UPGRADE_GUN:
			return GetCountUpgradeGun();
		case DataManager.TypeQuest.TOTAL_STAR:
			return DataManager.levelManager.GetTotalStar();
		case DataManager.TypeQuest.UNLOCK_UNIT:
			return GetCountUnlockUnit();
		case DataManager.TypeQuest.TOTAL_GOLD:
			return DataManager.character.GetTotalMoneyReward();
		case DataManager.TypeQuest.ESCORT_WAVE:
			return DataManager.levelManager.GetCountTimeSuccessedEscort();
		case DataManager.TypeQuest.SET_EQUIPMENT:
			return GetCountFullSet();
		case DataManager.TypeQuest.UPGRADE_SET_EQUIPMENT:
			return GetLevelSetEquipment();
		}
		return 0;
	}

	/// <summary>
	/// Every upgrade made on any gun: a gun at level 4 counts 3, one not bought counts 0.
	/// </summary>
	int GetCountUpgradeGun()
	{
		int count = 0;
		foreach (DWeapon weapon in DataManager.weaponManager.GetListWeapon()) {
			if (weapon.GetCurrentLv() > 1) {
				count += weapon.GetCurrentLv() - 1;
			}
		}
		return count;
	}

	/// <summary>
	/// Unit 1, which starts owned, counts too; ItemQuest shows this type one lower.
	/// </summary>
	int GetCountUnlockUnit()
	{
		int count = 0;
		foreach (DUnit unit in DataManager.unitManager.GetListUnit()) {
			if (unit.GetCurrentLv() > 0) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Sets whose helmet, armour and ring are all bought. Set 1 is the hero's own look and has no
	/// items to buy.
	/// </summary>
	int GetCountFullSet()
	{
		int count = 0;
		foreach (DSetEquipment set in DataManager.equipmentManager.GetListSetEquipment()) {
			DEquipment helmet = DataManager.equipmentManager.GetHelmetById(set.GetId());
			DEquipment armor = DataManager.equipmentManager.GetArmorById(set.GetId());
			DEquipment ring = DataManager.equipmentManager.GetRingById(set.GetId());
			if (helmet != null && armor != null && ring != null
			    && helmet.GetCurrentLv() > 0 && armor.GetCurrentLv() > 0 && ring.GetCurrentLv() > 0) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The level of the full set the hero wears: its lowest piece's level, 0 without a full set.
	/// </summary>
	int GetLevelSetEquipment()
	{
		DCharacter character = DataManager.character;
		if (!character.isFullSetEquipment()) {
			return 0;
		}
		DEquipment ring = character.GetRing1();
		if (ring == null || ring.GetSetEquipment() != character.GetArmor().GetSetEquipment()) {
			ring = character.GetRing2();
		}
		return Mathf.Min(character.GetArmor().GetCurrentLv(), Mathf.Min(character.GetHelmet().GetCurrentLv(), ring.GetCurrentLv()));
	}

	/// <summary>
	/// Pays the reward once, marks the quest done and shows the next one of its chain in its row.
	/// </summary>
	public void ClaimedQuest(DQuest quest)
	{
		if (quest.GetIsDone()) {
			return;
		}
		MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
		if (quest.GetTypeReward() == DataManager.TypeReward.JEWEL) {
			ResourceBar.instance.PlushJewel(quest.GetNumeralReward());
		} else {
			ResourceBar.instance.PlushMoney(quest.GetNumeralReward());
		}
		quest.DoneQuest();
		popupQuest.ReloadItemQuest(quest);
	}
}
