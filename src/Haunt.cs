/*
 * Tracks the HP and animation of a structure attacked during battle. Start copies its HP from the
 * level, swaps in boss skeleton data on level 60 and deactivates it in Defense and Protect modes.
 * Hits lower HP to a floor of zero, update the UI bar and ask LevelController for special waves at
 * half and tenth HP. Reaching zero calls BeDestroyed, which plays the explosion and either spawns
 * the boss or wins the game. A laser hit effect stays visible while hits keep coming, timed by
 * countLaze.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class Haunt : MonoBehaviour {
	
	public enum State{Normal,Destroyed};
	public int hp;
	public int hpMax;
	public State state;
	public SkeletonAnimation frontSkeleton;
	public SkeletonAnimation backSkeleton;
	public SkeletonDataAsset frontBossSkeleton;
	public SkeletonDataAsset backBossSkeleton;
	public Explosion explosion1;
	public Explosion explosion2;
	public tk2dSpriteAnimator lazeEffect;
	private int countLaze;
	private TimerClass mTimer;

	void Start () {
		mTimer = new TimerClass();
		mTimer.StartTimer();
		// On level 60 the skeletons move 242 units right, loop "bubble" on track 5 and the object
		// drops to y −75.
		if(LevelController.level.GetLevel() == 60){
			frontSkeleton.skeletonDataAsset = frontBossSkeleton;
			backSkeleton.skeletonDataAsset = backBossSkeleton;
			frontSkeleton.Reset();
			backSkeleton.Reset();
			frontSkeleton.gameObject.transform.position += new Vector3(242,0,0);
			backSkeleton.gameObject.transform.position +=new Vector3(242,0,0);
			frontSkeleton.state.SetAnimation(5,"bubble",true);
			transform.position = new Vector3(transform.position.x,-75,transform.position.z);
		}
		if((LevelController.level.GetGameMode() == DLevel.GameMode.Defense) || (LevelController.level.GetGameMode() == DLevel.GameMode.Protect)){
			gameObject.SetActive(false);
		}
		hpMax = LevelController.level.GetHPHaunt();
		hp = hpMax;
		frontSkeleton.state.SetAnimation(0,"excute",true);
		backSkeleton.state.SetAnimation(0,"excute",true);
	}
	
	void Update () {
	
	}
	
	public void Attacked(int[] dmgAndId){
		if(state == State.Normal){
			DownHp(dmgAndId);
		}
	}
	
	void DownHp (int[] dmgAndId){
		// Damage is the first array entry converted by DataManager; a larger loss clamps to zero,
		// so 50 HP hit for 80 becomes 0.
		if(hp >= DataManager.GetCommonHPLost(dmgAndId[0])){
			hp -= DataManager.GetCommonHPLost(dmgAndId[0]);
		}else{
			hp = 0;
		}

				
		frontSkeleton.state.SetAnimation(1,"attacked",false);
		backSkeleton.state.SetAnimation(1,"attacked",false);
		UIController.instance.UpdateProgressHauntHP((float)hp/(float)hpMax);
		
		if(hp == 0){
			BeDestroyed();
		}else if(hp <= hpMax/2){
			LevelController.instance.StartSpecialWave();
			if(hp <= hpMax/10){
				LevelController.instance.StartSpecialWave10();
			}
		}
	}

	public void CheckHp(){
		if(hp <= hpMax/2){
			LevelController.instance.StartSpecialWave();
			if(hp <= hpMax/10){
				LevelController.instance.StartSpecialWave10();
			}
		}
	}
	
	public void HpEqualZore(){
		BeDestroyed();
	}

	public void AttackedBySpecialGun(int[] dmgAndId){
		if(state == State.Normal){
			Attacked(dmgAndId);
			//effect attacked here
			if(!lazeEffect.gameObject.activeSelf){
				lazeEffect.gameObject.SetActive(true);
				lazeEffect.Play("DameLaze_3");
			}
			// Each hit resets countLaze to 2, but a coroutine chain starts only when it is at 0. A
			// hit at 0 s hides the effect at 1.2 s, while a second hit at 0.9 s delays hiding
			// until 1.8 s.
			if(countLaze <= 0){
				countLaze = 2;
				StartCoroutine(WaitToCountEffectLaze());
			}else{
				countLaze = 2;
			}
		}
	}
	
	public void BeDestroyed(){
		// Setting Destroyed stops a second destruction during Play. Tutorial step 11 plays the
		// same animation and advances the tutorial but leaves state unchanged.
		if(GameController.instance.state == GameController.State.Play){
			if(state == State.Normal){
				if(lazeEffect.gameObject.activeSelf){
					lazeEffect.gameObject.SetActive(false);
				}
				if(LevelController.level.GetLevel() == 60){
					frontSkeleton.state.ClearTrack(5);
				}
				
				PlayAnimationDestroyHaunt();
				state = State.Destroyed;
				if(LevelController.level.GetGameMode() == DLevel.GameMode.Boss){
					MusicManager.instance.PlayAudio(MusicManager.instance.bossAppearAudio);
					LevelController.instance.CreateBoss();
				}else{
					GameController.instance.Win();
				}
			}
		}
		if(GameController.instance.state == GameController.State.Tutorial){
			if(GameController.instance.stateTuTorial == 11){
				PlayAnimationDestroyHaunt();
				GameController.instance.DoneStateTuTorial();
			}
		}
	}

	void PlayAnimationDestroyHaunt(){
		MusicManager.instance.PlayAudio(MusicManager.instance.endHauntAudio);
		// Boss mode passes the "Teammate" tag and 500 to the explosions; other modes pass "Zombie"
		// and 1000.
		if(LevelController.level.GetGameMode() == DLevel.GameMode.Boss){
			explosion1.EmitHaunt(500,100000,-2,"Teammate");
			explosion2.EmitHaunt(500,100000,-2,"Teammate");
		}else{
			explosion1.EmitHaunt(1000,100000,-2,"Zombie");	
			explosion2.EmitHaunt(1000,100000,-2,"Zombie");
		}
		frontSkeleton.state.SetAnimation(0,"destroyed",false);
		backSkeleton.state.SetAnimation(0,"destroyed",false);
	}

	IEnumerator WaitToCountEffectLaze(){
		yield return new WaitForSeconds(0.6f);
		countLaze --;
		if(countLaze <=0){
			// The effect is left alone once the Haunt is destroyed, because BeDestroyed has
			// already hidden it.
			if(state != State.Destroyed){
				if(lazeEffect.gameObject.activeSelf){
					lazeEffect.gameObject.SetActive(false);
				}
			}
		}else{
			StartCoroutine(WaitToCountEffectLaze());
		}
	}
}
