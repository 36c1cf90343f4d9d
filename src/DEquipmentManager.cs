/*
 * Reads equipment and equipment-set definitions from the "equipment" JSON source, then splits the
 * items into helmet, armor and ring lists. The constructor must load sets before items, because
 * each item is linked to its set by GetSetEquipmentById during parsing. The slot lists leave out
 * items whose GetId() is 1, while listEquipment keeps them, so slot lookups and the random shop
 * picks draw from different pools. LoadData must be called afterwards to have each slot item
 * refresh itself through GetData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class DEquipmentManager
{
	List<DEquipment> listRing;
	List<DEquipment> listHelmet;
	List<DEquipment> listArmor;
	List<DSetEquipment> listSetEquip;
	private List<DEquipment> listEquipment;

	public DEquipmentManager()
	{	
		listEquipment = new List<DEquipment>();
		listSetEquip = new List<DSetEquipment>();
		listHelmet = new List<DEquipment>();
		listArmor = new List<DEquipment>();
		listRing = new List<DEquipment>();
		LoadDataSetEquipFromFile();
		LoadDataEquipFromFile();

		// Each filter keeps the slot type and drops id 1; for example GetHelmetById(1) later
		// returns null even when such a helmet was parsed.
		var eHelmet = from equip in listEquipment where equip.GetTypeEquip() == DataManager.TypeEquip.HELMET && equip.GetId() != 1 select equip;
		listHelmet = eHelmet.ToList();
		
		var eArmor = from equip in listEquipment where equip.GetTypeEquip() == DataManager.TypeEquip.ARMOR && equip.GetId() != 1 select equip;
		listArmor = eArmor.ToList();
		
		var eRing = from equip in listEquipment where equip.GetTypeEquip() == DataManager.TypeEquip.RING && equip.GetId() != 1 select equip;
		listRing = eRing.ToList();
	}	

	/// <summary>
	/// Only items in the three slot lists get GetData here, so id-1 items and the set list are not
	/// refreshed.
	/// </summary>
	public void LoadData()
	{
		foreach (DEquipment equip in listRing)
		{
			equip.GetData();
		}
		foreach (DEquipment equip in listHelmet)
		{
			equip.GetData();
		}
		foreach (DEquipment equip in listArmor)
		{
			equip.GetData();
		}		
	}	

	void LoadDataSetEquipFromFile()
	{
		string jsonString = DFunction.GetJsonFromFile( "equipment" );		
		// The root must decode to a Hashtable and the "setEquipment" key must hold an array; a
		// missing key leaves a null list and Count then throws.
		Hashtable container = (Hashtable) JsonHelper.JsonDecode( jsonString );
		ArrayList listJsonSetEquip = container[ "setEquipment" ] as ArrayList;
		for ( int i = 0; i < listJsonSetEquip.Count; i++ ) 
		{
			Hashtable hasInfo = listJsonSetEquip[ i ] as Hashtable;
			DSetEquipment setEquip = ParseToSetEquipment( hasInfo );
			listSetEquip.Add( setEquip );
		}
	}
		
	void LoadDataEquipFromFile()
	{
		string jsonString = DFunction.GetJsonFromFile( "equipment" );		
		Hashtable container = (Hashtable) JsonHelper.JsonDecode( jsonString );
		// Sets are already in listSetEquip at this point, which ParseToEquipment depends on.
		ArrayList list = container[ "equipment" ] as ArrayList;
		for ( int i = 0; i < list.Count; i++ ) 
		{
			Hashtable hasInfo = list[ i ] as Hashtable;
			DEquipment equipment = ParseToEquipment( hasInfo );
			listEquipment.Add( equipment );	
		}
	}

	DSetEquipment ParseToSetEquipment( Hashtable hasInfo )
	{
		// Hashtable keys are case-sensitive, so the JSON must spell "typeBonus" and
		// "numeralBornus" exactly as written here.
		DataManager.TypeBonus typeBonus = DFunction.GetTypeBonus( int.Parse( hasInfo[ "typeBonus" ].ToString() ) );	
		return new DSetEquipment( int.Parse( hasInfo[ "id" ].ToString() ), 
		                                         float.Parse( hasInfo[ "numeralBornus" ].ToString() ), typeBonus );	
	}
	/// <summary>
	/// Each field goes through ToString and int.Parse or float.Parse, so a missing key throws
	/// NullReferenceException and a non-numeric value throws FormatException. The bonus key here is
	/// lowercase "typebonus", and the "setEquipment" value is read twice: as the first constructor
	/// argument and to fetch the set object.
	/// </summary>
	DEquipment ParseToEquipment( Hashtable hasInfo )
	{
		DataManager.TypeBonus typeBonus = DFunction.GetTypeBonus( int.Parse( hasInfo[ "typebonus" ].ToString() ) );	
		DataManager.TypeEquip typeEquip = DFunction.GetTypeEquip( int.Parse( hasInfo[ "typeEquip" ].ToString() ) );	
		return new DEquipment( int.Parse( hasInfo[ "setEquipment" ].ToString() ), 
		                                             hasInfo[ "name" ].ToString(), hasInfo[ "description" ].ToString(), 
		                                               hasInfo[ "spriteName" ].ToString(), hasInfo[ "iconSpriteName" ].ToString(), 
		                                         int.Parse( hasInfo[ "money" ].ToString() ), int.Parse( hasInfo[ "jewel" ].ToString() ), 
		                                         int.Parse( hasInfo[ "moneyBaseUpgrade" ].ToString() ), 
		                                         typeEquip, typeBonus, float.Parse( hasInfo[ "upStep" ].ToString() ),
		                                         float.Parse( hasInfo[ "numeralBonusBase" ].ToString() ), GetSetEquipmentById( int.Parse( hasInfo[ "setEquipment" ].ToString() ) ));	
	}

	public List<DEquipment> GetListRing()
	{
		return this.listRing;
	}
	//dau
	public List<DEquipment> GetListHelmet()
	{
		return this.listHelmet;
	}
	//giap
	public List<DEquipment> GetListArmor()
	{
		return this.listArmor;
	}
	public List<DSetEquipment> GetListSetEquipment()
	{
		return this.listSetEquip;
	}		

	/// <summary>
	/// Returns the first ring with a matching id, or null when none matches.
	/// </summary>
	public DEquipment GetRingById( int id )
	{
		IEnumerable<DEquipment> result = from r in listRing where r.GetId() == id select r;	
		if ( result.Count() != 0 ) return result.ToList().First();
		return null;
	}	

	public DEquipment GetHelmetById( int id )
	{
		IEnumerable<DEquipment> result = from r in listHelmet where r.GetId() == id select r;	
		if ( result.Count() != 0 ) return result.ToList().First();
		return null;
	}	

	public DEquipment GetArmorById( int id )
	{
		IEnumerable<DEquipment> result = from r in listArmor where r.GetId() == id select r;	
		if ( result.Count() != 0 ) return result.ToList().First();
		return null;
	}		

	/// <summary>
	/// Positional lookup: a set id n is read from index n-1, so set ids must run 1, 2, 3… in file
	/// order; id 0 or an id past the count throws ArgumentOutOfRangeException.
	/// </summary>
	public DSetEquipment GetSetEquipmentById( int id )
	{	
		return this.listSetEquip[ id - 1 ];
	}

	/// <summary>
	/// Candidates are all parsed items still at level 0 with a nonzero money price; the integer
	/// Random.Range excludes its upper bound, so with 3 candidates the index is 0, 1 or 2. Returns
	/// null when none qualify.
	/// </summary>
	public DEquipment GetRandomItemMoney()
	{
		IEnumerable<DEquipment> result = from item in listEquipment where item.GetCurrentLv() == 0 && item.GetMoneyPrice() != 0 select item;
		
		if ( result.Count() != 0 )
		{
			int index = UnityEngine.Random.Range( 0, result.Count() );		
			return result.ToList()[ index ];
		}		
		
		return null;		
	}

	/// <summary>
	/// Same draw as GetRandomItemMoney but filtered on a nonzero jewel price.
	/// </summary>
	public DEquipment GetRandomItemJewel()
	{
		IEnumerable<DEquipment> result = from item in listEquipment where item.GetCurrentLv() == 0 && item.GetJewelPrice() != 0 select item;
		
		if ( result.Count() != 0 )
		{
			int index = UnityEngine.Random.Range( 0, result.Count() );
			return result.ToList()[ index ];
		}		
		
		return null;
	}

	public List<DEquipment> GetListEquipment()
	{
		return this.listEquipment;
	}

	/// <summary>
	/// Sorts helmets by their maximum bonus, highest first, and reads the top one; First throws
	/// InvalidOperationException if the helmet list is empty.
	/// </summary>
	public float GetMaxHpBonus()
	{
		var uMaxHP = from u in listHelmet orderby u.GetMaxNumeralBonus() descending select u;
		return uMaxHP.ToList().First().GetMaxNumeralBonus();
	}
	/// <summary>
	/// Same as GetMaxHpBonus but over the armor list.
	/// </summary>
	public float GetMaxDefBonus()
	{
		var uMaxDef = from u in listArmor orderby u.GetMaxNumeralBonus() descending select u;
		return uMaxDef.ToList().First().GetMaxNumeralBonus();
	}
}
