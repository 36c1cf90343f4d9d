/*
 * Drives one battlefield unit tagged either "Teammate" or "Zombie". Start creates and parents its
 * effect objects, and LoadInfo fills its stats. While the game is in Play or in certain tutorial
 * steps, Update runs a state machine of Walk, Idle, Attack, Skill and Die that finds targets
 * through TargetFinder and passes attacks on with SendMessage. Hits come in through Attacked as an
 * int array of damage and source id. It lowers hp, applies knockback and effects, and may call
 * Die. Die pays out rewards, plays death visuals and removes the object through timed coroutines.
 * Teammates near the main character get the aura: a replacement walk speed and regeneration once
 * per second.
 */
using UnityEngine;
using System.Collections;

public class CharState : MonoBehaviour {

	/// <summary>
	/// Teammates stop walking once x reaches this value, and zombies stop at MainCharacter.xMin
	/// instead.
	/// </summary>
	public float xMax;
	public State state;
	public int id;
	public int hp;
	public int hpMax;
	public int range;
	public int speed;
	public int speedAura;
	/// <summary>
	/// +1 for teammates and -1 for zombies, as set in LoadInfo. It gives both the walk direction
	/// and the opposite direction of knockback.
	/// </summary>
	public int direct;
	public float delay;
	public int dmg;
	public int dmgAura;
	int earnExp;
	int earnMoney;

	//Skill Ice
	bool isIce;

	//Skill Aura
	public bool isAura;

	//Skill Down
	bool isDown;

	public Transform anchor;
	public float offsetHead;

	SkeletonAnimation skeleton;
	public tk2dSpriteAnimator lazeEffect;
	public GameObject windEffect;
	[HideInInspector]
	public Spine.AnimationState stateAnim;
	tk2dClippedSprite progressHP;
	[HideInInspector]
	public GameObject target;
	GameObject auraObj;
	/// <summary>
	/// Counts the seconds since the last aura heal and is reset after each heal.
	/// </summary>
	float timeRestoreHpAura;

	BloodEffectPool effectBlood;
	SkeletonAnimation reviveAnimator;
	SkeletonAnimation iceAnimator;
	SkeletonAnimation changeAnimator;
	SkeletonAnimation burnAnimator;

	/// <summary>
	/// When false, a unit that sees a target idles instead of attacking.
	/// </summary>
	public bool isCanAttack = true;
	/// <summary>
	/// Cleared during the boss skill animation and restored by Skill(). While it is false, hits
	/// from source 12 show no laze effect.
	/// </summary>
	public bool isCanLaze = true;

