/*
 * Loads monster stat entries from the "monster" JSON at construction and serves them by 1-based
 * id. The array is read from the key "monters", spelled exactly that way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DMonsterManager 
{
	private List<DMonster> monsters;

	public DMonsterManager()
	{		
		monsters = new List<DMonster>();
		LoadDataFromFile();		
	}

	public DMonster GetMonsterById(int id)
	{
		// Id n maps to index n-1, so monster ids must run 1, 2, 3… in file order; any id outside
		// 1..Count throws ArgumentOutOfRangeException.
		return monsters[id-1];
	}

	void LoadDataFromFile()
	{
		string jsonString = DFunction.GetJsonFromFile( "monster" );		
		Hashtable container = (Hashtable) JsonHelper.JsonDecode( jsonString );
		ArrayList list = container[ "monters" ] as ArrayList;
		for ( int i = 0; i < list.Count; i++ ) 
		{
			Hashtable hasInfo = list[ i ] as Hashtable;
			DMonster monster = ParseToMonster( hasInfo );
			monsters.Add( monster );
			

		}
	}

	DMonster ParseToMonster( Hashtable hasInfo )
	{
		// Arguments are passed by position, so their order must match the DMonster constructor. A
		// missing key makes ToString throw NullReferenceException, and text that is not a number
		// makes Parse throw FormatException.
		return new DMonster( int.Parse( hasInfo[ "id" ].ToString() ), 
		                                 int.Parse( hasInfo[ "hp" ].ToString() ), 
		                                 int.Parse( hasInfo[ "atk" ].ToString() ), 
		                                 float.Parse( hasInfo[ "delay" ].ToString() ), 
		                                 int.Parse( hasInfo[ "speed" ].ToString() ), 
		                                 int.Parse( hasInfo[ "range" ].ToString() ),
		                                 int.Parse( hasInfo[ "baseExp" ].ToString() ),
		                                 int.Parse( hasInfo[ "baseMoney" ].ToString() ),
		                                 int.Parse( hasInfo[ "stepHp" ].ToString() ), 
		                                 int.Parse( hasInfo[ "stepAtk" ].ToString() ), 
		                                 int.Parse( hasInfo[ "stepExp" ].ToString() ), 
		                                 int.Parse( hasInfo[ "stepMoney" ].ToString() ));
	}
}
