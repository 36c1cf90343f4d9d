using UnityEngine;
using System.Collections;

/// <summary>
/// The hero in battle: moves left and right with the move buttons, shoots with one button per
/// weapon slot, pays energy for guns and leadership for teammates, and loses the battle when its
/// hp runs out. It also keeps the battle counters the missions read.
/// </summary>
public class MainCharacter : MonoBehaviour {

	static MainCharacter _instance = null;
	public static MainCharacter instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType<MainCharacter>();
			}
			return _instance;
		}
	}

	public enum State{Idle, Walk, Die};

	// Weapons with their own shot (weapon data): the Shotgun, the Grenade Launcher's exploding
	// bullet and the Frost Crossbow's ice bolt. 12 (laser) and 13 (flame) are run by EffectSpecialGun.
	const int ID_SHOTGUN = 4;
	const int ID_EXPLOSIVE_GUN = 6;
	const int ID_ICE_GUN = 9;

	// The hero walks between xMin and xMax. Zombies stop at xMin and teammates at xMax.
	public float xMin;
	public float xMax;
	// Muzzle: the rays and bullets start here.
	public Transform anchor;

	public tk2dUIItem btnMoveLeft;
	public tk2dUIItem btnMoveRight;
	// One button per weapon slot, with the weapon's icon and energy.
	public tk2dUIItem[] btnGuns;
	public tk2dSprite[] iconGuns;
	public tk2dTextMesh[] textEnergyGuns;

	public SkeletonAnimation skeletonAnimation;
	public FollowCamera followCamera;
	public EffectSpecialGun effectSpecialGun;
	public EffectBloodScene effectBloodScene;
	public PathBullet pathBullet;
	// Four trails for the shotgun.
	public PathBullet[] pathBulletsShotgun;
	public FakePhysicObjPool shellPool;
	public GameObject bulletExplosivePrefab;
	public GameObject bulletIcePrefab;
	public GameObject grenadePrefab;
	public float timeImmortal = 5f;

	public State state;
	public int hp;
	public int energy;
	public int leadership;

	// Row id - 1. arrUnit: summoned, lost. arrGun: used, kills.
	public int[,] arrUnit = new int[9, 2];
	public int[,] arrGun = new int[14, 2];

	int direct;
	int idGunInHand;
	bool isCanShot = true;
	bool isImmortal;
	bool[] isGunReady = {true, true, true};
	// Slot (1-based) of the laser or flame being held, 0 when none.
	int slotSpecialGun;

	/// <summary>
	/// Called by GameController.Start after UIController.StartUiController, so the tutorial's
	/// 40 energy and 40 leadership set there are kept.
	/// </summary>
	public void StartMainCharacter(){
		state = State.Idle;
		hp = DataManager.character.GetHp();
		if(GameController.instance.state != GameController.State.Tutorial){
			energy = DataManager.character.GetEnergy();
			leadership = DataManager.character.GetLeadership();
		}

		btnMoveLeft.OnDown += BtnMoveLeftDown;
		btnMoveLeft.OnRelease += BtnMoveRelease;
		btnMoveRight.OnDown += BtnMoveRightDown;
		btnMoveRight.OnRelease += BtnMoveRelease;

		idGunInHand = 0;
		for(int i = 0; i < btnGuns.Length; i++){
			DWeapon weapon = DataManager.character.GetWeapon(i + 1);
			if(weapon == null){
				btnGuns[i].gameObject.SetActive(false);
				continue;
			}
			if(idGunInHand == 0){
				idGunInHand = weapon.GetId();
			}
			iconGuns[i].SetSprite(weapon.GetSpriteName());
			Common.UpdateText(textEnergyGuns[i], weapon.GetEnergy().ToString());
			int slot = i + 1;
			btnGuns[i].OnClick += delegate { Shot(slot); };
			btnGuns[i].OnDown += delegate { PressGun(slot); };
			btnGuns[i].OnRelease += delegate { if(slotSpecialGun == slot){ EndTouchedGun(); } };
		}

		if(idGunInHand != 0){
			Common.ChangeGun(skeletonAnimation, idGunInHand, true, -1);
		}
		Common.ChangeHelmet(skeletonAnimation);

		followCamera.target = transform;

		UIController.instance.UpdateProgressEnergy();
		UIController.instance.UpdateProgressLeadership();
		UIController.instance.UpdateProgressCharHP();
	}

	void Update(){
		if(direct != 0 && IsCanAct()){
			Move();
		}
	}

	bool IsCanAct(){
		return state != State.Die && (GameController.instance.state == GameController.State.Play || GameController.instance.state == GameController.State.Tutorial);
	}

	#region move
	void BtnMoveLeftDown(){
		direct = -1;
	}

	void BtnMoveRightDown(){
		direct = 1;
	}

	void BtnMoveRelease(){
		direct = 0;
		if(state == State.Walk){
			state = State.Idle;
		}
	}

	void Move(){
		state = State.Walk;
		float x = Mathf.Clamp(transform.position.x + DataManager.character.GetSpeed() * Time.deltaTime * direct, xMin, xMax);
		transform.position = new Vector3(x, transform.position.y, transform.position.z);

		// Tutorial steps 1 and 2 end when the hero reaches the flag, right of it in step 1 and
		// left of it in step 2.
		if(GameController.instance.state == GameController.State.Tutorial){
			float xFlag = GameController.instance.popupTutorial.flag.transform.position.x;
			if((GameController.instance.stateTuTorial == 1 && x >= xFlag) || (GameController.instance.stateTuTorial == 2 && x <= xFlag)){
				GameController.instance.DoneStateTuTorial();
			}
		}
	}
	#endregion

	#region gun
	/// <summary>
	/// One shot of the weapon in slot (1-based): it needs the weapon's energy and its delay since
	/// the last shot, and hurts the nearest living zombie or haunt ahead within the weapon's range.
	/// The laser and the flame are held instead (PressGun).
	/// </summary>
	public void Shot(int slot){
		DWeapon weapon = DataManager.character.GetWeapon(slot);
		if(!IsCanShotWith(slot, weapon) || weapon.GetId() == 12 || weapon.GetId() == 13){
			return;
		}
		int id = weapon.GetId();
		UseEnergy(weapon.GetEnergy());
		UseGun(slot, weapon);

		int[] dmgAndId = new int[]{DataManager.character.GetDamage(slot), id};
		switch(id){
		case ID_EXPLOSIVE_GUN:
			GameObject bullet = Instantiate(bulletExplosivePrefab, anchor.position, bulletExplosivePrefab.transform.rotation) as GameObject;
			bullet.GetComponent<BulletTeammate6>().Emit(dmgAndId);
			break;
		case ID_ICE_GUN:
			bullet = Instantiate(bulletIcePrefab, anchor.position, bulletIcePrefab.transform.rotation) as GameObject;
			bullet.GetComponent<BulletTeammate8>().EmitBullet(dmgAndId);
			break;
		case ID_SHOTGUN:
			// The third value asks CharState for the five-fold knock-back.
			HurtTarget(weapon.GetRange(), new int[]{dmgAndId[0], id, 1});
			for(int i = 0; i < pathBulletsShotgun.Length; i++){
				pathBulletsShotgun[i].Show(i, anchor.position, weapon.GetRange());
			}
			shellPool.Emit(false, transform.position.y);
			StartCoroutine(WaitHidePathBullet());
			break;
		default:
			HurtTarget(weapon.GetRange(), dmgAndId);
			pathBullet.Show(anchor.position, weapon.GetRange());
			shellPool.Emit(true, transform.position.y);
			StartCoroutine(WaitHidePathBullet());
			break;
		}
	}

	/// <summary>
	/// Starts the laser (12) or the flame (13) of that slot; it runs until that slot's button is
	/// released or energy runs short (EndTouchedGun).
	/// </summary>
	public void PressGun(int slot){
		DWeapon weapon = DataManager.character.GetWeapon(slot);
		if(!IsCanShotWith(slot, weapon) || slotSpecialGun != 0){
			return;
		}
		// EffectSpecialGun takes the energy itself, at the start and while it runs.
		if(weapon.GetId() == 12){
			UseGun(slot, weapon);
			slotSpecialGun = slot;
			effectSpecialGun.ShowEffectLaze();
		}else if(weapon.GetId() == 13){
			UseGun(slot, weapon);
			slotSpecialGun = slot;
			effectSpecialGun.ShowEffectFire();
		}
	}

	public void EndTouchedGun(){
		if(slotSpecialGun != 0){
			slotSpecialGun = 0;
			effectSpecialGun.EndShot();
		}
	}

	bool IsCanShotWith(int slot, DWeapon weapon){
		return isCanShot && IsCanAct() && weapon != null && isGunReady[slot - 1] && CheckEnergy(weapon.GetEnergy());
	}

	/// <summary>
	/// Counts the use, starts the delay and puts the gun in the hero's hands.
	/// </summary>
	void UseGun(int slot, DWeapon weapon){
		arrGun[weapon.GetId() - 1, 0] += 1;
		isGunReady[slot - 1] = false;
		StartCoroutine(WaitGunDelay(slot, weapon.GetDelay()));
		if(idGunInHand != weapon.GetId()){
			idGunInHand = weapon.GetId();
			Common.ChangeGun(skeletonAnimation, idGunInHand, true, -1);
		}
	}

	void HurtTarget(int range, int[] dmgAndId){
		GameObject target = TargetFinder.CheckAhead(anchor.position, range, 1, tag);
		if(target != null){
			target.SendMessage("Attacked", dmgAndId);
		}
	}

	IEnumerator WaitGunDelay(int slot, float delay){
		yield return new WaitForSeconds(delay);
		isGunReady[slot - 1] = true;
	}

	IEnumerator WaitHidePathBullet(){
		yield return new WaitForSeconds(0.1f);
		pathBullet.Hide();
		foreach(PathBullet path in pathBulletsShotgun){
			path.Hide();
		}
	}

	public void DisableShot(){
		isCanShot = false;
		EndTouchedGun();
	}

	public void EnableShot(){
		isCanShot = true;
	}
	#endregion

	#region energy, leadership
	public bool CheckEnergy(int value){
		return energy >= value;
	}

	public void UseEnergy(int value){
		energy -= value;
		UIController.instance.UpdateProgressEnergy();
	}

	public void UseLeadership(int value){
		leadership -= value;
		UIController.instance.UpdateProgressLeadership();
	}

	/// <summary>
	/// The teammate buttons answer only while enabled; the tutorial switches them off and on, and
	/// switching on lets each unlocked unit be called at once.
	/// </summary>
	public void DisableSumonedUnit(){
		foreach(UIButtonTeammate button in UIController.instance.arrTeammateUI){
			DFunction.DisableClickButton(button.uiItem);
		}
	}

	public void EnableSumonedUnit(){
		foreach(UIButtonTeammate button in UIController.instance.arrTeammateUI){
			DFunction.EnableClickButton(button.uiItem);
			button.SetCanToCall(DataManager.unitManager.GetUnitById(button.id).GetCurrentLv() > 0);
		}
	}
	#endregion

	#region power-up
	/// <summary>
	/// Throws a grenade from the muzzle; it explodes where it lands.
	/// </summary>
	public void PushGrenades(){
		Instantiate(grenadePrefab, anchor.position, grenadePrefab.transform.rotation);
	}

	public void ReviveFullLeadership(){
		leadership = DataManager.character.GetLeadership();
		UIController.instance.UpdateProgressLeadership();
	}

	public void ReviveFullEnergy(){
		energy = DataManager.character.GetEnergy();
		UIController.instance.UpdateProgressEnergy();
	}

	public void ReviveFullHP(){
		hp = DataManager.character.GetHp();
		UIController.instance.UpdateProgressCharHP();
	}

	/// <summary>
	/// No hit hurts the hero for timeImmortal seconds.
	/// </summary>
	public void Immortal(){
		isImmortal = true;
		StartCoroutine(WaitImmortal());
	}

	IEnumerator WaitImmortal(){
		yield return new WaitForSeconds(timeImmortal);
		isImmortal = false;
	}
	#endregion

	#region attacked
	/// <summary>
	/// Sent by zombies and their bullets: dmgAndId[0] is the damage, which armour lowers
	/// (DCharacter.GetLoseHp).
	/// </summary>
	public void Attacked(int[] dmgAndId){
		if(state == State.Die || isImmortal){
			return;
		}
		hp -= DataManager.character.GetLoseHp(dmgAndId[0]);
		if(hp < 0){
			hp = 0;
		}
		effectBloodScene.Show();
		UIController.instance.UpdateProgressCharHP();
		if(hp == 0){
			Die();
		}
	}

	/// <summary>
	/// Loses the battle; in the tutorial it shows the death step (14) and then starts the
	/// tutorial again.
	/// </summary>
	void Die(){
		state = State.Die;
		direct = 0;
		EndTouchedGun();
		skeletonAnimation.state.SetAnimation(0, "die", false);
		if(GameController.instance.state == GameController.State.Tutorial){
			GameController.instance.stateTuTorial = 14;
			GameController.instance.popupTutorial.Load();
			StartCoroutine(WaitRestartTutorial());
		}else{
			GameController.instance.GameOver();
		}
	}

	IEnumerator WaitRestartTutorial(){
		yield return new WaitForSeconds(3f);
		// The step after 14 closes the door to Ingame, where the tutorial starts over.
		GameController.instance.DoneStateTuTorial();
	}
	#endregion
}
