/*
 * Drives the in-battle HUD and every popup of a level: mission briefing, pause, win and lose
 * screens, skill level-up, and the level-up and victory animations. The flow starts in
 * StartUiController, which fills the three mission panels and picks HP or timeline widgets by game
 * mode. The Play button tweens the start banner, and the tween's completion starts the game, the
 * energy and leadership regeneration loops and the pause buttons. Every button handler first
 * checks GameController.instance.state, so a tap only acts in the state it belongs to. Popups
 * slide in with iTween using ignoretimescale, so they still animate while a pause sets
 * Time.timeScale to 0.
 */
using UnityEngine;
using System.Collections;

public class UIController : MonoBehaviour
{

	/// <summary>
	/// iTween ease name passed as a string to MovePopup for every popup slide.
	/// </summary>
	public string easetype;

	public tk2dTextMesh textEnergy;
	public tk2dTextMesh textLeadership;
	public tk2dClippedSprite progressEnergy;
	public tk2dClippedSprite progressLeadership;
	public tk2dClippedSprite progressCharHP;
	public tk2dClippedSprite progressHauntHP;

	public GameObject startText;

	public GameObject misisonPopup;
	public GameObject missionUIPause;
	public GameObject missionUIMission;
	public tk2dUIItem btnPlayMission;
	public tk2dUIItem btnResumePause;
	public tk2dUIItem btnRetryPause;
	public tk2dUIItem btnQuitPause;

	public GameObject blackAlpha;
	public tk2dUIItem btnPause;

	public GameObject popupLose;
	public tk2dUIItem btnRetryLose;
	public tk2dUIItem btnQuitLose;
	public tk2dTextMesh textMoneyLose;
	public tk2dTextMesh textExpLose;
	public tk2dTextMesh textTimeLose;

	public GameObject popupWin;
	public tk2dUIItem btnRetryWin;
	public tk2dUIItem btnQuitWin;
	public tk2dTextMesh textMoneyWin;
	public tk2dTextMesh textExpWin;
	public tk2dTextMesh textTimeWin;

	public GameObject uiTopHp;
	public GameObject uiTopTimeLine;
	public tk2dClippedSprite uiTopTimeLineProgress;
	public GameObject iconTimeLine;
	public GameObject uiMove;

	public UISkillLevelUp uiSkillLevelUp;

	public SkeletonAnimation animationLevelUp;
	public tk2dTextMesh textLevel;
	public SkeletonAnimation animationVictory;
	
	private static UIController _instance;
	/// <summary>
	/// Lazily looks up the first UIController in the scene on first access and caches it in
	/// _instance.
	/// </summary>
	public static UIController instance
	{
		get
		{
			if (_instance == null) 
			{
				_instance = FindObjectOfType(typeof(UIController)) as UIController;
			}
			return _instance;
		}
	}

	public UIMissionContent[] arrMissionUI;
	public UIButtonTeammate[] arrTeammateUI;

	// Use this for initialization
	void Start()
	{
		// Prepares interstitial ads at scene start, before the retry and quit handlers call
		// ShowInterstitialAds.
		AdMobController.CreateInterstitialAds();
	}

