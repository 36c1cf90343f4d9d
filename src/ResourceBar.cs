using UnityEngine;

/// <summary>
/// Shows the player's money and jewels; every change of either goes through here so the shown
/// amounts stay true.
/// </summary>
public class ResourceBar : MonoBehaviour {

	public static ResourceBar instance;
	public tk2dTextMesh txtMoney, txtJewel;

	void Awake () {
		instance = this;
	}
	void Start () {
		ShowResource();
	}

	void ShowResource()
	{
		DFunction.SetText(txtMoney, "" + DataManager.character.GetMoney());
		DFunction.SetText(txtJewel, "" + DataManager.character.GetJewel());
	}

	/// <summary>
	/// Like DCharacter.MinusMoney, nothing is taken when the money is short.
	/// </summary>
	public void MinusMoney(int money)
	{
		DataManager.character.MinusMoney(money);
		ShowResource();
	}

	public void MinusJewel(int jewel)
	{
		DataManager.character.MinusJewel(jewel);
		ShowResource();
	}

	public void PlushMoney(int money)
	{
		DataManager.character.PlusMoney(money);
		ShowResource();
	}

	/// <summary>
	/// A negative amount spends jewels, as the shop does.
	/// </summary>
	public void PlushJewel(int jewel)
	{
		DataManager.character.PlusJewel(jewel);
		ShowResource();
	}

	/// <summary>
	/// Jewel packs are bought from the store; the jewels are added only when it answers paid.
	/// </summary>
	public void CallPurchase(string productId, int jewel)
	{
		if (BillingStore.Purchase(productId)) {
			PlushJewel(jewel);
		}
	}
}