	void Start () {
		isAura = false;
		skeleton = GetComponentInChildren<SkeletonAnimation>();
		stateAnim = skeleton.state;
		isCanAttack = true;
		timeRestoreHpAura = 0.0f;

		// Every effect object is created here. Attacked, Die, Freeze and RestoreHP50 use them, so
		// those calls rely on Start having run.
		GameObject reviveEffect = (GameObject)Instantiate(GameController.instance.reviveEffectPrefab, transform.position - new Vector3(0f, 0f, 0.001f), GameController.instance.reviveEffectPrefab.transform.rotation);
		reviveAnimator = reviveEffect.GetComponent<SkeletonAnimation>();
		reviveEffect.transform.parent = transform;
		reviveEffect.SetActive(false);

		GameObject iceEffect = (GameObject)Instantiate(GameController.instance.iceEffectPrefab, transform.position - new Vector3(0f, 0f, 0.002f), GameController.instance.iceEffectPrefab.transform.rotation);
		iceAnimator = iceEffect.GetComponent<SkeletonAnimation>();
		iceEffect.transform.parent = transform;
		iceEffect.SetActive(false);

		GameObject changeEffect = (GameObject)Instantiate(GameController.instance.changeEffectPrefab, transform.position - new Vector3(10f, -75f, 0.002f), GameController.instance.changeEffectPrefab.transform.rotation);
		changeAnimator = changeEffect.GetComponent<SkeletonAnimation>();
		changeEffect.transform.parent = transform;
		changeEffect.SetActive(false);

		GameObject burnEffect = (GameObject)Instantiate(GameController.instance.burnEffectPrefab, skeleton.transform.position - new Vector3(0f, 15f, 0.002f), GameController.instance.burnEffectPrefab.transform.rotation);
		burnAnimator = burnEffect.GetComponent<SkeletonAnimation>();
		burnEffect.transform.parent = transform;
		burnEffect.SetActive(false);

		GameObject bloodEffect = (GameObject)Instantiate(GameController.instance.bloodEffectPoolPrefab, anchor.position - new Vector3(0f, 0f, 0.001f), GameController.instance.bloodEffectPoolPrefab.transform.rotation);
		effectBlood = bloodEffect.GetComponent<BloodEffectPool>();
		bloodEffect.transform.parent = transform;

		// Placed offsetHead + 100 above the unit. It stays hidden until the unit is hit.
		GameObject progress = (GameObject)Instantiate(GameController.instance.hpProgressPrefab, transform.position + new Vector3(0f, offsetHead + 100f, -0.2f), GameController.instance.hpProgressPrefab.transform.rotation);
		progressHP = progress.GetComponent<tk2dClippedSprite>();
		progress.transform.parent = transform;
		progress.SetActive(false);

		// Only teammates get an aura object, and CheckState uses it only for teammates.
		if(tag.Equals("Teammate")){
			auraObj = (GameObject)Instantiate(GameController.instance.auraPrefab, transform.position + new Vector3(0f, 0f, 5.2f), GameController.instance.auraPrefab.transform.rotation);
			auraObj.transform.parent = transform;
			auraObj.SetActive(false);
		}

		if(tag.Equals("Zombie") && id == 15){
			stateAnim.SetAnimation(2, "smoke", true);
		}
	}

	/// <summary>
	/// hpMax copies the starting hp. In Defense mode, teammates with ids 2, 6 or 8 get 200 extra
	/// range, so a range of 300 becomes 500.
	/// </summary>
	public void LoadInfo(int hp, int range, int speed, int speedAura, float delay, int dmg, int dmgAura, int earnMoney, int earnExp){
		this.hp = hp;
		this.range = range;
		this.speed = speed;
		this.speedAura = speedAura;
		this.delay = delay;
		this.dmg = dmg;
		this.dmgAura = dmgAura;
		hpMax = hp;
		direct = 1;
		this.earnExp = earnExp;
		this.earnMoney = earnMoney;
		if(tag.Equals("Zombie")){
			direct = -1;
		}

		if(tag.Equals("Teammate") && LevelController.level.GetGameMode() == DLevel.GameMode.Defense){
			if(id == 2 || id == 6 || id == 8){
				this.range += 200;
			}
		}
	}

	void Update(){
		// Units keep acting during tutorial steps 4, 6, 8 and 11 even when the game isn't in Play.
		if(GameController.instance.state == GameController.State.Play || GameController.instance.stateTuTorial == 4 || GameController.instance.stateTuTorial == 6
			|| GameController.instance.stateTuTorial == 8 || GameController.instance.stateTuTorial == 11){
			// Each method acts only in its own state. A change made by one is seen by the later
			// calls in the same frame, so a unit that leaves Walk for Idle is checked by IDLE at
			// once.
			Walk();
			IDLE();
			Attack();
			Skill();
			CheckState();
		}

		// New animation entries start at normal speed, so a frozen unit has track 0 forced back to
		// 0 every frame.
		if(isIce && state != State.Die && skeleton.state.GetCurrent(0).timeScale != 0){
			skeleton.state.GetCurrent(0).timeScale = 0;
		}
	}