	public void StartUiController()
	{
		if (GameController.instance.state != GameController.State.Tutorial) 
		{
			// The level's first three missions fill the three panels in order.
			DMission[] arrMission = LevelController.level.GetMission();
			arrMissionUI[0].SetMission(arrMission[0]);
			arrMissionUI[1].SetMission(arrMission[1]);
			arrMissionUI[2].SetMission(arrMission[2]);
			
			UpdateProgressEnergy();
			UpdateProgressLeadership();
			
			missionUIPause.SetActive(false);
			missionUIMission.SetActive(true);
			
			// Unsubscribed again inside the listener, so it acts once per level.
			btnPlayMission.OnClick += BtnPlayMissionListener;

			// The HP bar and move controls are shown for Normal and Boss levels; the other modes
			// get the timeline instead.
			if((LevelController.level.GetGameMode() == DLevel.GameMode.Normal && LevelController.level.GetGameMode() != DLevel.GameMode.Defense) || LevelController.level.GetGameMode() == DLevel.GameMode.Boss)
			{
				uiTopHp.SetActive(true);
				uiTopTimeLine.SetActive(false);
				uiMove.SetActive(true);
			}
			else
			{
				if( LevelController.level.GetGameMode() == DLevel.GameMode.Defense )
				{
					// Defense mirrors the timeline: the progress sprite is flipped on x, and the
					// icon starts at x = 206, the right end that UpdateTimeLineDefense uses for
					// time 0.
					uiTopTimeLineProgress.scale = new Vector3(-1,1,1);
					iconTimeLine.GetComponent<tk2dSprite>().SetSprite("icon_head_zombie");
					iconTimeLine.transform.position = new Vector3(206, iconTimeLine.transform.position.y, iconTimeLine.transform.position.z);
				}
				
				uiTopHp.SetActive(false);
				uiTopTimeLine.SetActive(true);
			}
		}
		else
		{
			// Tutorial has no briefing, so the popup is hidden and energy and leadership start at
			// a fixed 40 each.
			misisonPopup.SetActive(false);
			
			uiTopHp.SetActive(true);
			uiTopTimeLine.SetActive(false);
			uiMove.SetActive(true);
			
			MainCharacter.instance.energy = 40;
			MainCharacter.instance.leadership = 40;
			
			UpdateProgressEnergy();
			UpdateProgressLeadership();
		}
	}

	public void BtnPlayMissionListener ()
	{
		// Only acts from Mission (the briefing), so a repeated tap after the state changes does nothing.
		if (GameController.instance.state == GameController.State.Mission)
		{
			MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
			GameController.instance.state = GameController.State.Play;

			// Setting the state to Play before hiding the popup also blocks the pause listeners
			// until the start banner finishes.
			HidePopupMision();

			btnPlayMission.OnClick -= BtnPlayMissionListener;
			
			Hashtable args = new Hashtable();
			// Drops the start banner to y = 0; ignoretimescale lets the tween run whatever the
			// time scale is.
			args.Add("position", new Vector3(startText.transform.position.x, 0 , startText.transform.position.z));
			args.Add("time", 1.0f);
			args.Add("easetype", iTween.EaseType.easeOutBack);
			// iTween sends OnCompleteStartText to this gameObject when the drop ends, which chains
			// the real game start.
			args.Add("oncomplete", "OnCompleteStartText");
			args.Add("oncompletetarget", gameObject);
			args.Add("ignoretimescale", true);
			iTween.MoveTo(startText, args);
		}
	}

	/// <summary>
	/// Second half of the start sequence: lifts the banner to y = 600, starts the game and the two
	/// regeneration loops, and only then attaches the pause, resume, retry and quit handlers.
	/// </summary>
	public void OnCompleteStartText()
	{
		Hashtable args = new Hashtable();
		args.Add("position", new Vector3(startText.transform.position.x, 600 , startText.transform.position.z));
		args.Add("time", 1.0f);
		args.Add("easytype", iTween.EaseType.easeInBack);
		iTween.MoveTo(startText, args);
		
		GameController.instance.StartGame();
		
		StartCoroutine(WaitToProductionLeadership());
		StartCoroutine(WaitToProductionEnergy());
		
		btnPause.OnClick += BtnPauseListener;
		btnResumePause.OnClick += BtnResumePauseListener;
		btnRetryPause.OnClick += BtnRetryPauseListener;
		btnQuitPause.OnClick += BtnQuitPauseListener;
	}

	/// <summary>
	/// Same as OnCompleteStartText except that it does not call GameController.instance.StartGame.
	/// </summary>
	public void OnCompleteStart()
	{
		Hashtable args = new Hashtable();
		args.Add("position", new Vector3(startText.transform.position.x, 600 , startText.transform.position.z));
		args.Add("time", 1.0f);
		args.Add("easytype", iTween.EaseType.easeInBack);
		iTween.MoveTo(startText, args);
		
		StartCoroutine(WaitToProductionLeadership());
		StartCoroutine(WaitToProductionEnergy());
		
		btnPause.OnClick += BtnPauseListener;
		btnResumePause.OnClick += BtnResumePauseListener;
		btnRetryPause.OnClick += BtnRetryPauseListener;
		btnQuitPause.OnClick += BtnQuitPauseListener;
	}

