/*
 * Drives the tutorial popup through numbered steps kept in GameController.instance.stateTuTorial.
 * NextStep increments that counter, and Load applies the matching case of LoadPopup. Each case
 * swaps icons and text, toggles shooting and summoning on MainCharacter, spawns zombies, and shows
 * or hides the dim overlay and the next button. Steps that show the next button advance on a
 * click; the others hide it and leave advancing to callers of the public NextStep. Step 13
 * finishes the tutorial and leaves the scene, and reaching 15 closes the door to Ingame.
 */
using UnityEngine;

public class PopupTutorial : MonoBehaviour {

	public tk2dTextMesh txtDescription;
	public tk2dTextMesh txtBigInfo;
	public tk2dSprite iconStep;
	public tk2dSprite borderIcon;
	Vector3[] positionText;
	public tk2dUIItem btNextTutorial;
	public GameObject flag;
	public GameObject haunt;
	public GameObject blackAlpha;
	public GameObject HpBar;
	public GameObject groundHP;

	public void Disable() {
		// Registers NextListener on the next button, which starts hidden until a step shows it.
		btNextTutorial.OnClick += NextListener;		
		btNextTutorial.gameObject.SetActive(false);
		flag.gameObject.SetActive(false);
		groundHP.SetActive(false);
		txtBigInfo.gameObject.SetActive(false);
		if(GameController.instance.state == GameController.State.Tutorial) {
			blackAlpha.gameObject.SetActive(false);
		} 
	}