	void Walk(){
		if(state == State.Walk){
			GameObject target = TargetFinder.CheckAhead(anchor.position, range, direct, tag);
			if(tag.Equals("Zombie")){
				CharAttack cAttack = GetComponent<CharAttack>();
				if(cAttack.typeAttack == CharAttack.TypeAttack.ShootObj || cAttack.typeAttack == CharAttack.TypeAttack.Gun){
					// Past x 2650, ranged zombies look only 90 ahead, so they keep walking until a
					// target is that close.
					if(transform.position.x > 2650f){
						target = TargetFinder.CheckAhead(anchor.position, 90f, direct, tag);
					}
				}
			}
			// A frozen unit neither starts attacks nor moves.
			if(isIce == false && target != null){
				if(isCanAttack){
					ChangeStateToAttack(target);
				}else{
					ChangeStateToIdle();
				}
			}else if(isIce == false){
				if(isAura){
					// The aura speed replaces the base speed. It is not added to it.
					transform.position += new Vector3(speedAura * Time.deltaTime * direct, 0f, 0f);
				}else{
					transform.position += new Vector3(speed * Time.deltaTime * direct, 0f, 0f);
				}

				if(tag.Equals("Teammate") && transform.position.x >= xMax ){
					ChangeStateToIdle();
				}
				if(tag.Equals("Zombie") && transform.position.x <= MainCharacter.instance.xMin){
					ChangeStateToIdle();
				}
			}
		}
	}

	void IDLE(){
		if(state == State.Idle){
			GameObject target = TargetFinder.CheckAhead(anchor.position, range, direct, tag);
			if(target != null){
				if(isCanAttack){
					ChangeStateToAttack(target);
				}else{
					ChangeStateToIdle();
				}
			}else{
				if(tag.Equals("Teammate") && transform.position.x < xMax ){
					ChangeStateToWalk();
				}
				if(tag.Equals("Zombie") && transform.position.x > MainCharacter.instance.xMin){
					ChangeStateToWalk();
				}
			}
		}
	}

	void Attack(){
		if(state == State.Attack){
			// Attack lasts while track 0 plays "attack". Once another animation takes over, the
			// unit falls back to Idle.
			if(!stateAnim.GetCurrent(0).Animation.name.Equals("attack") ){
				state = State.Idle;
			}
		}
	}

	void Skill(){
		if(state == State.Skill){
			if(!stateAnim.GetCurrent(0).Animation.name.Equals("skill") ){
				state = State.Idle;
				isCanLaze = true;
			}
		}
	}

	void CheckState(){
		if(state != State.Die){
			if(tag.Equals("Teammate")){
				// Only the x distance to the main character counts.
				if(Mathf.Abs(transform.position.x - MainCharacter.instance.transform.position.x) <= DataManager.character.GetAuraDistance()){
					if(!isAura){
						isAura = true;
						auraObj.SetActive(true);
						auraObj.GetComponent<AuraEffect>().StartScale();
					}

					if(GameController.instance.stateTuTorial == 8){ //Da Apply Aura
						GameController.instance.DoneStateTuTorial();
					}
				}else{
					isAura = false;
					auraObj.GetComponent<AuraEffect>().StopScale();
					auraObj.SetActive(false);
				}
			}

			if(isAura){
				if(timeRestoreHpAura >= 1.0f){
					// The heal is hpMax times the aura fraction, rounded to the nearest int. For
					// example, hpMax 100 and 0.05 give 5 hp per second, capped at hpMax.
					hp += System.Convert.ToInt32(hpMax * DataManager.character.GetAuraHp());
					if(hp > hpMax){
						hp = hpMax;
					}
					Common.UpdateProgressBar(progressHP, (float)hp / (float)hpMax);
					// Resetting to zero drops the overshoot, so heals come a little more than a
					// second apart.
					timeRestoreHpAura = 0.0f;
				}else{
					timeRestoreHpAura += Time.deltaTime;
				}
			}
		}
	}

	public void ChangeStateToIdle(){
		// The loop restarts only when a different animation is playing, so calling this every
		// frame doesn't reset idle.
		if( stateAnim.GetCurrent(0).Animation != null && !stateAnim.GetCurrent(0).Animation.Name.Equals("idle") ) {
			stateAnim.SetAnimation(0, "idle", true);
			if(tag.Equals("Zombie") && id == 15){
				stateAnim.SetAnimation(2, "smoke", false);
			}
		}

		state = State.Idle;
	}