	public void BtnPauseListener ()
	{
		if (GameController.instance.state == GameController.State.Play)
		{
			MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
			GameController.instance.state = GameController.State.Pause;

			// Freezes scaled time, which also stops the WaitForSeconds in the regeneration loops;
			// the mission popup still slides because MovePopup ignores time scale.
			Time.timeScale = 0;
			ShowPopupMision();
			missionUIPause.SetActive(true);
			missionUIMission.SetActive(false);
		}
	}
	
	public void BtnResumePauseListener ()
	{
		if (GameController.instance.state == GameController.State.Pause)
		{
			MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
			GameController.instance.state = GameController.State.Play;

			// Restores normal time and hides the popup; both mission views are turned off until a
			// later show turns one on.
			Time.timeScale = 1;
			HidePopupMision();
			missionUIPause.SetActive(false);
			missionUIMission.SetActive(false);
		}
	}
	
	public void BtnRetryPauseListener ()
	{
		if (GameController.instance.state == GameController.State.Pause)
		{
			// Time scale is reset before leaving, since a scene load does not reset
			// Time.timeScale.
			Time.timeScale = 1;
			GameController.instance.CloseDoor("Ingame");
		}
	}
	
	public void BtnQuitPauseListener ()
	{
		if (GameController.instance.state == GameController.State.Pause)
		{
			AdMobController.ShowInterstitialAds();
			Time.timeScale = 1;
			MusicManager.instance.PlayMusic(MusicManager.instance.mainSceneAudio);
			GameController.instance.CloseDoor("MainScene");
		}
	}

	public void BtnRetryLoseListener ()
	{
		if (GameController.instance.state == GameController.State.GameOver)
		{
			AdMobController.ShowInterstitialAds();
			GameController.instance.CloseDoor("Ingame");
		}
	}
	
	public void BtnQuitLoseListener ()
	{
		if (GameController.instance.state == GameController.State.GameOver)
		{
			AdMobController.ShowInterstitialAds();
			MusicManager.instance.PlayMusic(MusicManager.instance.mainSceneAudio);
			GameController.instance.CloseDoor("MainScene");
		}
	}

	public void ShowPopupLose()
	{
		// The lose screen shows half the earned money, while the win screen shows all of it.
		Common.UpdateText(textMoneyLose, (GameController.instance.GetEarnMoney()/2).ToString());
		Common.UpdateText(textExpLose, GameController.instance.GetEarnExp().ToString());
		// Battle time as minutes and seconds, without zero padding: 125.7 s casts to 125, giving
		// 125 / 60 = 2 and 125 % 60 = 5, so "2m 5s".
		Common.UpdateText(textTimeLose, ((int)GameController.instance.GetTimeBattle()/60).ToString() + "m " +  ((int)GameController.instance.GetTimeBattle()% 60).ToString() + "s");
		
		popupLose.SetActive(true);
		blackAlpha.SetActive(true);
		
		// Slides the popup to y = 0 at the blackAlpha x, at iTween speed 900.
		MovePopup(popupLose, new Vector3(blackAlpha.transform.position.x, 0, popupLose.transform.position.z), easetype, 900.0f);
		
		btnQuitLose.OnClick += BtnQuitLoseListener;
		btnRetryLose.OnClick += BtnRetryLoseListener;
	}

	public void BtnRetryWinListener ()
	{
		if (GameController.instance.state == GameController.State.Win)
		{
			AdMobController.ShowInterstitialAds();
			MusicManager.instance.PlayAudio(MusicManager.instance.coinIncreAudio);
			GameController.instance.CloseDoor("Ingame");
		}
	}
	
	public void BtnQuitWinListener ()
	{
		if (GameController.instance.state == GameController.State.Win)
		{
			AdMobController.ShowInterstitialAds();
			MusicManager.instance.PlayAudio(MusicManager.instance.coinIncreAudio);
			MusicManager.instance.PlayMusic(MusicManager.instance.mainSceneAudio);
			// After winning level 60, quitting sets StoryController.iStory to 3 and loads the
			// Story scene instead of MainScene.
			if (LevelController.level.GetLevel() == 60)
			{
				StoryController.iStory = 3;
				GameController.instance.CloseDoor("Story");
			}
			else
			{
				GameController.instance.CloseDoor("MainScene");
			}
		}
	}

