/*
 * Runs two held special weapons: the laser, weapon id 12, and the fire thrower, id 13.
 * ShowEffectLaze shows the beam, charges energy and fires one ray at once, then a coroutine
 * repeats the ray and charge every 0.5 s. ShowEffectFire spawns a MiniFire every 0.1 s and charges
 * energy every second in a separate loop. Each loop checks its flag after every wait, and EndShot
 * clears the flags. When a check shows too little energy, MainCharacter.EndTouchedGun is called.
 */
using UnityEngine;
using System.Collections;

public class EffectSpecialGun : MonoBehaviour {

	public tk2dSpriteAnimator effectLaze;
	public MiniLaze miniLaze;
	public GameObject miniFire;

	public bool isLazeShowed;
	public bool isFireShowed;

	// Use this for initialization
	void Start () {

		isLazeShowed = false;
		isFireShowed = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowEffectLaze(){

		// Calling EndShot first hides a beam still shown from an earlier shot before the new one
		// starts.
		EndShot();

		isLazeShowed = true;

		effectLaze.gameObject.SetActive(true);
		
		miniLaze.ScaleLaze();

		// The first charge is taken without CheckEnergy; only the later ticks test energy.
		MainCharacter.instance.UseEnergy(DataManager.weaponManager.GetWeaponById(12).GetEnergy());

		ShotLaze();
		
		StartCoroutine(WaitTimeLaze());
	}

	public void ShowEffectFire(){

		EndShot();

		isFireShowed = true;

		CreateMiniFire();

		MainCharacter.instance.UseEnergy(DataManager.weaponManager.GetWeaponById(13).GetEnergy());
		
		StartCoroutine(WaitTimeCreateFire());

		StartCoroutine(WaitTimeUseEnergyFire());

	}

	public void EndShot(){

		// Ends the running ticks too, so a quick second press does not leave two loops running.
		StopAllCoroutines();

		if(isLazeShowed){
			isLazeShowed = false;
			// The fire has no shown effect to hide; clearing its flag is enough for its loops to
			// end.
			miniLaze.HideLaze();
		}

		if(isFireShowed){
			isFireShowed = false;
		}

	}

	/// <summary>
	/// Each tick reschedules itself, so the loop ends only when EndShot stops it or energy runs
	/// short.
	/// </summary>
	IEnumerator WaitTimeLaze(){

		yield return new WaitForSeconds(0.5f);
		
		if(isLazeShowed){

			if(MainCharacter.instance.CheckEnergy(DataManager.weaponManager.GetWeaponById(12).GetEnergy())){
				ShotLaze();
				
				MainCharacter.instance.UseEnergy(DataManager.weaponManager.GetWeaponById(12).GetEnergy());
				
				StartCoroutine(WaitTimeLaze());

			}else{
				MainCharacter.instance.EndTouchedGun();
			}
		}

	}

	void ShotLaze(){
		
		DWeapon weapon = DataManager.weaponManager.GetWeaponById(12);

		RaycastHit[] hits;

		// RaycastAll returns every collider within 2000 units along the anchor's right, so the
		// beam damages every target in line, not only the first.
		hits = Physics.RaycastAll(MainCharacter.instance.anchor.position,MainCharacter.instance.anchor.transform.right,2000);

		foreach(RaycastHit hit in hits)
		{
			if(hit.collider.tag.Equals("Zombie"))
			{
				CharState state = hit.collider.GetComponent<CharState>();

				if(state.state != CharState.State.Die)
				{
					// Each tick deals half the weapon damage. With damage 40, each 0.5 s tick
					// deals 20, which is 40 per second. Zombies get id 12; haunts get -2.
					state.AttackedByLazeGun(new int[]{weapon.GetDamage()/2,12});

				}
			}
			else if(hit.collider.tag.Equals("Haunt")){
				Haunt haunt = hit.collider.GetComponent<Haunt>();
				if(haunt.state != Haunt.State.Destroyed)
				{
					haunt.AttackedBySpecialGun(new int[]{weapon.GetDamage()/2,-2});
				}
			}
		}
	}

	/// <summary>
	/// Spawning has no energy check of its own; it stops when the energy loop or EndShot clears
	/// isFireShowed.
	/// </summary>
	IEnumerator WaitTimeCreateFire(){
		
		yield return new WaitForSeconds(0.1f);
		
		if(isFireShowed){
			CreateMiniFire();

			StartCoroutine(WaitTimeCreateFire());
		}
		
	}

	IEnumerator WaitTimeUseEnergyFire(){

		yield return new WaitForSeconds(1);

		if(isFireShowed){

			if(MainCharacter.instance.CheckEnergy(DataManager.weaponManager.GetWeaponById(13).GetEnergy())){
				
				MainCharacter.instance.UseEnergy(DataManager.weaponManager.GetWeaponById(13).GetEnergy());
				
				StartCoroutine(WaitTimeUseEnergyFire());
				
			}else{
				MainCharacter.instance.EndTouchedGun();
			}
		}
	}

	void CreateMiniFire(){
		

		// Int Random.Range excludes the top, so with range 200 the distance is 150 to 269.
		int distance = Random.Range(DataManager.weaponManager.GetWeaponById(13).GetRange()-50,DataManager.weaponManager.GetWeaponById(13).GetRange()+70);
		
		// Spawns 20 left of and 10 below the beam, at this object's z plus 0.01.
		GameObject go = Instantiate(miniFire,
		                            new Vector3(effectLaze.gameObject.transform.position.x - 20,effectLaze.gameObject.transform.position.y - 10,transform.position.z + 0.01f),
		                            miniFire.transform.rotation) as GameObject;

		// SendMessage calls StartMove on the clone's components, such as MiniFire.StartMove.
		go.SendMessage("StartMove",distance);



	}
}
