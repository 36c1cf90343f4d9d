/*
 * Animates the laser beam with iTween. ScaleLaze resets the scale to 1 and pulses y between 1 and
 * 0.8 in a ping-pong loop. HideLaze squeezes y to 0.05, then OnScaleDone deactivates effectLaze.
 */
using UnityEngine;
using System.Collections;

public class MiniLaze : MonoBehaviour {

	public GameObject effectLaze;

	private int dmg;
	private int idGun;

	private DWeapon weapon;

	// Use this for initialization
	void Start () {

		idGun = 12;

		weapon = DataManager.weaponManager.GetWeaponById(idGun);
		dmg = weapon.GetDamage();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ScaleLaze(){

		transform.localScale = new Vector3(1,1,1);

		Hashtable ht = new Hashtable();
		ht.Add("scale",new Vector3(1,0.8f,1));
		ht.Add("speed",8f);
		ht.Add("easetype","linear");
		ht.Add("looptype","pingPong");


		iTween.ScaleTo(this.gameObject,ht);

	}

	public void HideLaze(){

		Hashtable ht = new Hashtable();
		ht.Add("scale",new Vector3(1,0.05f,1));
		ht.Add("speed",15f);
		ht.Add("easetype","linear");
		// iTween calls OnScaleDone on this object when the shrink finishes, so the beam is hidden
		// only after the animation ends.
		ht.Add("oncompletetarget",this.gameObject);
		ht.Add("oncomplete","OnScaleDone");

		
		iTween.ScaleTo(this.gameObject,ht);

	}

	void OnScaleDone(){

		effectLaze.SetActive(false);

	}

	public void Emit(int[] dmgAndId){
		// Only index 0 is read; it replaces the damage set in Start.
		this.dmg = dmgAndId[0];
	}
}
