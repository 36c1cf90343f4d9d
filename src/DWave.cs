/// <summary>
/// Holds the settings for one spawn wave: a range for the spawn interval, a duration, and three
/// parallel arrays. Index i in those arrays gives a monster's id, rate and level. A wave can be
/// built from plain values or from a Hashtable, and ToHashtable writes the same keys back out, so
/// the two forms round-trip.
/// </summary>
public class DWave  {
	private float timeCreateMin, timeCreateMax;
	private int[] idMonsters;
	private int[] rateMonsters;
	private int[] lvMonsters;
	
	private float duration;


	public DWave(float timeCreateMin, float timeCreateMax, float duration,
	             int[] idMonsters, int[] rateMonsters, int[] lvMonsters) {

		this.timeCreateMin = timeCreateMin;
		this.timeCreateMax = timeCreateMax;
		this.duration = duration;
		this.idMonsters = idMonsters;
		this.rateMonsters = rateMonsters;
		this.lvMonsters = lvMonsters;
	}

	public DWave(System.Collections.Hashtable ht) {

		// Each value goes through ToString and float.Parse, so the table may hold either numbers
		// or numeric strings. float.Parse follows the current culture's decimal separator.
		timeCreateMin = float.Parse(ht["timeCreateMin"].ToString());
		timeCreateMax = float.Parse(ht["timeCreateMax"].ToString());
		
		duration = float.Parse(ht["duration"].ToString());
		
		// These entries must be ArrayLists, or the casts throw.
		System.Collections.ArrayList idMonsters = (System.Collections.ArrayList)ht["idMonsters"];
		System.Collections.ArrayList rateMonsters = (System.Collections.ArrayList)ht["rateMonsters"];
		System.Collections.ArrayList lvMonsters = (System.Collections.ArrayList)ht["lvMonsters"];
		
		// Each array is sized from its own list, but the loop below runs over the id count. The
		// rate and level lists therefore need at least as many entries as the id list, or the
		// indexing throws.
		this.idMonsters = new int[idMonsters.Count];
		this.rateMonsters = new int[rateMonsters.Count];
		this.lvMonsters = new int[lvMonsters.Count];
		
		for(int i = 0; i < this.idMonsters.Length; i++) {
			this.idMonsters[i] = System.Convert.ToInt32(idMonsters[i]);
			this.rateMonsters[i] = System.Convert.ToInt32(rateMonsters[i]);
			this.lvMonsters[i] = System.Convert.ToInt32(lvMonsters[i]);
		}
	}
	
	public float GetTimeCreateMin() {
		return timeCreateMin;
	}

	public float GetTimeCreateMax() {
		return timeCreateMax;
	}

	public float GetDuration() {
		return duration;
	}
	
	/// <summary>
	/// This returns the wave's own array, so changes made by a caller alter this wave.
	/// </summary>
	public int[] GetIdMonsters() {
		return idMonsters;
	}

	public int GetIdMonster(int index) {
		// The index must be below the array length. Because the arrays are parallel, the same
		// index selects the matching rate and level.
		return idMonsters[index];
	}
	
	public int GetRateMonster(int index) {
		return rateMonsters[index];
	}

	public int GetLvMonster(int index) {
		return lvMonsters[index];
	}

	/// <summary>
	/// The keys match the ones the Hashtable constructor reads. The numbers are stored as boxed
	/// values, which that constructor turns back through ToString.
	/// </summary>
	public System.Collections.Hashtable ToHashtable() {
		System.Collections.Hashtable ht = new System.Collections.Hashtable();
		ht.Add("timeCreateMin", timeCreateMin);
		ht.Add("timeCreateMax", timeCreateMax);
		
		ht.Add("duration", duration);
		
		System.Collections.ArrayList idMonsters = new System.Collections.ArrayList();
		System.Collections.ArrayList rateMonsters = new System.Collections.ArrayList();
		System.Collections.ArrayList lvMonsters = new System.Collections.ArrayList();
		
		// This loop assumes the rate and level arrays are at least as long as the id array.
		for(int i = 0; i < this.idMonsters.Length; i++) {
			idMonsters.Add(this.idMonsters[i]);
			rateMonsters.Add(this.rateMonsters[i]);
			lvMonsters.Add(this.lvMonsters[i]);
		}
		
		ht.Add("idMonsters", idMonsters);
		ht.Add("rateMonsters", rateMonsters);
		ht.Add("lvMonsters", lvMonsters);
		return ht;
	}
}
