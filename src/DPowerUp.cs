/// <summary>
/// Holds one power-up's fixed stats plus an owned-stock count that is saved through DataManager.
/// The constructor sets the fixed values, GetData loads the stock, and Buy and Minus change it and
/// write it back under the same key. Damage is not set by the constructor and stays 0 until
/// PrepareForGame supplies it.
/// </summary>
public class DPowerUp  {
	private int id;
	private string name, description, iconSpriteName;
	private int distance, money, damage;
	private float delay;
	private int requireLv, inStock;


	private string prefix = "PowerUp_";
	
	public DPowerUp(int id, string name, string description, string spriteNameIcon, 
		int distance, float delay, int money, int requireLv) {
		this.id = id;
		this.name = name;
		this.description = description;
		this.iconSpriteName = spriteNameIcon;
		this.distance = distance;
		this.delay = delay;
		this.money = money;
		this.requireLv = requireLv;
	}

	//=====================================================

	/// <summary>
	/// This must call after GetData();
	/// </summary>
	public void PrepareForGame(int damage) {
		this.damage = damage;
	}
	

	//=====================================================
	public void GetData() {
		// The key combines prefix, name and id. For example, name "Bomb" and id 3 give
		// "PowerUp_Bomb_instock_3". Renaming a power-up therefore changes its key, and the earlier
		// saved stock is no longer read.
		this.inStock = DataManager.GetIntData( prefix + name + "_instock_" + this.id, 0);
	}
	
	public int GetId() {
		return id;
	}
	
	public string GetName() {
		return name;
	}
	
	public string GetDescription() {
		return description;
	}
	public int GetRequireLv() {
		return requireLv;
	}
	
	public string GetIconSpriteName() {
		return iconSpriteName;
	}
	
	public float GetDelay() {
		return delay;
	}
	
	public int GetDame() {
		return damage;
	}
	
	public int GetDistance() {
		return distance;
	}
	public int GetInStock() {
		return inStock;
	}
	
	public int GetMoneyPrice() {
		return money;
	}

	public void Buy() {
		inStock += 1;
		SaveInStock ();
	}

	public bool Minus() {
		// At zero stock this returns false and saves nothing, so this method never takes the count
		// below 0.
		if(inStock >= 1) {
			inStock -= 1;
			SaveInStock();
			return true;
		}
		return false;
	}

	private void SaveInStock() {
		// This must build the same key as GetData, or the saved stock and the loaded stock drift
		// apart.
		DataManager.SetIntData(prefix + name + "_instock_" + this.id, inStock);
	}
}