	public void ShowPopupWin()
	{
		Common.UpdateText(textMoneyWin, GameController.instance.GetEarnMoney().ToString());
		Common.UpdateText(textExpWin, GameController.instance.GetEarnExp().ToString());
		Common.UpdateText(textTimeWin, ((int)GameController.instance.GetTimeBattle()/60).ToString() + "m " +  ((int)GameController.instance.GetTimeBattle()% 60).ToString() + "s");
		
		popupWin.SetActive(true);
		blackAlpha.SetActive(true);
		
		MovePopup(popupWin, new Vector3(blackAlpha.transform.position.x, 0, popupWin.transform.position.z), easetype, 900.0f);
		
		btnQuitWin.OnClick += BtnQuitWinListener;
		btnRetryWin.OnClick += BtnRetryWinListener;
	}

	/// <summary>
	/// Each frame, feeds the timeline a fraction: elapsed battle time over the total defense time
	/// in Defense, or the vehicle's x over the road length in Protect.
	/// </summary>
	void Update ()
	{
		if (LevelController.level.GetGameMode() == DLevel.GameMode.Defense)
		{
			UpdateTimeLineDefense(GameController.instance.GetTimeBattle()/LevelController.instance.GetTotalTimeDefense());
		}
		else if (LevelController.level.GetGameMode() == DLevel.GameMode.Protect)
		{
			UpdateTimeLineProtect(GameController.instance.vehicle.GetXPos()/GameController.instance.GetDistanceRoadVehicle());
		}
	}

	/// <summary>
	/// Self-restarting loop: after GetIncrLeadership seconds of scaled time, adds one leadership
	/// point if the state is Play or Tutorial and the value is below the maximum, then starts a new
	/// copy of itself. It runs for the life of this object.
	/// </summary>
	IEnumerator WaitToProductionLeadership()
	{
		yield return new WaitForSeconds(DataManager.character.GetIncrLeadership());
		if (GameController.instance.state == GameController.State.Play || GameController.instance.state == GameController.State.Tutorial)
		{
			if (MainCharacter.instance.leadership < DataManager.character.GetLeadership())
			{
				MainCharacter.instance.leadership ++;
				UpdateProgressLeadership();
			}
		}
		
		StartCoroutine(WaitToProductionLeadership());
	}
	
	/// <summary>
	/// Same loop for energy, paced by GetIncrEnergy and capped by GetEnergy.
	/// </summary>
	IEnumerator WaitToProductionEnergy()
	{
		yield return new WaitForSeconds(DataManager.character.GetIncrEnergy());
		if (GameController.instance.state == GameController.State.Play || GameController.instance.state == GameController.State.Tutorial)
		{
			if (MainCharacter.instance.energy < DataManager.character.GetEnergy())
			{
				MainCharacter.instance.energy ++;
				UpdateProgressEnergy();
			}
		}

		StartCoroutine(WaitToProductionEnergy());
	}

	public void UpdateProgressEnergy()
	{
		Common.UpdateText(textEnergy, MainCharacter.instance.energy + " / " + DataManager.character.GetEnergy());
		// The cast keeps the ratio fractional: 30 energy out of a maximum of 120 gives a bar fill
		// of 0.25.
		Common.UpdateProgressBar(progressEnergy, (float)MainCharacter.instance.energy/DataManager.character.GetEnergy());
	}

	public void UpdateProgressLeadership()
	{
		Common.UpdateText(textLeadership, MainCharacter.instance.leadership + " / " + DataManager.character.GetLeadership());
		// Leadership sets the clip width directly instead of going through
		// Common.UpdateProgressBar; 20 of 40 clips the sprite to half width.
		progressLeadership.ClipRect = new Rect(0, 0, (float)MainCharacter.instance.leadership/DataManager.character.GetLeadership(), 1);
	}

	public void UpdateProgressCharHP()
	{
		progressCharHP.ClipRect = new Rect(0, 0, (float)MainCharacter.instance.hp/DataManager.character.GetHp(), 1);
	}

	public void UpdateProgressHauntHP(float val)
	{
		progressHauntHP.ClipRect = new Rect(0, 0, val, 1);
	}
	