	void ChangeStateToWalk(){
		if( stateAnim.GetCurrent(0).Animation != null && !stateAnim.GetCurrent(0).Animation.Name.Equals("walk") ) {
			stateAnim.SetAnimation(0, "walk", true);
			if(tag.Equals("Zombie") && id == 15){
				stateAnim.SetAnimation(2, "smoke", true);
			}
		}

		state = State.Walk;
	}

	public void StartBossWave(){
		StartCoroutine(WaitBossWave());
	}


	/// <summary>
	/// Repeats every boss-wave duration until the unit dies, and each cycle spawns a boss-wave
	/// monster. Units whose attack type isn't Skill also play "skill" once and then queue "idle",
	/// and Skill() ends that state when "skill" stops.
	/// </summary>
	IEnumerator WaitBossWave(){
		yield return new WaitForSeconds(LevelController.level.GetBossWave().GetDuration());

		if(state != State.Die){
			CharAttack cAttack = GetComponent<CharAttack>();
			if(cAttack.typeAttack != CharAttack.TypeAttack.Skill){
				isCanLaze = false;
				stateAnim.SetAnimation(0, "skill", false);
				stateAnim.AddAnimation(0, "idle", true, 0);
				state = State.Skill;
			}
			LevelController.instance.CreateBossWaveMonster();
			StartCoroutine(WaitBossWave());
		}
	}

	public void ChangeStateToAttack(GameObject target){
		this.target = target;
		// SendMessage calls every Attack method on this GameObject's components, whatever its
		// access, this class's own included. The attack code reads the target stored here.
		SendMessage("Attack");
	}

	/// <summary>
	/// dmgAndId[0] is the raw damage, which DataManager converts to hp lost. dmgAndId[1] is the
	/// source id, with -1 for none. A nonzero third element makes the knockback five times longer.
	/// </summary>
	public void Attacked(int[] dmgAndId) {
		if(state != State.Die){
			// Sources 12 and 13 cause no blood and no knockback. Source 12 also shows the laze
			// effect while isCanLaze is set.
			if(dmgAndId[1] == 12 || dmgAndId[1] == 13){
				if(dmgAndId[1] == 12 && isCanLaze){
					//Laze
					if(!lazeEffect.gameObject.activeSelf){
						lazeEffect.gameObject.SetActive(true);
						lazeEffect.Play();
					}

					// Each hit sets the counter back to 2, and only one countdown coroutine runs
					// at a time. The effect hides 0.6 to 1.2 s after the last hit.
					if(countLaze <= 0){
						countLaze = 2;
						StartCoroutine(WaitToCountEffectLaze());
					}else{
						countLaze = 2;
					}
				}
			}else{
				if(lazeEffect != null && lazeEffect.gameObject.activeSelf){
					lazeEffect.gameObject.SetActive(false);
				}
				effectBlood.Emit(Random.Range(3,5), transform.position.y, tag.Equals("Teammate"));
			}

			hp -= DataManager.GetCommonHPLost(dmgAndId[0]);
			if(hp <= 0){
				// A kill by source n is counted in arrGun row n - 1.
				if(dmgAndId[1] > -1)
					MainCharacter.instance.arrGun[dmgAndId[1] - 1, 1] += 1;
				if(dmgAndId[1] == 13){
					Die(true); //Fire
				}else{
					Die(false);
				}
			}else{
				// These zombie ids are never knocked back. Freeze also skips the same ids.
				if(tag.Equals("Zombie") && (id == 12 || id == 16 || id == 19 || id == 20  || id == 21)){
					//Ko dc Knock Back
				}else{
					//Knock Back
					if(dmgAndId[1] != 12 && dmgAndId[1] != 13){
						// Knockback happens only while the unit is right of xMin. A zombie with
						// direct -1 moves +attackedDistance, or five times that for a shotgun hit.
						if(transform.position.x > MainCharacter.instance.xMin){
							if(dmgAndId.Length == 3 && dmgAndId[2] != 0){
								transform.position += new Vector3(GameController.instance.attackedDistance * -(direct * 5), 0f, 0f); //Shotgun
							}else{
								transform.position += new Vector3(GameController.instance.attackedDistance * -(direct), 0f, 0f);
							}
						}
					}
				}
			}

			// Destroy in Die takes effect at the end of the frame, so the bar can still be updated
			// after a killing hit.
			Common.UpdateProgressBar(progressHP, (float)hp / (float)hpMax);
			stateAnim.SetAnimation(1, "attacked", false);

			// The bar shows for 2 s from the first hit. Later hits while it is visible don't
			// extend that time.
			if(!progressHP.gameObject.activeSelf){
				progressHP.gameObject.SetActive(true);
				StartCoroutine(WaitHideHP());
			}
		}
	}


