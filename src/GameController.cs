/*
 * Runs one battle scene. Awake picks the Tutorial state when needed. Start sets up the background
 * and the objects for the level's game mode, primes the power-ups and starts the UI and main
 * character. Update adds up battle time and checks the Defense and Boss win conditions. State
 * forms a small machine in which LevelUp can interrupt: a GameOver or Win that arrives during it
 * is parked in statePre. The level-up coroutines resume that state and then run the deferred lose
 * or result sequence. Money is credited in full on a win and halved on a loss, with an extra
 * reward for each finished mission.
 */
using UnityEngine;
using System.Collections;

public class GameController : DoorManager 
{
	
	static GameController _instance = null;
	/// <summary>
	/// Looks up the scene's GameController on first access and caches it. If none exists it returns
	/// null and searches again on the next access.
	/// </summary>
	public static GameController instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType<GameController>();
			}
			return _instance;
		}
	}
	
	public int stateTuTorial;
	public State state;
	/// <summary>
	/// statePre is the state to return to once a level-up finishes, including a GameOver or
	/// ResultMission reached meanwhile.
	/// </summary>
	public State statePre;
	
	public int expUpLevel;
	private int earnMoney;
	private int earnExp;
	public int starWin;
	
	private float timeBattle;
	
	[HideInInspector]
	public float xStartVehicle;
	public GameObject goalVehicle;
	public Vehicle vehicle;
	public GameObject barrier;
	
	public float minYCreateChar;
	public float maxYCreateChar;
	
	public FakePhysicObjPool meatPool;
	
	public float attackedDistance;
	
	public GameObject reviveEffectPrefab;
	public GameObject iceEffectPrefab;
	public GameObject changeEffectPrefab;
	public GameObject burnEffectPrefab;
	public GameObject bloodEffectPoolPrefab;
	public GameObject auraPrefab;
	public GameObject hpProgressPrefab;
	
	public GameObject rainParticalePrefab;
	public GameObject leave1ParticalePrefab;
	public GameObject leave2ParticalePrefab;
	public GameObject snowParticalePrefab;
	
	public GameObject haunt;
	public GameObject flag;
	
	public WarningEffect warningEffect;
	
	public PopupTutorial popupTutorial;
	public static bool isReplayTutorial;
	
	public enum State{Mission,Play,Pause,LevelUp,Tutorial,ResultMission,GameOver,Win};
	
	void Awake(){
		MusicManager.instance.PlayMusic(MusicManager.instance.ingameAudio);
		Application.targetFrameRate = 60;
		DataManager.character.PrepareForBattle();
		LevelController.instance.LoadData();
		popupTutorial.Disable();
		// When the tutorial isn't done, state becomes Tutorial with step 1 before Start runs, so
		// Play logic stays idle until StartGame sets Play.
		if(!DataManager.character.CheckDoneTuTorial()){
			state = State.Tutorial;
			stateTuTorial = 1;
			popupTutorial.Load();
		}else{
			popupTutorial.Disable();
			popupTutorial.gameObject.SetActive(false);
		}
	}
	
	void Start () {
		LoadBackGround();
		earnExp = 0;
		earnMoney = 0;
		timeBattle = 0;
		starWin = 0;
		switch(LevelController.level.GetGameMode()){
		// Protect mode leaves barrier as it is; Defense and the other two modes set it explicitly.
		case DLevel.GameMode.Protect:
			goalVehicle.SetActive(true);
			vehicle.gameObject.SetActive(true);
			break;
		case DLevel.GameMode.Defense:
			goalVehicle.SetActive(false);
			vehicle.gameObject.SetActive(false);
			barrier.SetActive(true);
			break;
		case DLevel.GameMode.Normal:
		case DLevel.GameMode.Boss:
			goalVehicle.SetActive(false);
			vehicle.gameObject.SetActive(false);
			barrier.SetActive(false);
			break;
		}
		// 99999 is an upper bound. The loop keeps the smallest monster HP across all waves, so
		// waves with monsters of 300 and 120 HP give 120. With no monsters, 99999 is passed on.
		int hp = 99999;
		foreach(DWave wave in LevelController.level.GetListWave())
		{
			for(int i = 0; i < wave.GetIdMonsters().Length; i++)
			{
				int hpMonster = DataManager.monsterManager.GetMonsterById(wave.GetIdMonster(i)).GetHp(wave.GetLvMonster(i));
				if(hpMonster <= hp){
					hp = hpMonster;
				}
			}
		}
		if(DataManager.character.GetPowerUp1() != null){
			DataManager.character.GetPowerUp1().PrepareForGame(hp);
		}
		if(DataManager.character.GetPowerUp2() != null){
			DataManager.character.GetPowerUp2().PrepareForGame(hp);
		}
		UIController.instance.StartUiController();
		MainCharacter.instance.StartMainCharacter();
		OpendDoor();
	}
	
	void Update () {
		if(state == State.Tutorial){
			Tutorial();
		}
		Play();
	}
	
	void OnApplicationPause(bool pauseStatus){
		if(pauseStatus){
			if(state == State.Play){
				UIController.instance.BtnPauseListener();
			}
		}
	}
	
	void Play(){
		if(state == State.Play){
			timeBattle += Time.deltaTime;
			// Defense is won once battle time reaches the level's total defense time and no
			// "Zombie"-tagged object remains. Boss is won once the boss exists and the zombies are
			// cleared.
			if(LevelController.level.GetGameMode() == DLevel.GameMode.Defense){
				if(IsEndTimeDefense()){
					if(GameObject.FindGameObjectsWithTag("Zombie").Length <= 0){
						Win();
					}
				}
			}else if(LevelController.level.GetGameMode() == DLevel.GameMode.Boss){
				if(LevelController.instance.bossCreated){
					if(GameObject.FindGameObjectsWithTag("Zombie").Length <= 0){
						Win();
					}
				}
			}
		}
	}
	
	void Tutorial(){
	
	}
	
	void BtNextTutorialListener(){
		
	}
	
	public void DoneStateTuTorial(){
		popupTutorial.NextStep();
	}
	
	public bool IsEndTimeDefense(){
		return timeBattle >= LevelController.instance.GetTotalTimeDefense();
	}
	
	public void StartGame(){
		state = State.Play;
		LevelController.instance.StartGame();
	}
	
	public void GameOver(){
		// During a level-up the loss is only recorded in statePre, and the lose popup waits until
		// the level-up sequence ends.
		if(state == State.LevelUp){
			statePre = State.GameOver;
		}else{
			state = State.GameOver;
			StartCoroutine(WaitShowLose());
		}
	}

	IEnumerator WaitShowLose(){
		yield return new WaitForSeconds(2);
		MusicManager.instance.PlayAudio(MusicManager.instance.defeatAudio);
		// Integer division, so 15 earned money pays 7 on a loss.
		DataManager.character.PlusMoney(earnMoney/2);
		UIController.instance.ShowPopupLose();
	}

	public void Win(){
		// Progress moves on only when the finished level is the player's current one, so replaying
		// an earlier level doesn't advance it or the escort count.
		if(LevelController.level.GetLevel() == DataManager.levelManager.GetCurrentLevel().GetLevel()){
			DataManager.levelManager.NextLevel();
			if(LevelController.level.GetGameMode() == DLevel.GameMode.Protect){
				DataManager.levelManager.PlusCountTimeSuccessEscort();
			}
		}
		DataManager.character.PlusMoney(earnMoney);
		// Money is credited at once even while a level-up is in progress, but the result screen is
		// deferred through statePre.
		if(state == State.LevelUp){
			statePre = State.ResultMission;
		}else{
			state = State.ResultMission;
			StartCoroutine(WaitShowResultMission());
		}
	}

	IEnumerator WaitShowLevelUp (){
		yield return new WaitForSeconds(0.5f);
		MusicManager.instance.PlayAudio(MusicManager.instance.levelUpAudio);
		UIController.instance.ShowAnimationLevelUp();
		StartCoroutine(WaitPopupLevelUp());
	}

	IEnumerator WaitPopupLevelUp (){
		yield return new WaitForSeconds(2);
		UIController.instance.HideAnimationLevelUp();
		// If a skill popup is shown, the game freezes with timeScale 0 and resumes through
		// EndUpSkillLevel. Otherwise the saved state, the pending exp and the deferred lose or
		// result flow are restored here.
		if(UIController.instance.ShowPopupSkillLevelUp()){
			Time.timeScale = 0;
		}else{
			state = statePre;
			DataManager.character.PlusCurrentExp(expUpLevel);
			DataManager.character.PrepareForBattle();
			if(state == State.GameOver){
				StartCoroutine(WaitShowLose());
			}else if(state == State.ResultMission){
				StartCoroutine(WaitShowResultMission());
			}
		}
	}

	IEnumerator WaitShowResultMission (){
		yield return new WaitForSeconds(0.5f);
		MusicManager.instance.PlayAudio(MusicManager.instance.missionSuccesAudio);
		ChangeToResultMission();
	}

	IEnumerator WaitShowWinAnimation (){
		yield return new WaitForSeconds(3);
		MusicManager.instance.PlayAudio(MusicManager.instance.victoryAudio);
		
		UIController.instance.HidePopupMision();
		UIController.instance.ShowAnimationVictory();
		StartCoroutine(WaitShowPopupWin());
	}

	IEnumerator WaitShowPopupWin (){
		yield return new WaitForSeconds(2.5f);
		UIController.instance.HideAnimationVictory();
		UIController.instance.ShowPopupWin();
	}

	public void EndUpSkillLevel(){
		StartCoroutine(WaitHideSkillLevelUp());
	}

	IEnumerator WaitHideSkillLevelUp (){
		// timeScale must be reset before waiting, because WaitForSeconds counts scaled time and
		// would never finish at 0.
		Time.timeScale = 1;
		yield return new WaitForSeconds(0.2f);
		UIController.instance.HidePopupSkillLevelUp();
		DataManager.character.PlusCurrentExp(expUpLevel);
		state = statePre;
		DataManager.character.PrepareForBattle();
		if(state == State.GameOver){
			StartCoroutine(WaitShowLose());
		}else if(state == State.ResultMission){
			StartCoroutine(WaitShowResultMission());
		}
	}

	public void StartShake(){
		StartCoroutine(Shake());
	}

	
	IEnumerator Shake() {
		float duration = .5f;
		float magnitude =  4f;
		float elapsed = 0f; 
		Vector3 originalCamPos = Camera.main.transform.position; 
		while (elapsed < duration) { 
			elapsed += Time.deltaTime; 
			
			float percentComplete = elapsed / duration;         
			// The damper stays 1 for the first 75% of the shake, then falls linearly to 0. At
			// 87.5% it is 4 × 0.875 − 3 = 0.5, so offsets reach ±2 units.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f); 
			
			// map value to [-1, 1] 
			float x = Random.value * 2.0f - 1.0f; 
			float y = Random.value * 2.0f - 1.0f; 
			x *= magnitude * damper; 
			y *= magnitude * damper; 
			
			Camera.main.transform.position = new Vector3(x+originalCamPos.x,y+originalCamPos.y,originalCamPos.z); 
			
			yield return null; 
		}
		// Restores the exact starting position, because the last loop step still leaves a random
		// offset.
		Camera.main.transform.position = originalCamPos; 
	}

	public void ChangeToResultMission(){
		MusicManager.instance.PlayAudio(MusicManager.instance.starAudio);
		
		// hpMain and hpHaunt are percentages of the maximum, for example 30 of 120 HP gives 25, as
		// the mission checks expect.
		float hpMain = ((float)MainCharacter.instance.hp / (float)DataManager.character.GetHp()) * 100f;
		float hpHaunt = ((float)vehicle.hp/(float) LevelController.level.GetHPHaunt()) * 100f;
		bool isMission1Done = UIController.instance.arrMissionUI[0].CheckMissionDone(true,timeBattle,hpMain,hpHaunt,MainCharacter.instance.arrUnit,MainCharacter.instance.arrGun);
		bool isMission2Done = UIController.instance.arrMissionUI[1].CheckMissionDone(true,timeBattle,hpMain,hpHaunt,MainCharacter.instance.arrUnit,MainCharacter.instance.arrGun);
		bool isMission3Done = UIController.instance.arrMissionUI[2].CheckMissionDone(true,timeBattle,hpMain,hpHaunt,MainCharacter.instance.arrUnit,MainCharacter.instance.arrGun);
		// Each of the three missions that passes adds its money reward and one star, so starWin
		// ends between 0 and 3 before it is saved on the level.
		if(isMission1Done){
			DataManager.character.PlusMoney(UIController.instance.arrMissionUI[0].mission.GetMoneyReward());
			starWin++;
		}
		if(isMission2Done){
			DataManager.character.PlusMoney(UIController.instance.arrMissionUI[1].mission.GetMoneyReward());
			starWin++;
		}
		if(isMission3Done){
			DataManager.character.PlusMoney(UIController.instance.arrMissionUI[2].mission.GetMoneyReward());
			starWin++;
		}
		LevelController.level.SetStar(starWin);

		UIController.instance.ShowPopupMisionWin();
		state = State.Win;
		StartCoroutine(WaitShowWinAnimation());
	}

	public void AddEarnExp(int exp){
		// Exp that would level the character up is held in expUpLevel instead of being credited.
		// The level-up sequence credits it later, and further exp arriving during LevelUp is added
		// to the same pending amount. earnExp counts all exp either way.
		if(DataManager.character.IsCanUpLevel(exp)){
			if(state == State.LevelUp){
				expUpLevel+= exp;
			}else{
				statePre = state;
				state = State.LevelUp;
				expUpLevel = exp;
				StartCoroutine(WaitShowLevelUp());
			}
		}else{
			DataManager.character.PlusCurrentExp(exp);
		}
		earnExp +=exp;
	}
	
	public void AddEarnMoney(int money){
		earnMoney +=money;
	}
	
	public float GetTimeBattle(){
		return timeBattle;
	}
	
	public int GetEarnExp(){
		return earnExp;
	}
	
	public int GetEarnMoney(){
		return earnMoney;
	}
	
	public float GetDistanceRoadVehicle(){
		// Horizontal distance the vehicle must travel from its recorded start to the goal.
		return goalVehicle.transform.position.x - xStartVehicle;
	}
	
	void LoadBackGround(){
		int pack = LevelController.level.GetPack();
		// The background prefab is picked by pack number from Resources. A pack without a matching
		// prefab makes background null.
		GameObject background = Resources.Load("PrefabBackGround/Map/BackgroundMap"+pack, typeof(GameObject)) as GameObject;
		Instantiate(background,new Vector3(0,0,0),transform.rotation);
		switch(pack){
		case 1:
			// The integer Random.Range(1,3) yields 1 or 2, so each pack's weather particles appear
			// half the time; pack 3 never gets any.
			if(Random.Range(1,3)==1){
				Instantiate(leave2ParticalePrefab,leave2ParticalePrefab.gameObject.transform.position,leave2ParticalePrefab.gameObject.transform.rotation);
			}
			break;
		case 2:
			if(Random.Range(1,3)==1){
				Instantiate(leave1ParticalePrefab,leave1ParticalePrefab.gameObject.transform.position,leave1ParticalePrefab.gameObject.transform.rotation);
			}
			break;
		case 3:
			break;
		case 4:
			if(Random.Range(1,3)==1){

				Instantiate(rainParticalePrefab,rainParticalePrefab.gameObject.transform.position,rainParticalePrefab.gameObject.transform.rotation);
			}
			break;
		case 5:
			if(Random.Range(1,3)==1){
				Instantiate(snowParticalePrefab,snowParticalePrefab.gameObject.transform.position,snowParticalePrefab.gameObject.transform.rotation);
			}
			break;
		}
	}
}
