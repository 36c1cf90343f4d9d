/*
 * Shows or hides this object; Show also passes the id and equipment type to a SlotItem fetched
 * lazily from the same object.
 */
using UnityEngine;

public class ItemScroll : MonoBehaviour {

	SlotItem slotItem;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void Hide () {
		FindObj ();
		gameObject.SetActive (false);
	}

	public void Show (EquipmentController.TypeEquip typeEquip, int id) {
		FindObj ();
		gameObject.SetActive (true);
		slotItem.Equip (id, typeEquip);
	}


	private void FindObj () {
		if (slotItem == null) {
			slotItem = gameObject.GetComponent<SlotItem> ();
		}
	}
}
