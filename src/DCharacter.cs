/*
 * Holds the player character's base stats, level, currency and equipped gear. The constructor
 * reads base stats from the mainCharacter JSON. LoadData then restores progress and equipment ids
 * from DataManager storage under the char_ prefix, resolving ids through the weapon, equipment and
 * powerup managers. PrepareForBattle copies the base stats into the tmp fields and adds armor,
 * helmet, full-set, ring and skill bonuses. The stat getters return those tmp values, so LoadData
 * must run before PrepareForBattle, and both must run before the getters are meaningful. Every
 * setter and currency change writes through to storage at once.
 */
using UnityEngine;
using System.Collections;

public class DCharacter
{
	/// <summary>
	/// Prepended to every storage key used here, giving keys like char_money. The save-time key
	/// becomes char__savetime.
	/// </summary>
	public const string prefix = "char_";

	private int currentlevel;
	private int currentExp;
	private int money;
	/// <summary>
	/// Grows with every PlusMoney and is never lowered by MinusMoney, so it counts all money ever
	/// earned.
	/// </summary>
	private int totalMoneyReward;
	private int jewel;
	private int hp;
	private int def;
	private int leadership;
	/// <summary>
	/// Bonuses lower this value: CalNumeral and skill 9 subtract from its battle copy. The same
	/// holds for incrEnergy with skill 8.
	/// </summary>
	private float incrLeadership;
	private int energy;
	private float incrEnergy;
	private int speed;
	private int auraDistance;
	private float auraAtk;
	private float auraSpeed;
	private float auraHp;
	private float bonusExp;
	private float bonusMoney;
	private bool isUnlockRing2;
	private int priceUnlockRing2;
	
	/// <summary>
	/// Three weapon slots, indices 0 to 2, where null means empty.
	/// </summary>
	private DWeapon[] arrWeapon;// weapon0
	private DEquipment helmet;// helmet
	private DEquipment armor;//armor
	private DEquipment ring1;// ring1
	private DEquipment ring2;// ring2
	private DPowerUp powerUp1;// powerup1
	private DPowerUp powerUp2;// powerp2
	
	private DSkillManager skillManager;
	
	//temp 
	private int tmpDef;
	/// <summary>
	/// Battle values that PrepareForBattle rebuilds from the base field of the same stat plus
	/// bonuses. The public stat getters return these rather than the base fields.
	/// </summary>
	private int tmpHp;
	private int tmpLeadership;
	private int tmpEnergy;
	private float tmpIncrLeadership;
	private float tmpIncrEnergy;
	private int tmpSpeed;
	private int tmpAuraDistance;
	private float tmpAuraAtk;
	private float tmpAuraHp;
	private float tmpAuraSpd;
	private float tmpBonusMoney;
	private float tmpBonusExp;
	
	/// <summary>
	/// True when armor, helmet and at least one ring share one set. The next two fields then hold
	/// that set's bonus type and amount.
	/// </summary>
	private bool isFullSet;
	private DataManager.TypeBonus fullsetTypeBonus;
	private float fullsetBonus;
	
	/// <summary>
	/// Assigned by SetSaveTime only. GetSaveTime reads storage instead of this field.
	/// </summary>
	private System.DateTime saveTime;

	/// <summary>
	/// Only base stats are read here. Progress and equipment need LoadData, and stat getters return
	/// 0 until PrepareForBattle runs.
	/// </summary>
	public DCharacter ()
	{
		LoadDataFromFile();
	}
	
	private void LoadDataFromFile() {
		// The JSON must have a top-level mainCharacter array, and only its first entry is used. A
		// missing key or unparsable number throws during parsing.
		string json = DFunction.GetJsonFromFile("mainCharacter");
		Hashtable res = (Hashtable)JsonHelper.JsonDecode(json);
		ArrayList arrMainCharacter = res["mainCharacter"] as ArrayList;
		Hashtable hasInfo = arrMainCharacter[0] as Hashtable;
		ParseToCharacter(hasInfo);
	}	
	