	/// <summary>
	/// Steps a clipped HP bar down once per frame until it reaches targetWidth, then notifies the
	/// haunt object.
	/// </summary>
	IEnumerator CountTimeProcess(GameObject haunt, float targetWidth, tk2dClippedSprite spriteProcess, float speed)
	{
		yield return new WaitForSeconds(0.0002f);
		LoadProcess(haunt, targetWidth, spriteProcess, speed);
	}
	
	/// <summary>
	/// Each step takes speed off the clip width and schedules the next step. Example: width 1.0,
	/// target 0.6, speed 0.1 steps to 0.9, 0.8 and 0.7; then 0.7 - 0.1 is not above 0.6, so the
	/// width snaps to 0.6 and the haunt gets CheckHp. A target of 0 sends HpEqualZore instead.
	/// </summary>
	private void LoadProcess(GameObject haunt, float targetWidth, tk2dClippedSprite spriteProcess, float speed)
	{
		if (spriteProcess.ClipRect.width - speed > targetWidth)
		{
			spriteProcess.ClipRect = new Rect(0f, 0f, spriteProcess.ClipRect.width - speed, 1f);
			StartCoroutine(CountTimeProcess(haunt, targetWidth, spriteProcess, speed));
		}
		else
		{
			spriteProcess.ClipRect = new Rect(0f, 0f, targetWidth, 1f);
			if (targetWidth == 0)
			{
				haunt.SendMessage("HpEqualZore");
			}
			else
			{
				haunt.SendMessage("CheckHp");
			}
		}
	}

	public void UpdateTimeLineProtect(float time)
	{
		// Clamped to 1. From 0.5 onward, StartSpecialWave is called again every frame.
		if (time >= 1.0f)
		{
			time = 1.0f;
		}
		
		if (time >= 0.5f)
		{
			LevelController.instance.StartSpecialWave();
		}
		// The icon runs from timeline x - 207 at time 0 to x + 206 at time 1. The clip width is
		// then (icon x - timeline x + 225) / 438, which is 18/438 at the start and 431/438 at the
		// end.
		iconTimeLine.transform.position = new Vector3(-207 + time*413 + uiTopTimeLine.transform.position.x, iconTimeLine.transform.position.y, iconTimeLine.transform.position.z);
		uiTopTimeLineProgress.ClipRect = new Rect(0, 0, (iconTimeLine.transform.position.x - (uiTopTimeLine.transform.position.x - 225))/438, 1);
	}

	public void UpdateTimeLineDefense(float time)
	{
		if (time >= 1.0f)
		{
			time = 1.0f;
		}
		
		if (time >= 0.5f)
		{
			LevelController.instance.StartSpecialWave();
		}
		// Mirror of the Protect timeline: the icon runs from x + 206 to x - 207, and the width is
		// (timeline x + 225 - icon x) / 438, which is 19/438 at time 0 and 432/438 at time 1.
		iconTimeLine.transform.position = new Vector3(206 - time*413 + uiTopTimeLine.transform.position.x, iconTimeLine.transform.position.y, iconTimeLine.transform.position.z);
		uiTopTimeLineProgress.ClipRect = new Rect(0, 0, (uiTopTimeLine.transform.position.x + 225 - iconTimeLine.transform.position.x)/438, 1);
	}


	/// <summary>
	/// Returns false without showing anything when UISkillLevelUp.Show finds no skill. Otherwise
	/// the panel is placed at y = 900 and slid down to y = 0, so it always enters from the same
	/// side.
	/// </summary>
	public bool ShowPopupSkillLevelUp()
	{
		bool isShowPopup = uiSkillLevelUp.Show();
		if (isShowPopup)
		{
			blackAlpha.SetActive(true);
			
			uiSkillLevelUp.gameObject.transform.position = new Vector3(blackAlpha.transform.position.x, 900, uiSkillLevelUp.gameObject.transform.position.z);
			MovePopup(uiSkillLevelUp.gameObject, new Vector3(blackAlpha.transform.position.x, 0, uiSkillLevelUp.gameObject.transform.position.z), easetype, 900.0f);
		}
		return isShowPopup;
	}

