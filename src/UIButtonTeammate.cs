/*
 * Drives one teammate summon button: unlocked units get a click handler and a cooldown, and locked
 * ones show a lock icon. While in Play or tutorial steps 6 or 11, Update enables the button when
 * leadership covers the unit's cost, and on non-mobile platforms a key triggers the same handler.
 * A successful summon spends leadership, counts the unit and spawns the prefab with stats from the
 * unit data. It also restarts this button's cooldown and calls UIController's
 * StartDelayAllTeammate with its id.
 */
using UnityEngine;
using System.Collections;

public class UIButtonTeammate: MonoBehaviour {
	public tk2dUIItem uiItem;	
	public int id;
	public tk2dSprite sprite;
	public GameObject mask;	
	public bool isCanCall = false;	
	bool isCanActive = true;
	public MainCharacter mainCharacter;
	public GameObject prefab;
	DUnit unit;	
	public KeyCode keyCode;
	tk2dTextMesh txtLeaderShip;	

	public bool isCanClick = false;

	// Use this for initialization
	void Start () {
		// Needs a child object named txtLeaderShip, and id selects the unit data.
		txtLeaderShip = transform.FindChild("txtLeaderShip").gameObject.GetComponent<tk2dTextMesh>();		
		unit = DataManager.unitManager.GetUnitById(id);			

		if(unit.GetCurrentLv() > 0) {		
			uiItem.OnClick += UIItemListener;		

			// isCanCall stays false until the first cooldown ends, so each unlocked button starts
			// on cooldown.
			isCanCall = false;
			isCanActive = true;
			SetActiveTeammate();
			DFunction.SetText(txtLeaderShip, "" + unit.GetLeadership());
			
			StartCoroutine(WaitToCall()); 						
		} else {
			txtLeaderShip.gameObject.SetActive(false);
			sprite.SetSprite("icon_lock2");			
			isCanActive = false;
		}
		
		
	}

	IEnumerator WaitToCall() {		
		float i = 0.0f;		
		// Progress runs from 0 to 1 at 1/countdown per second, so a countdown of 4 takes 4 s while
		// the mask height shrinks from 1 to 0. Time only advances in Play or tutorial steps 6 and
		// 11.
		float rate = 1.0f / DataManager.unitManager.GetUnitById(id).GetCountDown();		

		while(i < 1.0f) {
			if(GameController.instance.state == GameController.State.Play || GameController.instance.stateTuTorial == 6 || GameController.instance.stateTuTorial == 11) {
				i += Time.deltaTime * rate;
				mask.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1, 1 - i);			
			}
			yield return null;
		}

		// During step 6 the button stays uncallable even after the cooldown ends.
		if(GameController.instance.stateTuTorial != 6) {
			isCanCall = true;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if(GameController.instance.state == GameController.State.Play || GameController.instance.stateTuTorial == 6 || GameController.instance.stateTuTorial == 11) {
			if(isCanActive) {
		SetActiveTeammate();
		}

		// The keyboard shortcut only works off Android and iPhone.
		if((Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)) {
			if(Input.GetKeyDown(keyCode)) {
				UIItemListener();
			}
		}
		}
	}

	
	public void UIItemListener() {
		if(GameController.instance.state == GameController.State.Play || GameController.instance.stateTuTorial == 6 || GameController.instance.stateTuTorial == 11) {				
			
		if(isCanCall && mainCharacter.leadership >= unit.GetLeadership()) {		
			
			// The unit's tally sits in row id minus 1, column 0 of arrUnit, so id 1 uses row 0.
			mainCharacter.arrUnit[unit.GetId() - 1, 0] += 1;
			mainCharacter.UseLeadership(unit.GetLeadership());
			isCanCall = false;
			mask.SetActive(true);
			StartCoroutine(WaitToCall());			
			UIController.instance.StartDelayAllTeammate(id);

			// Spawns at a fixed (-650, -30) and then calls ConfigPosition. LoadInfo receives both
			// the base and the aura-adjusted speed and attack.
			GameObject teammateObject = (GameObject)Instantiate(prefab, new Vector3(-650, -30, 0), prefab.transform.rotation);
			CharState teammate = teammateObject.GetComponent<CharState>();
			teammate.ConfigPosition();
			DUnit dunit =  DataManager.unitManager.GetUnitById(id);
			teammate.LoadInfo(dunit.GetHp(),
					dunit.GetRange(), 
					dunit.GetSpeed(), 
					dunit.GetSpeed(DataManager.character.GetAuraSpeed()),			
					dunit.GetDelay(),
					dunit.GetAtk(),
					dunit.GetAtk(DataManager.character.GetAuraAtk()),
					0, 0);							
		}

	
		} else {
			Debug.Log("ra ngoai");
		}
	}

	void SetActiveTeammate() {
		if(GameController.instance.state == GameController.State.Play || GameController.instance.stateTuTorial == 6 || GameController.instance.stateTuTorial == 11) {
		CheckActiveButton();
		}
	}

	void CheckActiveButton() {
		// Enabling depends only on leadership, not on the cooldown; UIItemListener checks
		// isCanCall separately.
		if(mainCharacter.leadership >= unit.GetLeadership()) {			
			DFunction.EnableClickButton(gameObject.GetComponent<tk2dUIItem>());
			isCanClick = true;
		} else {			
			DFunction.DisableClickButton(gameObject.GetComponent<tk2dUIItem>());
			isCanClick = false;
		}	
	}

	public void SetCanToCall(bool isAllowToCall) {
		isCanCall = isAllowToCall;
	}

	public void StartWaitAll() {		
		// Only unlocked buttons that are ready enter the shared cooldown, so a button already
		// cooling down keeps its own timer.
		if(isCanActive && isCanCall) {		
			isCanCall = false;		
			StartCoroutine(WaitToCallAll());
		}
	}

	IEnumerator WaitToCallAll() {		
		float i = 0.0f;		
		// Uses unit 1's countdown rather than this button's own, so this delay has the same length
		// on every button.
		float rate = 1.0f / DataManager.unitManager.GetUnitById(1).GetCountDown();		

		while(i < 1.0f) {
			if(GameController.instance.state == GameController.State.Play || GameController.instance.stateTuTorial == 6 || GameController.instance.stateTuTorial == 11) {
				i += Time.deltaTime * rate;
				mask.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1, 1f - i);						
			}
			yield return null;
		}		

		if(GameController.instance.stateTuTorial != 6) {
			isCanCall = true;
		}
		
	}
}