	private void ParseToCharacter(Hashtable hasInfo) {
		hp = int.Parse(hasInfo["hp"].ToString());
		def = int.Parse(hasInfo["def"].ToString());
		leadership = int.Parse(hasInfo["leadership"].ToString());
		incrLeadership = float.Parse(hasInfo["incrLeadership"].ToString());
		energy = int.Parse(hasInfo["energy"].ToString());
		incrEnergy = float.Parse(hasInfo["incrEnergy"].ToString());
		speed = int.Parse(hasInfo["speed"].ToString());
		auraDistance = int.Parse(hasInfo["auraDistance"].ToString());
		auraAtk = float.Parse(hasInfo["auraAtk"].ToString());
		auraSpeed = float.Parse(hasInfo["auraSpeed"].ToString());
		auraHp = float.Parse(hasInfo["auraHp"].ToString());
		bonusExp = float.Parse(hasInfo["bonusExp"].ToString());
		bonusMoney = float.Parse(hasInfo["bonusMoney"].ToString());		
		priceUnlockRing2 = int.Parse(hasInfo["priceUnlockRing2"].ToString());
	}
	
	public void LoadData() {
		// The skill manager is created here, so PrepareForBattle needs LoadData to have run first.
		skillManager = new DSkillManager();
		skillManager.LoadData();
		
		money = DataManager.GetIntData(prefix + "money", 0);
		totalMoneyReward = DataManager.GetIntData(prefix + "total_money_reward", 0);
		jewel = DataManager.GetIntData(prefix + "jewel", 0);
		currentlevel = DataManager.GetIntData (prefix + "level", 1);
		currentExp = DataManager.GetIntData (prefix + "exp", 0);
		
		// Slot 0 defaults to weapon id 1 and slots 1 and 2 default to empty. A stored 0 always
		// means an empty slot.
		arrWeapon = new DWeapon[3];
		for (int i = 0; i < 3; i++) {
			int id;
			if (i == 0) {
				id = DataManager.GetIntData(prefix + "wslot" + i, 1);
			} else {
				id = DataManager.GetIntData(prefix + "wslot" + i, 0);				
			}
			if (id == 0) {
				arrWeapon[i] = null;
			} else {
				arrWeapon[i] = DataManager.weaponManager.GetWeaponById(id);
			}
		}
		
		// Each equipment and powerup slot follows the same rule: 0 in storage means nothing
		// equipped, and any other value is looked up by id.
		int idarmor = DataManager.GetIntData(prefix + "armorslot", 0);
		if (idarmor == 0) {
			armor = null;
		} else {
			armor = DataManager.equipmentManager.GetArmorById(idarmor);
		}
		
		int idhelmet = DataManager.GetIntData(prefix + "helmetslot", 0);
		if (idhelmet == 0) {
			helmet = null;
		} else {
			helmet = DataManager.equipmentManager.GetHelmetById(idhelmet);
		}
		
		int idring1 = DataManager.GetIntData(prefix + "ring1slot", 0);
		if (idring1 == 0) {
			ring1 = null;
		} else {
			ring1 = DataManager.equipmentManager.GetRingById(idring1);
		}
		
		// ring2 is read only once its slot is unlocked. While locked it stays null, even if an id
		// was stored.
		isUnlockRing2 = DataManager.GetBoolData(prefix + "isunlockedring", false);
		if (isUnlockRing2) {
			int idring2 = DataManager.GetIntData(prefix + "ring2slot", 0);
			if (idring2 == 0) {
				ring2 = null;
			} else {
				ring2 = DataManager.equipmentManager.GetRingById(idring2);
			}
		} else {
			ring2 = null;
		}
		
		
		int idpw1 =  DataManager.GetIntData(prefix + "pwslot1", 0);
		if (idpw1 == 0) {
			powerUp1 = null;
		} else {
			powerUp1 = DataManager.powerupManager.GetPowerUpById(idpw1);
		}
		
		int idpw2 =  DataManager.GetIntData(prefix + "pwslot2", 0);
		if (idpw2 == 0) {
			powerUp2 = null;
		} else {
			powerUp2 = DataManager.powerupManager.GetPowerUpById(idpw2);
		}
		
		// The same full-set test as isFullSetEquipment. If armor, helmet and ring2 are from set A
		// but ring1 is from set B, the ring1 test fails and the ring2 test succeeds. The bonus
		// always comes from the armor's set.
		if (armor != null && helmet != null) {
			if (ring1 != null) {
				if ((armor.GetSetEquipment() == (helmet.GetSetEquipment())) && ((helmet.GetSetEquipment() == ring1.GetSetEquipment()))) {
					isFullSet = true;
					fullsetTypeBonus = armor.GetSetEquipment().GetTypeBonus();
					fullsetBonus = armor.GetSetEquipment().GetNumeralBonus();
				}
			}
			if (!isFullSet) {
				if (ring2 != null) {
					if ((armor.GetSetEquipment() == (helmet.GetSetEquipment())) && ((helmet.GetSetEquipment() == ring2.GetSetEquipment()))) {
						isFullSet = true;
						fullsetTypeBonus = armor.GetSetEquipment().GetTypeBonus();
						fullsetBonus = armor.GetSetEquipment().GetNumeralBonus();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds every battle stat from its base value, so calling this again does not stack
	/// bonuses. The full-set state is recomputed first so removed pieces stop counting.
	/// </summary>
	public void PrepareForBattle() {
		isFullSetEquipment();
		
		tmpDef = def;
		tmpLeadership = leadership;
		tmpHp = hp;
		tmpEnergy = energy;
		tmpAuraSpd = auraSpeed;
		tmpSpeed = speed ;
		tmpBonusExp = bonusExp;
		tmpBonusMoney = bonusMoney;
		tmpAuraAtk = auraAtk;
		tmpAuraDistance = auraDistance;
		tmpAuraHp = auraHp;
		tmpIncrEnergy = incrEnergy;
		tmpIncrLeadership = incrLeadership;
		// Armor always adds to defense and helmet to HP, whatever their bonus type, and the int
		// cast drops the fraction: a bonus of 5.7 adds 5.
		if (armor != null) {
			tmpDef += (int)armor.GetNumeralBonus();
		}
		if (helmet != null) {
			tmpHp += (int)helmet.GetNumeralBonus();
		}
		
		if (isFullSet) {
			CalNumeral(fullsetTypeBonus, fullsetBonus);
		}
		
		if (ring1 != null) {
			CalNumeral(ring1.GetTypeBonus(), ring1.GetNumeralBonus());
		}
		if (ring2 != null) {
			CalNumeral(ring2.GetTypeBonus(), ring2.GetNumeralBonus());
		}
		
		// Skills are looked up by fixed id. Ids 1 and 2 raise the exp and money bonuses, 3 to 7
		// raise HP, speed, defense, energy and leadership, and 10 to 13 raise aura speed, HP,
		// attack and distance.
		tmpBonusExp +=  skillManager.GetSkillById(1).GetNumeralBonus();
		tmpBonusMoney +=  skillManager.GetSkillById(2).GetNumeralBonus();
		
		tmpHp += (int)skillManager.GetSkillById(3).GetNumeralBonus();
		tmpSpeed += (int)skillManager.GetSkillById(4).GetNumeralBonus();
		tmpDef += (int)skillManager.GetSkillById(5).GetNumeralBonus();
		tmpEnergy += (int)skillManager.GetSkillById(6).GetNumeralBonus();
		tmpLeadership += (int)skillManager.GetSkillById(7).GetNumeralBonus(); 
		
		tmpAuraSpd += skillManager.GetSkillById(10).GetNumeralBonus();
		tmpAuraHp += skillManager.GetSkillById(11).GetNumeralBonus();
		tmpAuraAtk += skillManager.GetSkillById(12).GetNumeralBonus();
		tmpAuraDistance += (int)skillManager.GetSkillById(13).GetNumeralBonus();
		
		// Skills 8 and 9 lower the increment values instead of raising them, the same way
		// CalNumeral treats INCR_ENERGY and INCR_LEADERSHIP.
		tmpIncrEnergy -= skillManager.GetSkillById(8).GetNumeralBonus();
		tmpIncrLeadership -= skillManager.GetSkillById(9).GetNumeralBonus();
		
	}
	
	/// <summary>
	/// Applies one bonus to the tmp stat its type names, and a type not listed changes nothing.
	/// Integer stats drop the fraction, and the increment types subtract. For example, (HP, 12.9)
	/// adds 12 to tmpHp, and (INCR_ENERGY, 0.5) turns 2.0 into 1.5.
	/// </summary>
	private void CalNumeral (DataManager.TypeBonus typebonus, float numeral) {
		if (typebonus == DataManager.TypeBonus.DEF) {
			tmpDef += (int)numeral; 
		}
		
		if (typebonus == DataManager.TypeBonus.HP) {
			tmpHp += (int)numeral;
		}
		
		if (typebonus == DataManager.TypeBonus.LEADERSHIP) {
			tmpLeadership += (int)numeral; 
		}
		
		if (typebonus == DataManager.TypeBonus.ENERGY) {
			tmpEnergy += (int)numeral; 
		}
		
		if (typebonus == DataManager.TypeBonus.INCR_ENERGY) {
			tmpIncrEnergy -= numeral; 
		}
		
		if (typebonus == DataManager.TypeBonus.INCR_LEADERSHIP) {
			tmpIncrLeadership -= numeral; 
		}
		
		if (typebonus == DataManager.TypeBonus.SPEED) {
			tmpSpeed += (int)numeral; 
		}
		
		if (typebonus == DataManager.TypeBonus.AURA_ATK) {
			tmpAuraAtk += numeral; 
		}
		
		if (typebonus == DataManager.TypeBonus.AURA_HP) {
			tmpAuraHp += numeral; 
		}
		
		if (typebonus == DataManager.TypeBonus.AURA_SPEED) {
			tmpAuraSpd += numeral; 
		}
		
		if (typebonus == DataManager.TypeBonus.BONUS_EXP) {
			tmpBonusExp += numeral; 
		}
		
		if (typebonus == DataManager.TypeBonus.BONUS_MONEY) {
			tmpBonusMoney += numeral; 
		}
	}
	
	/// <summary>
	/// Decided afresh from what is worn, as LoadData does: ring1 is tried first, then ring2.
	/// </summary>
	public bool isFullSetEquipment () {
		// Reset first so that removing a piece clears an earlier match. The cached type and amount
		// keep their old values but are used only while isFullSet is true.
		isFullSet = false;
		if (armor != null && helmet != null) {
			if (ring1 != null) {
				if ((armor.GetSetEquipment() == (helmet.GetSetEquipment())) && ((helmet.GetSetEquipment() == ring1.GetSetEquipment()))) {
					isFullSet = true;
					fullsetTypeBonus = armor.GetSetEquipment().GetTypeBonus();
					fullsetBonus = armor.GetSetEquipment().GetNumeralBonus();
				}
			}
			if (!isFullSet) {
				if (ring2 != null) {
					if ((armor.GetSetEquipment() == (helmet.GetSetEquipment())) && ((helmet.GetSetEquipment() == ring2.GetSetEquipment()))) {
						isFullSet = true;
						fullsetTypeBonus = armor.GetSetEquipment().GetTypeBonus();
						fullsetBonus = armor.GetSetEquipment().GetNumeralBonus();
					}
				}	
			}
		}
		return isFullSet;
	}
	
	#region combat
	/// <summary>
	/// slot is 1-based, from 1 to 3, and an empty slot gives 0 damage.
	/// </summary>
	public int GetDamage(int slot)
	{
		int damage = 0;
		
		if (arrWeapon[slot - 1] != null)
		{
			damage += arrWeapon[slot - 1].GetDamage();
		}		

		return damage;
	}

	
	/// <summary>
	/// Incoming damage minus battle defense, with a floor of 1. Damage 10 against defense 12 still
	/// costs 1 HP, and against defense 4 it costs 6.
	/// </summary>
	public int GetLoseHp(int damage)
	{
		int lostHp = damage - tmpDef;
		if (lostHp <= 0) {
			lostHp = 1;
		}
		return lostHp;
	}
	#endregion


	public int GetLv()
	{
		return currentlevel;
	}

	/// <summary>
	/// Saves exp too, because PlusCurrentExp has already reduced currentExp before calling this.
	/// </summary>
	public int UpLv()
	{
		currentlevel++;
		DataManager.SetIntData(prefix + "level", currentlevel);
		DataManager.SetIntData(prefix + "exp", currentExp);
		return currentlevel;
	}

	/// <summary>
	/// Checks, without changing anything, whether adding exp would reach the threshold for the
	/// current level.
	/// </summary>
	public bool IsCanUpLevel (int exp) {
		return (currentExp + exp >= GetExpToUpLevel());
	}
	
	public int GetCurrentExp()
	{
		return currentExp;
	}
	
	/// <summary>
	/// At most one level is gained per call, and the excess is kept. At level 1 with 0 exp, adding
	/// 100 reaches the 90 threshold, which leaves 10 exp at level 2.
	/// </summary>
	public bool PlusCurrentExp(int exp) {
		currentExp += exp;
		int expToUpLevel = GetExpToUpLevel();
		if (currentExp >= expToUpLevel) {
			currentExp = currentExp - expToUpLevel;
			UpLv();
			DataManager.SetIntData(prefix + "exp", currentExp);
			return true;
		}
		DataManager.SetIntData(prefix + "exp", currentExp);
		return false;
	}

	public int GetMoney()
	{
		return money;
	}

	public int GetTotalMoneyReward() {
		return totalMoneyReward;
	}
	
	/// <summary>
	/// Also adds to the all-time total, and both values are saved.
	/// </summary>
	public int PlusMoney(int amount)
	{
		money += amount;
		totalMoneyReward += amount;
		DataManager.SetIntData(prefix + "money", money);
		DataManager.SetIntData(prefix + "total_money_reward", totalMoneyReward);
		return money;
	}
	
	/// <summary>
	/// When the balance is too low, nothing changes and the unchanged balance is returned. The same
	/// rule holds for MinusJewel.
	/// </summary>
	public int MinusMoney(int amount)
	{
		if (money >= amount) {
			money -= amount;
			DataManager.SetIntData(prefix + "money", money);
		}
		return money;
	}

	public int GetJewel()
	{
		return jewel;
	}

	public int PlusJewel(int amount)
	{
		jewel += amount;
		DataManager.SetIntData(prefix + "jewel", jewel);
		return jewel;
	}
	
	public int MinusJewel(int amount)
	{
		if (jewel >= amount) {
			jewel -= amount;
			DataManager.SetIntData(prefix + "jewel", jewel);
		}
		return jewel;
	}
	
	/// <summary>
	/// These getters return the battle value from PrepareForBattle, not the base stat.
	/// </summary>
	public int GetDef()
	{
		return tmpDef;
	}

	public int GetHp()
	{
		return tmpHp;
	}
	
	public int GetLeadership()
	{
		return tmpLeadership;
	}

	public float GetIncrLeadership()
	{
		return tmpIncrLeadership;
	}

	public int GetEnergy()
	{
		return tmpEnergy;
	}
	
	public float GetIncrEnergy()
	{
		return tmpIncrEnergy;
	}
	
	public int GetSpeed()
	{
		return tmpSpeed;
	}

	public float GetAuraDistance()
	{
		return tmpAuraDistance;
	}

	public float GetAuraAtk()
	{
		return tmpAuraAtk;
	}

	public float GetAuraSpeed()
	{
		return tmpAuraSpd;
	}

	public float GetAuraHp()
	{
		return tmpAuraHp;
	}

	public float GetBonusMoney()
	{
		return tmpBonusMoney;
	}

	public float GetBonusExp()
	{
		return tmpBonusExp;
	}
	
	public bool GetUnlockRing2 () {
		return isUnlockRing2;
	}
	
	/// <summary>
	/// Only marks the slot as unlocked and saves that. No price is deducted here.
	/// </summary>
	public void UnlockRing2 () {
		isUnlockRing2 = true;
		DataManager.SetBoolData(prefix + "isunlockedring", isUnlockRing2);
	}
	
	public int GetPriceUnlockRing2 () {
		return priceUnlockRing2;
	}
	
	#region set weapon

	/// <summary>
	/// Returns the live array, so changes made through it alter the equipped weapons without saving
	/// them.
	/// </summary>
	public DWeapon[] GetArrWeapon()
	{
		return this.arrWeapon;
	}
	
	/// <summary>
	/// 1-based like GetDamage, so slot 1 reads index 0.
	/// </summary>
	public DWeapon GetWeapon(int slot)
	{
		return arrWeapon[slot-1];
	}
	
	/// <summary>
	/// Here slot is the array index from 0 to 2 and also the key suffix, matching the wslot0 to
	/// wslot2 keys LoadData reads. weapon must not be null, since its id is saved.
	/// </summary>
	public void SetWeapon(int slot, DWeapon weapon)
	{
		this.arrWeapon[slot] = weapon;
		DataManager.SetIntData(prefix + "wslot" + slot, weapon.GetId());
	}
	
	public void UnequipWeapon(int slot)
	{
		arrWeapon[slot] = null;
		DataManager.SetIntData(prefix + "wslot" + slot, 0);
	}
	#endregion

	#region set helmet

	public DEquipment GetHelmet()
	{
		return helmet;
	}

	/// <summary>
	/// The argument must not be null because its id is saved. Clearing a slot goes through the
	/// matching Unequip method, which stores 0. The same holds for armor, rings and powerups.
	/// </summary>
	public void SetHelmet(DEquipment helmet)
	{
		this.helmet = helmet;
		DataManager.SetIntData(prefix + "helmetslot", helmet.GetId());
	}

	public void UnequipHelmet()
	{
		this.helmet = null;
		DataManager.SetIntData(prefix + "helmetslot", 0);
	}
	#endregion

	#region set armor

	public DEquipment GetArmor()
	{
		return armor;
	}

	public void SetArmor(DEquipment armor)
	{
		this.armor = armor;
		DataManager.SetIntData(prefix + "armorslot", armor.GetId());
	}
	
	public void UnequipArmor()
	{
		this.armor = null;
		DataManager.SetIntData(prefix + "armorslot", 0);
	}
	#endregion

	#region set ring
	
	public void SetRing1(DEquipment ring1) {
		this.ring1 = ring1;
		DataManager.SetIntData(prefix + "ring1slot", ring1.GetId());
	}

	public DEquipment GetRing1() {
		return ring1;
	}
	
	public void UnequipRing1() {
		this.ring1 = null;
		DataManager.SetIntData(prefix + "ring1slot", 0);
	}	

	public DEquipment GetRing2() {
		return this.ring2;
	}
	
	/// <summary>
	/// Does not check isUnlockRing2, and LoadData ignores a stored ring2 while the slot is locked.
	/// </summary>
	public void SetRing2(DEquipment ring2) {
		this.ring2 = ring2;
		DataManager.SetIntData(prefix + "ring2slot", ring2.GetId());
	}
	
	public void UnequipRing2() {
		this.ring2 = null;
		DataManager.SetIntData(prefix + "ring2slot", 0);
	}
	#endregion

	#region powerup1

	public DPowerUp GetPowerUp1()
	{
		return powerUp1;
	}

	public void SetPowerUp1(DPowerUp powerup)
	{
		this.powerUp1 = powerup;
		DataManager.SetIntData(prefix + "pwslot1", powerup.GetId());
	}

	public void UnequipPowerUp1()
	{
		this.powerUp1 = null;
		DataManager.SetIntData(prefix + "pwslot1", 0);
	}
	#endregion

	#region powerup2

	public DPowerUp GetPowerUp2()
	{
		return powerUp2;
	}
	
	public void SetPowerUp2(DPowerUp powerup)
	{
		this.powerUp2 = powerup;
		DataManager.SetIntData(prefix + "pwslot2", powerup.GetId());
	}
	
	public void UnequipPowerUp2()
	{
		this.powerUp2 = null;
		DataManager.SetIntData(prefix + "pwslot2", 0);
	}
	#endregion
	
	#region skill manager
	public DSkillManager GetSkillManager() {
		return this.skillManager;
	}
	#endregion

	/// <summary>
	/// Starts at 90 and grows once for each i below the current level, truncating each step. i = 0
	/// adds nothing, 1 to 9 add 60%, 10 to 14 add 50%, and the rate falls in steps to 1% from 50.
	/// Level 1 needs 90, level 2 needs 144, and level 3 needs 230.
	/// </summary>
	public int GetExpToUpLevel() {
		int exp = 90;
		for (int i = 0; i < currentlevel; i++) {
			if (i >= 50) {
				exp += (int)(exp * 0.01);
			} else			
			if (i >= 45) {
				exp += (int)(exp * 0.03);
			} else 
			if (i >= 40) {
				exp += (int)(exp * 0.04);
			} else 
			if (i >= 35) {
				exp += (int)(exp * 0.05);
			} else 
			if (i >= 30) {
				exp += (int)(exp * 0.1);
			} else 
			if (i >= 25) {
				exp += (int)(exp * 0.2);
			} else // cao
			if (i >= 20) {
				exp += (int)(exp * 0.3);
			} else 
			if (i >= 15) {
				exp += (int)(exp * 0.4);
			} else
			if (i >= 10) {
				exp += (int)(exp * 0.5);
			} else 
			if (i >= 1) {
				exp += (int)(exp * 0.6);
			}
		}
		return exp;
	}
	
	public System.DateTime GetSaveTime () {
		// The stored form is day, month and year joined by commas, parsed back in reverse order
		// into a midnight DateTime. When nothing is stored yet, yesterday's date is saved and
		// returned.
		string stime = DataManager.GetStringData(prefix + "_savetime", null);
		if (stime != null) {
			string[] dayMonthYear = stime.Split(new char[]{','});
			return new System.DateTime(int.Parse(dayMonthYear[2]), int.Parse(dayMonthYear[1]), int.Parse(dayMonthYear[0]), 0, 0, 0);
		} else {
			System.DateTime date = System.DateTime.Today.AddDays(-1);
			string save = date.Day + "," + date.Month + "," + date.Year;
			DataManager.SetStringData(prefix + "_savetime", save);
			return date;
		}
	}
	
	public void SetSaveTime () {
		
		Debug.Log("save date");
		// Only the date part is kept, written in the same day,month,year form that GetSaveTime
		// parses.
		System.DateTime today = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 0,0,0);
		this.saveTime = today;
		string save = today.Day + "," + today.Month + "," + today.Year;
		DataManager.SetStringData(prefix + "_savetime", save);
	}
	public bool CheckDoneTuTorial() {
		// Each scene has its own flag under char_tutorial plus the loaded scene name, and any
		// nonzero value counts as done.
		int value = DataManager.GetIntData (DCharacter.prefix + "tutorial" + Application.loadedLevelName, 0);
		
		if (value == 0) {
			return false;
		} else {
			return true;
		}
	}

	public void DoneTutorial() {
		// Nothing is recorded in MainScene. Finishing in Ingame also marks the MainScene tutorial
		// done.
		if (Application.loadedLevelName.Equals ("MainScene")) {
			return;
		}
		if (Application.loadedLevelName.Equals ("Ingame")) {
			DataManager.SetIntData (DCharacter.prefix + "tutorialMainScene", 1);
		}
		DataManager.SetIntData (DCharacter.prefix + "tutorial" + Application.loadedLevelName, 1);
	}

	public void ResetTutorial() {
		// Clears the flags for these four scene names only, so any other scene's flag keeps its
		// value.
		DataManager.SetIntData (prefix + "tutorialEquipment", 0);
		DataManager.SetIntData (prefix + "tutorialIngame", 0);
		DataManager.SetIntData (prefix + "tutorialMainScene", 0);
		DataManager.SetIntData (prefix + "tutorialUnit", 0);
	}

	/// <summary>
	/// Written straight to storage with no cached field. GetCountDaily returns 0 until a count has
	/// been set.
	/// </summary>
	public void SetCountDaily(int count) {
		DataManager.SetIntData (prefix + "_countdaily", count);
	}
	
	public int GetCountDaily () {
		return DataManager.GetIntData (prefix + "_countdaily", 0);
	}
}
