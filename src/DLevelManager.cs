/*
 * Builds a fixed table of 60 levels (5 packs of 12), restores progress from DataManager keys in
 * LoadData, and advances the current level until the last one, where a finish flag is saved
 * instead. The current level stays 1-based within 1..60.
 */
using UnityEngine;
using System.Collections.Generic;

public class DLevelManager
{
	public const int amountLevelInPack = 12;
	public const int amountPack = 5;
	private List<DLevel> levels;
	private int curLevel;
	private int countTimeSuccessEscort;
	private int isFinishGame;

	public DLevelManager()
	{
		levels = new List<DLevel>();

		int amountLevel = amountPack * amountLevelInPack;
		for (int i = 0; i < amountLevel; i++)
		{
			// Level number is i+1 and pack is i/12+1, so i=11 gives level 12 in pack 1 and i=12
			// gives level 13 in pack 2.
			DLevel level = new DLevel(i+1, i/amountLevelInPack + 1, DLevel.GameMode.Null);
			levels.Add(level);
		}
	}

	public void LoadData()
	{
		foreach (DLevel level in levels)
		{
			level.LoadData();
		}
		curLevel = DataManager.GetIntData("curLevel", 1);
		countTimeSuccessEscort = DataManager.GetIntData("countTimeSuccessEscort", 0);
		isFinishGame = DataManager.GetIntData("m_finishgame", 0);
	}
	public void NextLevel()
	{
		// At level 60 the counter does not advance; only the finish flag is stored.
		if (curLevel == levels.Count)
		{
			isFinishGame = 1;
			DataManager.SetIntData("m_finishgame", isFinishGame);
			return;
		}
		curLevel++;
		DataManager.SetIntData("curLevel",curLevel);
	}
	public DLevel GetLevel(int level)
	{
		return levels[level-1];
	}
	public DLevel GetCurrentLevel()
	{
		return levels[curLevel-1];
	}
	public int GetCurrentPack()
	{
		// For curLevel 13: (13-1)/12+1 = 2.
		return (curLevel-1) / amountLevelInPack + 1;
	}
	public List<DLevel> GetListLevel()
	{
		return levels;
	}
	public int GetTotalStar()
	{
		int star = 0;
		// Sums stars of levels 1 through curLevel, including the current one.
		for(int i = 0; i < curLevel; i++)
		{
			star += levels[i].GetStar();
		}
		return star;
	}
	public int GetCountTimeSuccessedEscort()
	{
		return countTimeSuccessEscort;
	}
	public void PlusCountTimeSuccessEscort()
	{
		countTimeSuccessEscort++;
		DataManager.SetIntData("countTimeSuccessEscort", countTimeSuccessEscort);
	}
	public bool IsFinishGame()
	{
		return isFinishGame > 0;
	}
}
