/*
 * Shows a power-up's name, description, stock count, money price and icon, and keeps the item in
 * currentPowerUp. Unlike the other panels it has no level or currency branches, so the price is
 * always the money price.
 */
using UnityEngine;

public class GroupInfoPowerUp : MonoBehaviour {

	public tk2dTextMesh txtName;
	
	public tk2dTextMesh txtDes;
	
	public tk2dTextMesh txtPrice;
	
	public tk2dTextMesh txtTotalItem;
		
	public tk2dSprite spriteIcon;

	public DPowerUp currentPowerUp;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void LoadInfo(DPowerUp powerUp) {
		currentPowerUp = powerUp;
		DFunction.SetText(txtName, powerUp.GetName());
		DFunction.SetText(txtDes, powerUp.GetDescription());
		DFunction.SetText(txtTotalItem, string.Empty + powerUp.GetInStock());
		DFunction.SetText(txtPrice, string.Empty + powerUp.GetMoneyPrice());
		DFunction.SetSprite(spriteIcon, powerUp.GetIconSpriteName(), this.gameObject);
	}


}