	/// <summary>
	/// Only boss 16 has an effect. A teammate hit by it is replaced by a monster at its position
	/// and dies without burning.
	/// </summary>
	public void SkillBossAttacked(int idBoss){
		if(state != State.Die){
			switch(idBoss){
			case 16: //Toxic
				if(tag.Equals("Teammate")){
					StartChangeEffect();

					LevelController.instance.ChangeTeammateToMonster(transform.position);

					Die(false);
				}
				break;

			case 19: //Thug
				break;

			case 21: //Executioner
				break;
			}
		}
	}

	public void AttackedByLazeGun(int[] dmgAndId){
		if(state != State.Die){
			Attacked(dmgAndId);
		}
	}

	public void AttackedByFireGun(int[] dmgAndId){
		if(state != State.Die){
			Attacked(dmgAndId);
		}
	}

	IEnumerator WaitHideHP(){
		yield return new WaitForSeconds(2.0f);
		if(progressHP != null){
			progressHP.gameObject.SetActive(false);
		}
	}

	public void Die(bool isBurn){
		// Set first, so every entry point that checks for Die ignores this unit from now on.
		state = State.Die;

		if(tag.Equals("Zombie")){
			MusicManager.instance.PlayRandomZombieDie();
		}

		if(auraObj != null && auraObj.activeSelf){
			auraObj.SetActive(false);
		}

		if(windEffect != null && windEffect.activeSelf){
			windEffect.SetActive(false);
		}

		if(lazeEffect != null && lazeEffect.gameObject.activeSelf){
			lazeEffect.gameObject.SetActive(false);
		}

		iceAnimator.gameObject.SetActive(false);
		if(skeleton.state.GetCurrent(0).timeScale != 1){
			skeleton.state.GetCurrent(0).timeScale = 1;
		}
		// A sped-up animation also resets the global Time.timeScale to 1.
		if(stateAnim.TimeScale > 1){
			stateAnim.TimeScale = 1;
			Time.timeScale = 1f; //Khi giet hero phat ma cu dang click neu ko se ko ve trang thai binh thg dc
		}

		if(tag.Equals("Zombie")){
			if(GameController.instance.state != GameController.State.Tutorial){
				GameController.instance.AddEarnExp(earnExp);
				GameController.instance.AddEarnMoney(earnMoney);
			}
		}else if(tag.Equals("Teammate")){
			// Teammate deaths are counted per unit type in arrUnit row id - 1.
			MainCharacter.instance.arrUnit[id - 1, 1] += 1;
		}
		// WaitHideHP checks for null because this bar may already be gone.
		Destroy(progressHP.gameObject);


		// A burning death hides the skeleton and plays the burn animation. Any other death emits
		// blood, plays "die" and scatters meat.
		if(isBurn)
		{
			skeleton.gameObject.SetActive(false);
			burnAnimator.gameObject.SetActive(true);
			burnAnimator.state.SetAnimation(0, "effect", false);
		}else{
			effectBlood.Emit(10, transform.position.y, tag.Equals("Teammate"));
			stateAnim.SetAnimation(0, "die", false);

			if(id == 21) {
				GameController.instance.meatPool.EmitBoss(transform.position + new Vector3(0f, offsetHead, 0f), transform.position.y, 16);
				gameObject.GetComponent<BossBuzz>().PlayAnimationBossBuzz();
			}else{
				GameController.instance.meatPool.Emit(transform.position + new Vector3(0f, offsetHead, 0f), transform.position.y, 16);
			}
		}

		if(GameController.instance.stateTuTorial == 4){ //Da Giet Zombie
			GameController.instance.DoneStateTuTorial();
		}
		if(GameController.instance.stateTuTorial == 6){ //Da Giet Hero
			GameController.instance.DoneStateTuTorial();
		}

		// The burning body is removed after 3 s. Other bodies then blink before they are removed.
		StartCoroutine(WaitToEffectDie(isBurn));
	}

