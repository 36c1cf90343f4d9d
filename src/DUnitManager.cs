/*
 * Reads the teammate units from the "unit" JSON file once, in the constructor, into a list kept in
 * file order, so a lookup by id is plain index arithmetic. LoadData passes on to each unit's own
 * LoadData. Each Get…Max method scans the whole list for the largest value of one stat.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The 9 teammate units of the "unit" data file; ids run 1 to 9 in file order.
/// </summary>
public class DUnitManager {

	private List<DUnit> listUnit;

	public DUnitManager() {
		listUnit = new List<DUnit>();
		// Each field goes through ToString and a Parse. A key missing from an entry gives null
		// from the Hashtable, which throws on ToString, and non-numeric text throws
		// FormatException, so one bad entry stops the whole load.
		Hashtable container = (Hashtable)JsonHelper.JsonDecode(DFunction.GetJsonFromFile("unit"));
		foreach (Hashtable h in (ArrayList)container["unit"]) {
			listUnit.Add(new DUnit(int.Parse(h["id"].ToString()), h["name"].ToString(), h["description"].ToString(),
			                       int.Parse(h["maxLv"].ToString()), h["spriteNameIcon"].ToString(),
			                       int.Parse(h["moneyUnlock"].ToString()), int.Parse(h["moneyUpgrade"].ToString()),
			                       int.Parse(h["hp"].ToString()), int.Parse(h["atk"].ToString()), float.Parse(h["delay"].ToString()),
			                       int.Parse(h["speed"].ToString()), int.Parse(h["range"].ToString()),
			                       int.Parse(h["stepHp"].ToString()), int.Parse(h["stepAtk"].ToString()),
			                       int.Parse(h["leadership"].ToString()), float.Parse(h["countDown"].ToString())));
		}
	}

	public void LoadData() {
		foreach (DUnit unit in listUnit) {
			unit.LoadData();
		}
	}

	public DUnit GetUnitById(int id) {
		// There is no search: id 3 gives the third entry of the file, whatever that entry's own id
		// field says. An id of 0, a negative id or one past the count throws
		// ArgumentOutOfRangeException.
		return listUnit[id - 1];
	}

	public List<DUnit> GetListUnit() {
		return listUnit;
	}

	/// <summary>
	/// The largest hp at max level, the scale of the unit screen's hp bar.
	/// </summary>
	public float GetHMax() {
		// Starting from 0 means an empty list, or stats that are all negative, give 0.
		float max = 0;
		foreach (DUnit unit in listUnit) {
			max = System.Math.Max(max, unit.GetMaxHp());
		}
		return max;
	}

	public float GetAMax() {
		float max = 0;
		foreach (DUnit unit in listUnit) {
			max = System.Math.Max(max, unit.GetMaxAtk());
		}
		return max;
	}

	public float GetSMax() {
		float max = 0;
		foreach (DUnit unit in listUnit) {
			max = System.Math.Max(max, unit.GetSpeed());
		}
		return max;
	}

	public float GetLMax() {
		float max = 0;
		foreach (DUnit unit in listUnit) {
			max = System.Math.Max(max, unit.GetLeadership());
		}
		return max;
	}

	public float GetDMax() {
		float max = 0;
		foreach (DUnit unit in listUnit) {
			max = System.Math.Max(max, unit.GetDelay());
		}
		return max;
	}
}
