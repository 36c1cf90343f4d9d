/*
 * Loads quests from the "quest" JSON, linking each quest to its next quest by id while the list is
 * still being built. LoadData then lets each quest restore its own state. GetListQuestion picks at
 * most one open quest per quest type, in a fixed order of seven types, using the eligibility
 * filter in GetListQuestFromType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DQuestManager
{
	List<DQuest> listQuest;
	
	public DQuestManager()
	{
		listQuest = new List<DQuest>();
		LoadDataFromFile();
	}

	public void LoadData()
	{
		foreach (DQuest quest in listQuest)
		{
			quest.LoadData();
		}
	}

	void LoadDataFromFile()
	{
		string jsonString = DFunction.GetJsonFromFile( "quest" );		
		Hashtable container = (Hashtable) JsonHelper.JsonDecode( jsonString );
		ArrayList list = container[ "quest" ] as ArrayList;
		for ( int i = 0; i < list.Count; i++ ) 
		{
			Hashtable hasInfo = list[ i ] as Hashtable;
			DQuest quest = ParseToQuest( hasInfo );
			listQuest.Add( quest );
		}
	}
	DQuest ParseToQuest( Hashtable hasInfo )
	{	
		DataManager.TypeReward typeReward = GetTypeReward( int.Parse( hasInfo[ "typeReward" ].ToString() ) );		
		DataManager.TypeQuest typeQuest = GetTypeQuest( int.Parse( hasInfo[ "typeQuest" ].ToString() ) );		

		DQuest nextQuest = null;
		// A "nextQuest" of 0 means no link. Any other id is looked up among quests already added,
		// so the linked quest must appear earlier in the file, or First throws
		// InvalidOperationException.
		if ( int.Parse( hasInfo[ "nextQuest" ].ToString() ) != 0 )
		{
			nextQuest = GetQuestbyId( int.Parse( hasInfo[ "nextQuest" ].ToString() ) );
		}
		
		return new DQuest( int.Parse( hasInfo[ "id" ].ToString() ), nextQuest,
		                                  hasInfo[ "nameIconSprite" ].ToString(),hasInfo[ "name" ].ToString(), 
		                                  hasInfo[ "description" ].ToString(), typeReward, typeQuest,
		                                  int.Parse( hasInfo[ "numeralReward" ].ToString() ), int.Parse( hasInfo[ "numeralRequire" ].ToString() ),int.Parse( hasInfo[ "idUnit" ].ToString() ) );
	}

	/// <summary>
	/// Result order is always upgrade gun, total star, unlock unit, total gold, escort wave, set
	/// equipment, upgrade set equipment; types with no eligible quest are skipped.
	/// </summary>
	public List<DQuest> GetListQuestion()
	{
		List<DQuest> result = new List<DQuest>();

		List<DQuest> listQuestUpgradeGun = GetListQuestFromType(DataManager.TypeQuest.UPGRADE_GUN);
		if (listQuestUpgradeGun.Count != 0)
		{
			result.Add(listQuestUpgradeGun[0]);
		}
		
		List<DQuest> listQuestTotalStar = GetListQuestFromType(DataManager.TypeQuest.TOTAL_STAR);
		if (listQuestTotalStar.Count != 0)
		{
			result.Add(listQuestTotalStar[0]);
		}
		
		List<DQuest> listQuestUnlockUnit = GetListQuestFromType(DataManager.TypeQuest.UNLOCK_UNIT);
		if (listQuestUnlockUnit.Count != 0)
		{
			result.Add(listQuestUnlockUnit[0]);
		}
		
		List<DQuest> listQuestTotalGold = GetListQuestFromType(DataManager.TypeQuest.TOTAL_GOLD);
		if (listQuestTotalGold.Count != 0)
		{
			result.Add(listQuestTotalGold[0]);
		}
		
		List<DQuest> listQuestEscortWave = GetListQuestFromType(DataManager.TypeQuest.ESCORT_WAVE);
		if (listQuestEscortWave.Count != 0)
		{
			result.Add(listQuestEscortWave[0]);
		}

		List<DQuest> listQuestSetEquip = GetListQuestFromType(DataManager.TypeQuest.SET_EQUIPMENT);
		if (listQuestSetEquip.Count != 0)
		{
			result.Add(listQuestSetEquip[0]);
		}

		List<DQuest> listQuestUpgradeSetEquip = GetListQuestFromType(DataManager.TypeQuest.UPGRADE_SET_EQUIPMENT);
		if (listQuestUpgradeSetEquip.Count != 0)
		{
			result.Add(listQuestUpgradeSetEquip[0]);
		}
		return result;
	}

	/// <summary>
	/// Appends every quest of listChild to listParent, keeping their order.
	/// </summary>
	void AddToList(List<DQuest> listParent, List<DQuest> listChild)
	{
		foreach (DQuest quest in listChild)
		{
			listParent.Add(quest);
		}
	}

	/// <summary>
	/// A quest qualifies when it has the given type, is not done, and either has no next quest or
	/// its next quest is not done; results are ordered by id, highest first. Example: quest 1 (no
	/// next) and quest 2 (next 1), both upgrade gun and open, give [2, 1]. Once quest 1 is done,
	/// both drop out: 1 because it is done, 2 because its next quest is.
	/// </summary>
	public List<DQuest> GetListQuestFromType(DataManager.TypeQuest typeQuest)
	{
		var listReturn = from quest in listQuest 
						 where quest.GetNextQuest() != null && quest.GetNextQuest().GetIsDone() == false
						 && quest.GetTypeQuest() == typeQuest && quest.GetIsDone() == false ||
						 quest.GetNextQuest() == null && quest.GetTypeQuest() == typeQuest && quest.GetIsDone() == false
						 orderby quest.GetId() descending select quest;				
		return listReturn.ToList();
	}

	public DQuest GetQuestbyId(int id)
	{
		var result = from quest in listQuest where quest.GetId() == id select quest;		
		// Throws InvalidOperationException when no quest has this id.
		return result.ToList().First();
	}

	/// <summary>
	/// Only 1 maps to jewel; every other number, including unknown ones, gives money.
	/// </summary>
	DataManager.TypeReward GetTypeReward(int num)
	{
		DataManager.TypeReward typeReward = DataManager.TypeReward.MONEY;
		if ( num == 1 )
		{
			typeReward = DataManager.TypeReward.JEWEL;
		}
		return typeReward;
	}
	DataManager.TypeQuest GetTypeQuest(int num)
	{
		// Numbers outside 0..6 fall through to this escort wave default.
		DataManager.TypeQuest typeQuest = DataManager.TypeQuest.ESCORT_WAVE;
		switch(num){
			case 0:
				typeQuest = DataManager.TypeQuest.UPGRADE_GUN;
				break;
			case 1:
				typeQuest = DataManager.TypeQuest.TOTAL_STAR;
				break;
			case 2:
				typeQuest = DataManager.TypeQuest.UNLOCK_UNIT;
				break;
			case 3:
				typeQuest = DataManager.TypeQuest.TOTAL_GOLD;
				break;
			case 4:
				typeQuest = DataManager.TypeQuest.ESCORT_WAVE;
				break;
			case 5:
				typeQuest = DataManager.TypeQuest.SET_EQUIPMENT;
				break;
			case 6:
				typeQuest = DataManager.TypeQuest.UPGRADE_SET_EQUIPMENT;
				break;
		}
		return typeQuest;	
	}
}