	IEnumerator WaitToEffectDie(bool isBurn){
		yield return new WaitForSeconds(3.0f);
		if(!isBurn){
			StartCoroutine(WaitToDestroy());
		}else{
			Destroy(gameObject);
		}
	}

	int countEffectDie = 0;
	/// <summary>
	/// Toggles the skeleton every 0.1 s. After six toggles, the seventh tick destroys the blood
	/// pool and the unit, about 0.7 s in total.
	/// </summary>
	IEnumerator WaitToDestroy(){
		yield return new WaitForSeconds(0.1f);
		if(countEffectDie >= 6){
			effectBlood.DestroyPool();
			Destroy(gameObject);
		}else{
			countEffectDie++;
			if(skeleton.gameObject.activeSelf){
				StartCoroutine(WaitToDestroy());
				skeleton.gameObject.SetActive(false);
			}else{
				StartCoroutine(WaitToDestroy());
				skeleton.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Zombies are kept at least 100 right of xMin. Each unit gets a random y lane, and z = y / 100
	/// sets depth from the lane, so y -15 gives z -0.15.
	/// </summary>
	public void ConfigPosition(){
		float posX = transform.position.x;
		if(tag.Equals("Zombie")){
			if(transform.position.x <= MainCharacter.instance.xMin + 100f){
				posX = MainCharacter.instance.xMin + 100f;
			}
		}

		int posY = 0;
		if(LevelController.level.GetGameMode() == DLevel.GameMode.Protect){
			CharAttack cAttack = GetComponent<CharAttack>();
			if(cAttack.typeAttack == CharAttack.TypeAttack.None || cAttack.typeAttack == CharAttack.TypeAttack.Melee){
				posY = Random.Range(0, -20);
				transform.position = new Vector3(posX, posY, posY / 100f);
				return;
			}
		}
		// The int overload excludes the maximum, so y falls in -20..19.
		posY = Random.Range(-20, 20);
		transform.position = new Vector3(posX, posY, posY / 100f);
	}


	public void ConfigPositionChangeTeammate(){
		float posX = transform.position.x;
		if(tag.Equals("Zombie")){
			if(transform.position.x <= MainCharacter.instance.xMin + 100f){
				posX = MainCharacter.instance.xMin + 100f;
			}
		}

		int posY = 0;
		// Moves the unit up by 2 and truncates toward zero, keeping z = y / 100.
		posY = (int)(transform.position.y + 2);
		transform.position = new Vector3(posX, posY, posY / 100f);
	}

	public void RestoreHP50(){
		if(state != State.Die){
			// Integer halving: hpMax 75 restores 37.
			hp += hpMax / 2;
			if(hp > hpMax){
				hp = hpMax;
			}
			Common.UpdateProgressBar(progressHP, (float)hp / (float)hpMax);

			if(!reviveAnimator.gameObject.activeSelf){
				reviveAnimator.gameObject.SetActive(true);
				reviveAnimator.state.SetAnimation(0, "effect", false);
				// The handler is attached to the current entry and detaches itself when the effect
				// ends.
				reviveAnimator.state.GetCurrent(0).End += ReviveCompleteHandler;
			}
		}
	}

	void ReviveCompleteHandler(Spine.AnimationState state, int trackIndex) {
		reviveAnimator.state.GetCurrent(0).End -= ReviveCompleteHandler;
		reviveAnimator.gameObject.SetActive(false);
	}

	public void Freeze() {
		if(id == 12 || id == 16 || id == 19 || id == 20  || id == 21)
			return;

		if(isIce == false && state != State.Die){
			MusicManager.instance.PlayAudio(MusicManager.instance.freezeAudio);
			isIce = true;
			// Freezing also lets Update keep track 0 stopped, and WaitToEffectIce undoes both
			// after 5 s.
			skeleton.state.GetCurrent(0).timeScale = 0;
			if(!iceAnimator.gameObject.activeSelf){
				iceAnimator.gameObject.SetActive(true);
				iceAnimator.state.SetAnimation(0, "effect", false);
				iceAnimator.state.GetCurrent(0).End += IceCompleteHandler;
				StartCoroutine(WaitToEffectIce());
			}
		}

	}

	/// <summary>
	/// Only detaches itself. The ice object stays visible until WaitToEffectIce hides it.
	/// </summary>
	private void IceCompleteHandler(Spine.AnimationState state, int trackIndex) {
		iceAnimator.state.GetCurrent(0).End -= IceCompleteHandler;
	}

	public void StartChangeEffect(){
		if(state != State.Die){
			if(!changeAnimator.gameObject.activeSelf){
				changeAnimator.gameObject.SetActive(true);
				changeAnimator.state.SetAnimation(0, "effect", false);
			}
		}
	}

	IEnumerator WaitToEffectIce(){
		yield return new WaitForSeconds(5f);
		if(state != State.Die){
			if(iceAnimator.gameObject.activeSelf){
				isIce = false;
				skeleton.state.GetCurrent(0).timeScale = 1;
				iceAnimator.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Converts current / max into a clip width. A zero speed sets it at once. Any other speed
	/// moves the width toward the target by speed per step, with the direction kept in the shared
	/// isDown field.
	/// </summary>
	public void UpdateProgressBar(tk2dClippedSprite progress, float currentNumeral, float maxNumeral, float speed){
		float targetWidth = currentNumeral / maxNumeral;

		if(speed != 0.0f){ //Dung cho xp
			if(targetWidth > progress.ClipRect.width){
				isDown = false;
			}else{
				isDown = true;
			}
			StartCoroutine(CountTimeProcess(targetWidth, progress, speed));
		}else{
			progress.ClipRect = new Rect(0, 0, targetWidth, 1); //Dung cho gun config
		}
	}

	IEnumerator CountTimeProcess(float targetWidth, tk2dClippedSprite spriteProcess, float speed){
		// Each step waits about one frame. Going from 0.2 to 0.5 at speed 0.1 steps through 0.3,
		// 0.4 and 0.5, then one more step confirms 0.5 and stops.
		yield return new WaitForSeconds(0.0001f);

		LoadProcess(targetWidth, spriteProcess, speed);
	}

	void LoadProcess(float targetWidth, tk2dClippedSprite spriteProcess, float speed){
		if(isDown == false){ //Dau hon
			if(spriteProcess.ClipRect.width + speed > targetWidth){
				spriteProcess.ClipRect = new Rect(0, 0, targetWidth, 1);
			}else{
				spriteProcess.ClipRect = new Rect(0, 0, spriteProcess.ClipRect.width + speed, 1);
				StartCoroutine(CountTimeProcess(targetWidth, spriteProcess, speed));
			}
		}else{ //Tru
			if(spriteProcess.ClipRect.width - speed < targetWidth){
				spriteProcess.ClipRect = new Rect(0, 0, targetWidth, 1);
			}else{
				spriteProcess.ClipRect = new Rect(0, 0, spriteProcess.ClipRect.width - speed, 1);
				StartCoroutine(CountTimeProcess(targetWidth, spriteProcess, speed));
			}
		}
	}

	/// <summary>
	/// The laze countdown counter, set to 2 by each source-12 hit and lowered by 1 every 0.6 s.
	/// </summary>
	int countLaze = 0;
	IEnumerator WaitToCountEffectLaze(){
		yield return new WaitForSeconds(0.6f);
		countLaze--;
		if(countLaze <= 0){
			if(state != State.Die && lazeEffect.gameObject.activeSelf){
				lazeEffect.gameObject.SetActive(false);
			}
		}else{
			StartCoroutine(WaitToCountEffectLaze());
		}
	}

	public enum State {
		Walk,
		Idle,
		Attack,
		Die,
		Skill
	}
}
