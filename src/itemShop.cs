/*
 * Sets up one shop entry's price and reward labels and handles its buy button. Jewel entries call
 * ResourceBar.CallPurchase with a sku picked by id. Gold entries spend the price in jewels and add
 * the gold, but only when the jewel balance covers the price. Ids 3 and 4 add a fixed bonus to the
 * amount granted.
 */
using UnityEngine;

public class ItemShop : MonoBehaviour {
	
	public float price;
	public int numeral;
	public int id;
	public bool isJewel;
	
	public tk2dTextMesh txtPrice, txtNumeralReward;
	public tk2dUIItem btBuy;
	
	private int bonus;
	void Start () {
		btBuy.OnClick += BtBuyListener;
		if (isJewel){
			// Jewel prices get a dollar sign, while gold prices are shown as a bare number.
			DFunction.SetText(txtPrice, "$" + price + "");
		}
		else{
			DFunction.SetText(txtPrice, "" + price);
		}
		
		DFunction.SetText(txtNumeralReward, "+" + numeral);
	}
	void Update () {
	
	}
	
	void BtBuyListener()
	{
		MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
		
		// Bonus is a field, so it is reset here to keep a value from an earlier click from
		// carrying over.
		bonus = 0;
		string cmt = "";
		if (isJewel){
			cmt = "jewel";
			switch (id)
			{
				case 1: ResourceBar.instance.CallPurchase("sku_jewel_1", bonus+numeral); break;
				case 2: ResourceBar.instance.CallPurchase("sku_jewel_2", bonus+numeral); break;
				case 3: bonus = 150;ResourceBar.instance.CallPurchase("sku_jewel_3", bonus+numeral); break;
				case 4: bonus = 750;ResourceBar.instance.CallPurchase("sku_jewel_4", bonus+numeral); break;
			}
			
		}
		else{ //Buy gold
			switch (id)
			{
				case 1:break;
				case 2: break;
				case 3: bonus = 22500; break;
				case 4: bonus = 90000; break;
			}
			if (DataManager.character.GetJewel() >= price)
			{
				ResourceBar.instance.PlushJewel(-(int)price);
				// For example, a gold entry with id 3 and numeral 1000 grants 23500.
				ResourceBar.instance.PlushMoney(numeral + bonus);
			}
			cmt = " gold";
			
		}
		
		Debug.Log("tra" + "? " + price + " de mua " + numeral + cmt);
	}
}
