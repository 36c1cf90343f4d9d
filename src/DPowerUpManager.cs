/*
 * Loads power-up definitions from the "powerup" JSON once at construction, then LoadData lets each
 * entry refresh itself through GetData. Lookups are by 1-based position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DPowerUpManager 
{
	private List<DPowerUp> listPowerUp;
	public DPowerUpManager()
	{
		listPowerUp = new List<DPowerUp>();
		LoadDataFromFile();
	}
	public void LoadData()
	{
		foreach (var power in listPowerUp) 
		{
			power.GetData();
		}
	}
	
	public DPowerUp GetPowerUpById(int id)
	{
		// Id n reads index n-1, which assumes ids 1, 2, 3… in file order; other ids throw
		// ArgumentOutOfRangeException.
		return listPowerUp[id-1];
	}

	public List<DPowerUp> GetListPowerUp()
	{
		return listPowerUp;
	}
	
	void LoadDataFromFile()
	{
		string jsonString = DFunction.GetJsonFromFile( "powerup" );		
		Hashtable container = (Hashtable) JsonHelper.JsonDecode( jsonString );
		ArrayList list = container[ "powerUp" ] as ArrayList;
		for ( int i = 0; i < list.Count; i++ ) 
		{
			Hashtable hasInfo = list[ i ] as Hashtable;
			DPowerUp powerUp = ParseToPowerUp( hasInfo );
			listPowerUp.Add( powerUp );
		}
	}
	
	DPowerUp ParseToPowerUp( Hashtable hasInfo )
	{
		// Positional arguments must match the DPowerUp constructor order; missing keys or
		// non-numeric text throw during parsing.
		return new DPowerUp( int.Parse( hasInfo[ "id" ].ToString() ), hasInfo[ "name" ].ToString(), 
		                                 hasInfo[ "description" ].ToString(), hasInfo[ "iconSpriteName" ].ToString(), 
		                                 int.Parse( hasInfo[ "distance" ].ToString() ), float.Parse( hasInfo[ "delay" ].ToString() ), 
		                                 int.Parse( hasInfo[ "money" ].ToString() ), int.Parse( hasInfo[ "requireLv" ].ToString() ) );
	}
}