	// Use this for initialization
	void Start () {
		groundHP.gameObject.SetActive(false);
		txtBigInfo.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {	
	
	}

	/// <summary>
	/// Step 15 leaves for Ingame instead of loading a popup; for example, clicking next from step
	/// 14, the death message, closes the door.
	/// </summary>
	public void NextStep() {
		GameController.instance.stateTuTorial += 1;
		if(GameController.instance.stateTuTorial != 15) {
			Load();
		} else {
			GameController.instance.CloseDoor("Ingame");
		}
	}

	void NextListener() {
		NextStep();
	}

	public void Load() {
		// Clears the overlay before the step's case runs, so each step that wants it sets it again
		// itself.
		if(blackAlpha.activeSelf) {
			blackAlpha.gameObject.SetActive(false);
		}
		LoadPopup();
	}

	void LoadPopup() {
		// Each case runs once on entering its step; a counter value with no case changes nothing.
		switch(GameController.instance.stateTuTorial) {
			case 1:
				// Step 1 locks shooting and summoning so the player only moves, toward the flag at
				// x 340.
				MainCharacter.instance.DisableShot();
				MainCharacter.instance.DisableSumonedUnit();
				DFunction.SetSprite(borderIcon, "hinh_vuong", gameObject);
				DFunction.SetSprite(iconStep, "mui_ten", gameObject);
				DFunction.SetText(txtDescription, "Touch to the right arrow and move to the right");			
				flag.gameObject.SetActive(true);
				flag.transform.position = new Vector3(340, flag.transform.position.y, flag.transform.position.z);
				flag.transform.localScale = new Vector3(1, 1, 1);				
				break;
			case 2:
				// A -1 x scale mirrors the arrow and flag to point left; step 3 sets both back to
				// 1.
				iconStep.gameObject.transform.localScale = new Vector3(-1, 1, 1);
				DFunction.SetText(txtDescription, "Touch to the left arrow and move to the left");
				flag.transform.position = new Vector3(-340, flag.transform.position.y, flag.transform.position.z);
				flag.transform.localScale = new Vector3(-1, 1, 1);
				break;
			case 3:
				flag.SetActive(false);
				DFunction.SetSprite(iconStep, "hinh_vuong", gameObject);
				DFunction.SetSprite(iconStep, "icon_energy", gameObject);
				iconStep.gameObject.transform.localScale = new Vector3(1, 1, 1);
				flag.transform.localScale = new Vector3(1, 1, 1);
				DFunction.SetText(txtDescription, "You need power to use guns. You can check requirepower each gun on their icon");
				haunt.SetActive(true);
				// Places the haunt at a fixed spot with 20 of 20 hp for the tutorial fight.
				haunt.transform.position = new Vector3(630, -35, 0);
				haunt.gameObject.GetComponent<Haunt>().hpMax = 20;
				haunt.gameObject.GetComponent<Haunt>().hp = 20;			
				blackAlpha.gameObject.SetActive(true);
				btNextTutorial.gameObject.SetActive(true);
				break;
			case 4:
				borderIcon.gameObject.SetActive(false);
				DFunction.SetSprite(iconStep, "item_gun_1", gameObject);
				DFunction.SetText(txtDescription, "Try using the Glock 18 by touching the gun's icon");				
				// Spawns a zombie and unlocks shooting so the player can try the gun on it.
				LevelController.instance.CreateAzombie();
				MainCharacter.instance.EnableShot();
				UIController.instance.OnCompleteStart();
				btNextTutorial.gameObject.SetActive(false);
				break;
			case 5:
				borderIcon.gameObject.SetActive(true);
				DFunction.SetSprite(borderIcon, "hinh_vuong", gameObject);
				DFunction.SetSprite(iconStep, "icon_leadershiip", gameObject);
				DFunction.SetText(txtDescription, "Leadership is needed to summon teammates. Each teammate uses up the amount of leadership on their icon when summoned");
				MainCharacter.instance.DisableShot();
				blackAlpha.gameObject.SetActive(true);
				btNextTutorial.gameObject.SetActive(true);
				break;
			case 6:
				DFunction.SetSprite(borderIcon, "border_icon_teammate", gameObject);
				DFunction.SetSprite(iconStep, "icon_teammate1", gameObject);
				DFunction.SetText(txtDescription, "Try summoning a teammate by touching the unit's icon");				
				// Spawns a zombie and unlocks summoning so the teammate has something to fight.
				LevelController.instance.CreateAzombie();
				MainCharacter.instance.EnableSumonedUnit();
				btNextTutorial.gameObject.SetActive(false);
				break;
			case 7:
				DFunction.SetSprite(borderIcon, "hinh_vuong", gameObject);
				DFunction.SetSprite(iconStep, "aura", gameObject);
				iconStep.transform.localScale = new Vector3(0.1f, 0.4f, 1);
				DFunction.SetText(txtDescription, "And teammates also gain various effects from character's aura skills");				
				MainCharacter.instance.DisableSumonedUnit();
				blackAlpha.gameObject.SetActive(true);
				btNextTutorial.gameObject.SetActive(true);
				break;
			case 8:
				DFunction.SetText(txtDescription, "Move your character and make teammate stand inside the aura range");
				btNextTutorial.gameObject.SetActive(false);
				break;
			case 9:
				// Steps 9, 10 and 12 hide the small popup group and show the large text instead.
				ShowGroupPopup(false);
				ShowYourHpAndHauntHp();
				blackAlpha.gameObject.SetActive(true);
				btNextTutorial.gameObject.SetActive(true);
				break;
			case 10:
				ShowGroupPopup(false);
				ShowLetTry();
				blackAlpha.gameObject.SetActive(true);
				btNextTutorial.gameObject.SetActive(true);
				break;
			case 11:
				ShowGroupPopup(false);		
				txtBigInfo.gameObject.SetActive(false);
				MainCharacter.instance.EnableShot();
				MainCharacter.instance.EnableSumonedUnit();
				btNextTutorial.gameObject.SetActive(false);
				break;
			case 12:
				ShowGroupPopup(false);
				ShowReadyForBattle();				
				blackAlpha.gameObject.SetActive(true);
				btNextTutorial.gameObject.SetActive(true);
				break;
			case 13:				
				// Marks the tutorial done. A first run loads level 1 and enters Ingame, and a
				// replay returns to MainScene.
				DataManager.character.DoneTutorial();
				if(!GameController.isReplayTutorial) {
					LevelController.level = DataManager.levelManager.GetLevel(1);					
					GameController.instance.CloseDoor("Ingame");
				} else {
					GameController.instance.CloseDoor("MainScene");
				}				
				break;
			case 14:
				ShowCharacterDie();
				break;
		}
	}

	void ShowYourHpAndHauntHp() {
		groundHP.gameObject.SetActive(true);
		// Sets the HP bar's z to 0 while it is being explained; ShowLetTry and ShowCharacterDie
		// set it back to 5.
		HpBar.transform.localPosition = new Vector3(HpBar.transform.localPosition.x, HpBar.transform.localPosition.y, 0);
		txtBigInfo.gameObject.SetActive(true);
		DFunction.SetText(txtBigInfo, "take care your hp and and pull down the hp of zombie's haunt to destroy it");
	}

	void ShowLetTry() {
		txtBigInfo.gameObject.SetActive(true);
		groundHP.gameObject.SetActive(false);
		HpBar.transform.localPosition = new Vector3(HpBar.transform.localPosition.x, HpBar.transform.localPosition.y, 5);		
		DFunction.SetText(txtBigInfo, "Let try to destroy the zombie's haunt in order to win this battle");
	}

	void ShowCharacterDie() {
		txtBigInfo.gameObject.SetActive(true);
		groundHP.gameObject.SetActive(false);
		HpBar.transform.localPosition = new Vector3(HpBar.transform.localPosition.x, HpBar.transform.localPosition.y, 5);		
		DFunction.SetText(txtBigInfo, "Your character is dead, try tutorial again");
	}

	void ShowReadyForBattle() {
		txtBigInfo.gameObject.SetActive(true);
		DFunction.SetText(txtBigInfo, "You are get ready for real battle !");
	}


	void ShowGroupPopup(bool isShow) {		
		iconStep.gameObject.SetActive(isShow);
		borderIcon.gameObject.SetActive(isShow);
		txtDescription.gameObject.SetActive(isShow);
		// Also toggles this object's own MeshRenderer so the popup itself hides along with its
		// contents.
		GetComponent<MeshRenderer>().enabled = isShow;
	}
}
