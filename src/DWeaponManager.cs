/*
 * Reads the weapons from the "weapon" JSON file once, in the constructor, into a list in file
 * order, and looks an id up as index id - 1. LoadData calls GetData on each weapon. The four
 * Get…Max methods each scan every weapon for the largest value of one stat, starting from 0, so an
 * empty list gives 0.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The weapons of the "weapon" data file; ids run 1, 2, 3… in file order (12 is the laser, 13
/// the flame gun).
/// </summary>
public class DWeaponManager {

	private List<DWeapon> listWeapon;

	public DWeaponManager() {
		listWeapon = new List<DWeapon>();
		Hashtable container = (Hashtable)JsonHelper.JsonDecode(DFunction.GetJsonFromFile("weapon"));
		foreach (Hashtable h in (ArrayList)container["weapon"]) {
			// typeWeapon is cast from its number without a range check, so a value that no member
			// of DWeapon.TypeWeapon names still passes. Any missing key or unparsable number
			// throws and stops the load.
			listWeapon.Add(new DWeapon(int.Parse(h["id"].ToString()), h["name"].ToString(), h["description"].ToString(),
			                           h["spriteName"].ToString(), int.Parse(h["money"].ToString()), int.Parse(h["jewel"].ToString()),
			                           int.Parse(h["baseDamage"].ToString()), int.Parse(h["stepDamage"].ToString()),
			                           float.Parse(h["delay"].ToString()), int.Parse(h["energy"].ToString()),
			                           int.Parse(h["range"].ToString()), int.Parse(h["requireLv"].ToString()),
			                           int.Parse(h["moneyBaseUpgrade"].ToString()), int.Parse(h["moneyStepUpgrade"].ToString()),
			                           int.Parse(h["jewelStepUpgrade"].ToString()), (DWeapon.TypeWeapon)int.Parse(h["typeWeapon"].ToString())));
		}
	}

	public void LoadData() {
		foreach (DWeapon weapon in listWeapon) {
			weapon.GetData();
		}
	}

	public DWeapon GetWeaponById(int id) {
		// Position, not the id field, decides the result: id 12 is the twelfth entry. An id of 0
		// or one past the count throws ArgumentOutOfRangeException.
		return listWeapon[id - 1];
	}

	public List<DWeapon> GetListWeapon() {
		return listWeapon;
	}

	/// <summary>
	/// The largest damage at max level, the scale of the shop's attack bar.
	/// </summary>
	public float GetAMax() {
		float max = 0;
		foreach (DWeapon weapon in listWeapon) {
			max = System.Math.Max(max, weapon.GetMaxDamage());
		}
		return max;
	}

	public float GetDMax() {
		float max = 0;
		foreach (DWeapon weapon in listWeapon) {
			max = System.Math.Max(max, weapon.GetDelay());
		}
		return max;
	}

	public float GetEMax() {
		float max = 0;
		foreach (DWeapon weapon in listWeapon) {
			max = System.Math.Max(max, weapon.GetEnergy());
		}
		return max;
	}

	public float GetRMax() {
		float max = 0;
		foreach (DWeapon weapon in listWeapon) {
			max = System.Math.Max(max, weapon.GetRange());
		}
		return max;
	}
}