	public void HidePopupSkillLevelUp()
	{
		blackAlpha.SetActive(false);
		// Slides the panel out to y = -900 rather than back up.
		MovePopup(uiSkillLevelUp.gameObject, new Vector3(blackAlpha.transform.position.x, -900, uiSkillLevelUp.gameObject.transform.position.z), easetype, 900.0f);
	}

	public void ShowAnimationLevelUp()
	{
		// Shows one more than the level stored in DataManager.
		Common.UpdateText(textLevel, (DataManager.character.GetLv() + 1).ToString());
		animationLevelUp.gameObject.SetActive(true);
		
		// Plays four looping Spine tracks together, one animation per track index 0 to 3.
		animationLevelUp.state.SetAnimation (0, "brust", true);
		animationLevelUp.state.SetAnimation(1, "levelup", true);
		animationLevelUp.state.SetAnimation(2, "star_small", true);
		animationLevelUp.state.SetAnimation(3, "wing", true);
	}

	public void HideAnimationLevelUp()
	{
		animationLevelUp.gameObject.SetActive(false);
	}

	public void ShowAnimationVictory()
	{
		blackAlpha.SetActive(true);
		animationVictory.gameObject.SetActive(true);

		// starWin of 1, 2 or 3 picks the matching one-shot animation on track 0; any other value
		// sets no animation.
		switch(GameController.instance.starWin)
		{
		case 1:
			animationVictory.state.SetAnimation(0, "1Star", false);
			break;
		case 2:
			animationVictory.state.SetAnimation(0, "2Star", false);
			break;
		case 3:
			animationVictory.state.SetAnimation(0, "3Star", false);
			break;
		}

		// Every Spine event raised by the track-0 animation plays the star sound.
		animationVictory.state.GetCurrent (0).Event += AnimationWinSoundHandler;
	}

	void AnimationWinSoundHandler (Spine.AnimationState state, int trackIndex, Spine.Event e){
		MusicManager.instance.PlayAudio(MusicManager.instance.starAudio);
	}

	public void HideAnimationVictory()
	{
		animationVictory.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reuses the mission popup to show mission results: the mission view is on, the pause view is
	/// off and the Play button is hidden.
	/// </summary>
	public void ShowPopupMisionWin()
	{
		missionUIPause.SetActive(false);
		missionUIMission.SetActive(true);
		btnPlayMission.gameObject.SetActive(false);

		blackAlpha.SetActive(true);
		misisonPopup.transform.position = new Vector3(blackAlpha.transform.position.x, 900, misisonPopup.transform.position.z);
		MovePopup(misisonPopup, new Vector3(blackAlpha.transform.position.x, 0, misisonPopup.transform.position.z), easetype, 900.0f);
	}

	public void ShowPopupMision()
	{
		blackAlpha.SetActive(true);
		misisonPopup.transform.position = new Vector3(blackAlpha.transform.position.x, 900, misisonPopup.transform.position.z);
		MovePopup(misisonPopup, new Vector3(blackAlpha.transform.position.x, 0, misisonPopup.transform.position.z), easetype, 900.0f);
	}
	
	public void HidePopupMision()
	{
		blackAlpha.SetActive(false);
		// Slides out to y = -900 at speed 300, slower than the 900 used for every popup slide-in.
		MovePopup(misisonPopup, new Vector3(blackAlpha.transform.position.x, -900, misisonPopup.transform.position.z), easetype, 300.0f);
	}

	/// <summary>
	/// Uses iTween speed rather than time, so a longer slide takes longer. ignoretimescale keeps
	/// popups moving while the game is paused.
	/// </summary>
	public void MovePopup(GameObject gameObject, Vector3 endPos, string typeMove, float speed)
	{
		Hashtable args = new Hashtable();
		args.Add ("position", endPos);
		args.Add ("speed", speed);
		args.Add ("easetype", typeMove);
		args.Add ("ignoretimescale", true);
		iTween.MoveTo(gameObject, args);
	}

	/// <summary>
	/// index is one-based: with index 2, element 1 is skipped and every other teammate button
	/// starts its wait.
	/// </summary>
	public void StartDelayAllTeammate(int index)
	{
		for (int i = 0; i < arrTeammateUI.Length; i ++)
		{
			if (i != index - 1)
			{
				arrTeammateUI[i].StartWaitAll();
			}
		}
	}
}
