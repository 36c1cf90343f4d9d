/*
 * Builds the Ingame battle scene in code, wiring every component field by hand, and gives tests a
 * few entry points to start and watch a battle. Build is reached only through the scene registered
 * in Load, so it runs when Ingame is loaded. It makes the shared pools and prefabs first, then the
 * hero, the zombie prefabs, the game controller's effects and objects, the UI, the teammate
 * buttons and the power-ups. Small helpers do most of the work: Child makes a named child at a
 * local position with an active flag, Add puts one component on such a child, and Box adds a
 * collider.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The battle scene "Ingame", built as its scene file would hold it: the game's own components with
/// their fields wired, and the prefabs they instantiate. Shared by the battle, hero and tutorial tests.
/// Load(level) starts a battle the way the level map does; "MainScene" and "Story" get plain builders
/// so that leaving the battle can be seen.
/// </summary>
public static class BattleScene {

	// World x: the hero starts at 0 and walks within XMin..XMax; zombies come from SpawnX, by the haunt.
	public const float XMin = -450f, XMax = 2200f, HauntX = 2500f, SpawnX = 2600f;

	// What no singleton reaches: the two power-up buttons (slot 1 and 2).
	public static UIPowerUpButton[] powerUps;

	/// <summary>
	/// Registers the scenes, loads Ingame at that level and runs its first frame (the briefing, or the
	/// tutorial's first step, is up); the battle tutorial counts as done unless asked otherwise. Call
	/// after EngineHost.Reset() and DataManager.Reload().
	/// </summary>
	public static void Load(int level, bool tutorialDone = true) {
		// MainScene and Story are each built as a single empty GameObject named after the scene,
		// which is enough for a test to find by name once the battle leaves for one of them.
		EngineHost.RegisterScene("Ingame", Build);
		EngineHost.RegisterScene("MainScene", () => new GameObject("MainScene"));
		EngineHost.RegisterScene("Story", () => new GameObject("Story"));
		// This is written before LoadLevel, so the flag is already set when the scene is built.
		// With tutorialDone false nothing is written, and whatever value the save data holds
		// stays.
		if (tutorialDone) {
			DataManager.SetIntData(DCharacter.prefix + "tutorialIngame", 1);
		}
		// LevelController.level is set through the class, not an instance, so it can be chosen
		// before the scene and its LevelController exist.
		LevelController.level = DataManager.levelManager.GetLevel(level);
		Application.LoadLevel("Ingame");
		EngineHost.Frame();
	}

	/// <summary>
	/// Taps Play on the briefing and runs the one-second intro banner, after which the waves start.
	/// </summary>
	public static void Play() {
		UIController.instance.btnPlayMission.SimulateClick();
		// Running 1.05 seconds, just past the one-second banner, leaves room for the last frame
		// step, so the waves have started when Run returns.
		EngineHost.Run(1.05f);
	}

	/// <summary>
	/// The living units of a side ("Zombie" or "Teammate").
	/// </summary>
	public static CharState[] Living(string tag) {
		// Dead units are dropped by their Die state, not by their tag. A tagged object without a
		// CharState would give null here and throw on the state read.
		return GameObject.FindGameObjectsWithTag(tag).Select(go => go.GetComponent<CharState>())
			.Where(unit => unit.state != CharState.State.Die).ToArray();
	}

	/// <summary>
	/// A zombie of that id and level at x, made from its prefab with its level's stats, as a wave makes it
	/// (its Start, then its blood pool's, run in the next two frames).
	/// </summary>
	public static CharState Zombie(int id, int lv, float x) {
		// Build fills monsterPrefabs with ids 1 to 21 at index id - 1, so id 1 is index 0 and an
		// id outside 1 to 21 throws.
		GameObject prefab = LevelController.instance.monsterPrefabs[id - 1];
		// The zombie is placed at y 0, with the prefab's own rotation.
		GameObject go = (GameObject)Object.Instantiate(prefab, new Vector3(x, 0f, 0f), prefab.transform.rotation);
		DMonster m = DataManager.monsterManager.GetMonsterById(id);
		CharState zombie = go.GetComponent<CharState>();
		// hp, atk, money and exp are read for level lv, while range, speed and delay come from the
		// monster's data without a level. The two 0 arguments are passed as they stand.
		zombie.LoadInfo(m.GetHp(lv), m.GetRange(), m.GetSpeed(), 0, m.GetDelay(), m.GetAtk(lv), 0, m.GetMoney(lv), m.GetExp(lv));
		return zombie;
	}

	public static Haunt Haunt {
		// The haunt is looked up afresh on each read through GameController.instance, so after a
		// reload it gives the new scene's haunt.
		get { return GameController.instance.haunt.GetComponent<Haunt>(); }
	}

	// ---- the scene ----

	static void Build() {
		// An existing MusicManager is kept, so loading Ingame again does not make a second one.
		if (MusicManager.instance == null) {
			MakeMusicManager();
		}
		GameObject cameraObj = new GameObject("Main Camera");
		cameraObj.tag = "MainCamera";
		// The camera sits at z -10, in front of the z 0 plane where the scene's objects are
		// placed.
		cameraObj.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = cameraObj.AddComponent<Camera>();
		camera.orthographicSize = 320f;
		FollowCamera follow = cameraObj.AddComponent<FollowCamera>();
		follow.xStart = 0f;
		follow.width = 1800f;
		follow.offset = 300f;

		// One pool serves three users: the game controller's meatPool and the fakeBulletPool of
		// both the vehicle and the barrier.
		FakePhysicObjPool pool = Pool("meatPool");
		GameObject bullet6 = Bullet6();
		// bullet8 is the hero's ice bullet and the bullet of every teammate except id 6, which
		// gets bullet6, the hero's explosive bullet. bullet8 flies at 600 along x, against
		// bullet6's 500.
		GameObject bullet8 = Prefab("bullet8", 20f);
		bullet8.AddComponent<tk2dSprite>();
		bullet8.AddComponent<BulletTeammate8>().velocity = new Vector3(600f, 0f, 0f);

		GameObject ui = new GameObject("UI");
		// The hero is made before the UI controller because the parent of its move buttons is
		// later taken as uic.uiMove.
		MainCharacter hero = Hero(ui, follow, bullet6, bullet8);

		LevelController level = new GameObject("LevelController").AddComponent<LevelController>();
		GameObject zombieBullet = Prefab("zombieBullet", 20f);
		// Every zombie prefab shares this bullet, which moves at -300 along x, towards the hero's
		// side.
		zombieBullet.AddComponent<BulletSkeleton>().velocity = new Vector3(-300f, 0f, 0f);
		level.monsterPrefabs = new GameObject[21];
		for (int id = 1; id <= 21; id++) {
			int range = DataManager.monsterManager.GetMonsterById(id).GetRange();
			// Attack type by id: 16 and 20 use Skill, 6 and 13 use ShootObj, and any other id uses
			// Gun when its data range is 200 or more and Melee below that. So an id with range 250
			// is Gun and one with range 199 is Melee.
			CharAttack.TypeAttack type = id == 16 || id == 20 ? CharAttack.TypeAttack.Skill
				: id == 6 || id == 13 ? CharAttack.TypeAttack.ShootObj
				: range >= 200 ? CharAttack.TypeAttack.Gun : CharAttack.TypeAttack.Melee;
			level.monsterPrefabs[id - 1] = Unit("Zombie", id, type, zombieBullet);
		}
		// All three spawn points share SpawnX, 100 to the right of the haunt at HauntX (2600 -
		// 2500).
		level.normalPos = level.protectPos = level.defensePos = new Vector3(SpawnX, 0f, 0f);
		level.warningBoss = new GameObject("warningBoss");
		level.warningBoss.SetActive(false);

		GameController game = new GameObject("GameController").AddComponent<GameController>();
		game.attackedDistance = 10f;
		game.minYCreateChar = -20f;
		game.maxYCreateChar = 20f;
		game.meatPool = pool;
		game.reviveEffectPrefab = SkeletonPrefab("reviveEffect");
		game.iceEffectPrefab = SkeletonPrefab("iceEffect");
		game.changeEffectPrefab = SkeletonPrefab("changeEffect");
		game.burnEffectPrefab = SkeletonPrefab("burnEffect");
		game.bloodEffectPoolPrefab = BloodPool();
		AuraEffect aura = EngineHost.NewPrefab("aura").AddComponent<AuraEffect>();
		aura.scaleMax = 1.2f;
		aura.scaleMin = 1f;
		aura.speedZoomIn = aura.speedZoomOut = 1f;
		aura.oldScale = new Vector3(1.2f, 1.2f, 1f);
		game.auraPrefab = aura.gameObject;
		game.hpProgressPrefab = EngineHost.NewPrefab("hpProgress");
		game.hpProgressPrefab.AddComponent<tk2dClippedSprite>();
		game.rainParticalePrefab = EngineHost.NewPrefab("rain");
		game.leave1ParticalePrefab = EngineHost.NewPrefab("leave1");
		game.leave2ParticalePrefab = EngineHost.NewPrefab("leave2");
		game.snowParticalePrefab = EngineHost.NewPrefab("snow");
		game.haunt = HauntObject();
		game.flag = new GameObject("Flag");
		game.vehicle = VehicleObject(pool);
		// The goal sits at XMax, the hero's right limit, and starts inactive, like the vehicle and
		// the barrier.
		game.goalVehicle = new GameObject("Goal");
		game.goalVehicle.transform.position = new Vector3(XMax, 0f, 0f);
		game.goalVehicle.SetActive(false);
		game.barrier = BarrierObject(pool);
		game.warningEffect = Warning();
		// Tutorial is called last because it copies game.flag and game.haunt into the popup;
		// called earlier, it would copy nulls.
		game.popupTutorial = Tutorial(game);

		UIController uic = ui.AddComponent<UIController>();
		uic.easetype = "linear";
		uic.textEnergy = Text(ui, "textEnergy");
		uic.textLeadership = Text(ui, "textLeadership");
		uic.progressEnergy = Add<tk2dClippedSprite>(ui, "progressEnergy");
		uic.progressLeadership = Add<tk2dClippedSprite>(ui, "progressLeadership");
		uic.progressCharHP = Add<tk2dClippedSprite>(ui, "progressCharHP");
		uic.progressHauntHP = Add<tk2dClippedSprite>(ui, "progressHauntHP");
		uic.startText = Child(ui, "startText", 0f, 600f);
		uic.blackAlpha = Child(ui, "blackAlpha");
		uic.misisonPopup = Child(ui, "missionPopup");
		// missionUIMission and missionUIPause are two children of the one mission popup. The first
		// holds the briefing's Play button, the second the pause menu's Resume, Retry and Quit
		// buttons.
		uic.missionUIMission = Child(uic.misisonPopup, "mission");
		uic.btnPlayMission = Button(uic.missionUIMission, "btnPlay");
		uic.missionUIPause = Child(uic.misisonPopup, "pause");
		uic.btnResumePause = Button(uic.missionUIPause, "btnResume");
		uic.btnRetryPause = Button(uic.missionUIPause, "btnRetry");
		uic.btnQuitPause = Button(uic.missionUIPause, "btnQuit");
		uic.arrMissionUI = new UIMissionContent[3];
		for (int i = 0; i < 3; i++) {
			// The three mission entries are children of the popup, named mission1 to mission3.
			uic.arrMissionUI[i] = Mission(uic.misisonPopup, i);
		}
		uic.btnPause = Button(ui, "btnPause");
		uic.popupLose = Child(ui, "popupLose", 0f, -900f, false);
		uic.btnRetryLose = Button(uic.popupLose, "btnRetry");
		uic.btnQuitLose = Button(uic.popupLose, "btnQuit");
		uic.textMoneyLose = Text(uic.popupLose, "textMoney");
		uic.textExpLose = Text(uic.popupLose, "textExp");
		uic.textTimeLose = Text(uic.popupLose, "textTime");
		uic.popupWin = Child(ui, "popupWin", 0f, -900f, false);
		uic.btnRetryWin = Button(uic.popupWin, "btnRetry");
		uic.btnQuitWin = Button(uic.popupWin, "btnQuit");
		uic.textMoneyWin = Text(uic.popupWin, "textMoney");
		uic.textExpWin = Text(uic.popupWin, "textExp");
		uic.textTimeWin = Text(uic.popupWin, "textTime");
		uic.uiTopHp = Child(ui, "uiTopHp");
		uic.uiTopTimeLine = Child(ui, "uiTopTimeLine", 0f, 300f);
		uic.uiTopTimeLineProgress = Add<tk2dClippedSprite>(uic.uiTopTimeLine, "progress");
		uic.iconTimeLine = Child(uic.uiTopTimeLine, "icon", -207f, 0f);
		uic.iconTimeLine.AddComponent<tk2dSprite>();
		// This is not a new object but the move buttons' parent made in Hero, which starts
		// inactive.
		uic.uiMove = hero.btnMoveLeft.transform.parent.gameObject;
		uic.uiSkillLevelUp = SkillPopup(ui);
		uic.animationLevelUp = Add<SkeletonAnimation>(ui, "animationLevelUp", false);
		uic.textLevel = Text(uic.animationLevelUp.gameObject, "textLevel");
		uic.animationVictory = Add<SkeletonAnimation>(ui, "animationVictory", false);
		uic.arrTeammateUI = new UIButtonTeammate[9];
		for (int id = 1; id <= 9; id++) {
			// Teammate attack types: id 2 is Gun, 6 and 8 are ShootObj, and the rest are Melee.
			// The prefabs carry the Teammate tag, so the boss branch in Unit never applies to
			// them.
			CharAttack.TypeAttack type = id == 2 ? CharAttack.TypeAttack.Gun
				: id == 6 || id == 8 ? CharAttack.TypeAttack.ShootObj : CharAttack.TypeAttack.Melee;
			uic.arrTeammateUI[id - 1] = Teammate(ui, id, hero, Unit("Teammate", id, type, id == 6 ? bullet6 : bullet8));
		}

		PURainController rain = new GameObject("rain").AddComponent<PURainController>();
		rain.amount = 10;
		rain.prefabParticle = Prefab("rocket", 0f);
		// The rocket prefab has no collider (size 0) and carries its own inactive explosion.
		rain.prefabParticle.AddComponent<PURocket>().explosion = Explosion(rain.prefabParticle, false);
		GameObject footerBomb = Prefab("footerBomb", 40f);
		FooterBomb bomb = footerBomb.AddComponent<FooterBomb>();
		bomb.explosion = Explosion(footerBomb, false);
		bomb.lightEffect = Child(footerBomb, "light");
		GameObject ice = Prefab("puIce", 100f);
		ice.AddComponent<PUIce>();
		// powerUps is replaced here on every build, so after a reload it holds the new scene's
		// buttons.
		powerUps = new UIPowerUpButton[2];
		for (int slot = 1; slot <= 2; slot++) {
			GameObject go = Child(ui, "powerUp" + slot);
			UIPowerUpButton button = go.AddComponent<UIPowerUpButton>();
			button.uiItem = go.AddComponent<tk2dUIItem>();
			button.slot = slot;
			button.icon = Add<tk2dSprite>(go, "icon");
			button.iconAmount = Child(go, "amount");
			button.textAmount = Text(button.iconAmount, "text");
			button.mask = Add<tk2dClippedSprite>(go, "mask").gameObject;
			button.character = hero;
			// Both slots get the same footer bomb, rocket controller and ice prefab; only slot
			// tells them apart.
			button.prefabFooterBomb = footerBomb;
			button.rocketController = rain;
			button.puIcePrefab = ice;
			powerUps[slot - 1] = button;
		}
	}

	static MainCharacter Hero(GameObject ui, FollowCamera follow, GameObject bullet6, GameObject bullet8) {
		GameObject go = new GameObject("Hero");
		go.tag = "Player";
		// The hero's collider is 60 wide and 200 high, centred 50 above its origin, the same box
		// every unit prefab gets.
		Box(go, 60f, 200f, 50f);
		MainCharacter hero = go.AddComponent<MainCharacter>();
		hero.xMin = XMin;
		hero.xMax = XMax;
		// The anchor, 40 to the right and 60 up, is the parent of the bullet paths and the
		// special-gun effect.
		hero.anchor = Child(go, "anchor", 40f, 60f).transform;
		hero.skeletonAnimation = Add<SkeletonAnimation>(go, "skeleton");
		hero.followCamera = follow;
		hero.pathBullet = Add<PathBullet>(hero.anchor.gameObject, "pathBullet", false);
		hero.pathBulletsShotgun = new PathBullet[4];
		// There are four shotgun paths, pathShotgun0 to pathShotgun3, all inactive like the single
		// path.
		for (int i = 0; i < 4; i++) {
			hero.pathBulletsShotgun[i] = Add<PathBullet>(hero.anchor.gameObject, "pathShotgun" + i, false);
		}
		hero.shellPool = Pool("shellPool");
		hero.bulletExplosivePrefab = bullet6;
		hero.bulletIcePrefab = bullet8;
		hero.grenadePrefab = EngineHost.NewPrefab("grenade");
		hero.grenadePrefab.AddComponent<Grenades>().explosion = Explosion(hero.grenadePrefab, false);

		EffectSpecialGun special = Add<EffectSpecialGun>(hero.anchor.gameObject, "specialGun");
		// The laze animator starts inactive; miniLaze is its child and is given the laze object
		// back.
		special.effectLaze = Add<tk2dSpriteAnimator>(special.gameObject, "laze", false);
		special.miniLaze = Add<MiniLaze>(special.effectLaze.gameObject, "miniLaze");
		special.miniLaze.effectLaze = special.effectLaze.gameObject;
		special.miniFire = Prefab("miniFire", 40f);
		special.miniFire.AddComponent<MiniFire>();
		hero.effectSpecialGun = special;

		// The blood overlay hangs under the UI object, not the hero, with two sprites, blood1 and
		// blood2.
		hero.effectBloodScene = Add<EffectBloodScene>(ui, "bloodScene");
		hero.effectBloodScene.sprites = new tk2dSprite[] {
			Add<tk2dSprite>(hero.effectBloodScene.gameObject, "blood1"), Add<tk2dSprite>(hero.effectBloodScene.gameObject, "blood2") };

		// The move buttons' parent is created inactive; Build later stores it as uic.uiMove.
		GameObject move = Child(ui, "uiMove", 0f, 0f, false);
		hero.btnMoveLeft = Button(move, "btnLeft");
		hero.btnMoveRight = Button(move, "btnRight");
		hero.btnGuns = new tk2dUIItem[3];
		hero.iconGuns = new tk2dSprite[3];
		hero.textEnergyGuns = new tk2dTextMesh[3];
		for (int i = 0; i < 3; i++) {
			// Buttons btnGun1 to btnGun3 each carry an icon sprite and an energy text at the same
			// index i.
			hero.btnGuns[i] = Button(ui, "btnGun" + (i + 1));
			hero.iconGuns[i] = Add<tk2dSprite>(hero.btnGuns[i].gameObject, "icon");
			hero.textEnergyGuns[i] = Text(hero.btnGuns[i].gameObject, "energy");
		}
		return hero;
	}

	static GameObject Unit(string tag, int id, CharAttack.TypeAttack type, GameObject bullet) {
		// The prefab is named tag plus id, such as Zombie21 or Teammate6.
		GameObject go = EngineHost.NewPrefab(tag + id);
		go.tag = tag;
		Box(go, 60f, 200f, 50f);
		CharState state = go.AddComponent<CharState>();
		state.id = id;
		state.offsetHead = 60f;
		// Unlike the hero's anchor, a unit's anchor is centred and 60 up; posBullet sits at the
		// same height.
		state.anchor = Child(go, "anchor", 0f, 60f).transform;
		SkeletonAnimation skeleton = Add<SkeletonAnimation>(go, "skeleton");
		skeleton.animationName = "walk";
		skeleton.loop = true;
		state.lazeEffect = Add<tk2dSpriteAnimator>(go, "laze", false);
		state.windEffect = Child(go, "wind", 0f, 0f, false);
		CharAttack attack = go.AddComponent<CharAttack>();
		attack.charState = state;
		attack.typeAttack = type;
		attack.effectGun = Add<tk2dSprite>(go, "effectGun", false);
		attack.pathBullet = Add<PathBullet>(go, "pathBullet", false);
		attack.posBullet = Child(go, "posBullet", 0f, 60f).transform;
		attack.bullet = bullet;
		// Only zombie 21 gets BossBuzz, with two explosions created active.
		if (id == 21 && tag == "Zombie") {
			BossBuzz buzz = go.AddComponent<BossBuzz>();
			buzz.explosion1 = Explosion(go, true);
			buzz.explosion2 = Explosion(go, true);
		}
		return go;
	}

	static UIButtonTeammate Teammate(GameObject ui, int id, MainCharacter hero, GameObject prefab) {
		GameObject go = Child(ui, "teammate" + id);
		UIButtonTeammate button = go.AddComponent<UIButtonTeammate>();
		button.uiItem = go.AddComponent<tk2dUIItem>();
		button.id = id;
		// KeyCode's Alpha values are consecutive, so id 1 gives Alpha1 and id 9 gives Alpha9.
		button.keyCode = KeyCode.Alpha0 + id;
		button.sprite = Add<tk2dSprite>(go, "icon");
		button.mask = Add<tk2dClippedSprite>(go, "mask").gameObject;
		button.mainCharacter = hero;
		button.prefab = prefab;
		Text(go, "txtLeaderShip");
		return button;
	}

	static UIMissionContent Mission(GameObject popup, int index) {
		UIMissionContent mission = Add<UIMissionContent>(popup, "mission" + (index + 1));
		GameObject go = mission.gameObject;
		mission.brgStatusMission = Add<tk2dSprite>(go, "status", false);
		mission.iconMission = Add<tk2dSprite>(go, "icon");
		mission.iconStatus = Add<tk2dSprite>(go, "iconStatus");
		mission.iconUnit = Add<tk2dSprite>(go, "iconUnit", false);
		mission.textInfo = Text(go, "info");
		mission.iconReward = Add<tk2dSprite>(go, "iconReward");
		mission.textReward = Text(go, "reward");
		return mission;
	}

	static UISkillLevelUp SkillPopup(GameObject ui) {
		UISkillLevelUp popup = Add<UISkillLevelUp>(ui, "skillLevelUp");
		// The popup starts at y -900 but stays active, unlike the win and lose popups, which are
		// also inactive.
		popup.transform.position = new Vector3(0f, -900f, 0f);
		popup.textNames = new tk2dTextMesh[3];
		popup.textInfos = new tk2dTextMesh[3];
		popup.textPoints = new tk2dTextMesh[3];
		popup.uiItems = new tk2dUIItem[3];
		// There are three skill buttons, btnSkill1 to btnSkill3, each with name, info and points
		// texts; index i of each array refers to the same button.
		for (int i = 0; i < 3; i++) {
			popup.uiItems[i] = Button(popup.gameObject, "btnSkill" + (i + 1));
			popup.textNames[i] = Text(popup.uiItems[i].gameObject, "name");
			popup.textInfos[i] = Text(popup.uiItems[i].gameObject, "info");
			popup.textPoints[i] = Text(popup.uiItems[i].gameObject, "points");
		}
		return popup;
	}

	static GameObject HauntObject() {
		GameObject go = new GameObject("Haunt");
		go.tag = "Haunt";
		// The haunt stands at HauntX with a 300 by 400 box centred 150 up, larger than a unit's
		// box.
		go.transform.position = new Vector3(HauntX, 0f, 0f);
		Box(go, 300f, 400f, 150f);
		Haunt haunt = go.AddComponent<Haunt>();
		haunt.frontSkeleton = Add<SkeletonAnimation>(go, "front");
		haunt.backSkeleton = Add<SkeletonAnimation>(go, "back");
		haunt.frontBossSkeleton = new SkeletonDataAsset();
		haunt.backBossSkeleton = new SkeletonDataAsset();
		haunt.explosion1 = Explosion(go, true);
		haunt.explosion2 = Explosion(go, true);
		haunt.lazeEffect = Add<tk2dSpriteAnimator>(go, "laze", false);
		return go;
	}

	static Vehicle VehicleObject(FakePhysicObjPool pool) {
		GameObject go = new GameObject("Vehicle");
		go.tag = "Vehicle";
		// The vehicle starts left of the hero, at x -300, with a velocity of 60 along x, and
		// starts inactive.
		go.transform.position = new Vector3(-300f, 0f, 0f);
		Box(go, 200f, 200f, 50f);
		Vehicle vehicle = go.AddComponent<Vehicle>();
		vehicle.velocity = new Vector3(60f, 0f, 0f);
		vehicle.range = 150f;
		vehicle.rotateVelocity = new Vector3(0f, 0f, -90f);
		vehicle.progressHP = Add<tk2dClippedSprite>(go, "hp", false);
		vehicle.skeleton = Add<SkeletonAnimation>(go, "skeleton");
		vehicle.wheel_1 = Child(go, "wheel1");
		vehicle.wheel_2 = Child(go, "wheel2");
		vehicle.explosion1 = Explosion(go, true);
		vehicle.explosion2 = Explosion(go, true);
		vehicle.fakeBulletPool = pool;
		go.SetActive(false);
		return vehicle;
	}

	static GameObject BarrierObject(FakePhysicObjPool pool) {
		GameObject go = new GameObject("Barrier");
		go.tag = "Barrier";
		// The barrier stands at x 150, right of the hero's start at 0, and starts inactive.
		go.transform.position = new Vector3(150f, 0f, 0f);
		Box(go, 80f, 200f, 50f);
		Barrier barrier = go.AddComponent<Barrier>();
		barrier.objectHP = Child(go, "hp", 0f, 0f, false);
		barrier.progressHP = Add<tk2dClippedSprite>(barrier.objectHP, "progress");
		barrier.barrier_1 = Add<tk2dSprite>(go, "layer1");
		barrier.barrier_2 = Add<tk2dSprite>(go, "layer2");
		barrier.explosion1 = Explosion(go, true);
		barrier.explosion2 = Explosion(go, true);
		barrier.fakeBulletPool = pool;
		go.SetActive(false);
		return go;
	}

	static WarningEffect Warning() {
		GameObject go = new GameObject("Warning");
		WarningEffect warning = go.AddComponent<WarningEffect>();
		warning.effect1 = Child(go, "effect1");
		warning.effect2 = Child(go, "effect2");
		warning.effect3 = Child(go, "effect3");
		warning.effect4 = Child(go, "effect4");
		warning.iconWarningNormal = Child(go, "iconNormal");
		warning.iconWarningRun = Child(go, "iconRun");
		warning.warningSpecialWave = Child(go, "specialWave");
		return warning;
	}

	static PopupTutorial Tutorial(GameController game) {
		GameObject go = new GameObject("PopupTutorial");
		go.AddComponent<MeshRenderer>();
		PopupTutorial popup = go.AddComponent<PopupTutorial>();
		popup.txtDescription = Text(go, "description");
		popup.txtBigInfo = Text(go, "bigInfo");
		popup.iconStep = Add<tk2dSprite>(go, "iconStep");
		popup.borderIcon = Add<tk2dSprite>(go, "borderIcon");
		popup.btNextTutorial = Button(go, "btnNext");
		popup.flag = game.flag;
		popup.haunt = game.haunt;
		popup.blackAlpha = Child(go, "blackAlpha");
		popup.HpBar = Child(go, "hpBar");
		popup.groundHP = Child(go, "groundHP");
		return popup;
	}

	static void MakeMusicManager() {
		GameObject go = new GameObject("MusicManager");
		MusicManager music = go.AddComponent<MusicManager>();
		// Fields are filled by reflection. Any AudioClip field gets a clip named after it, and any
		// AudioClip[] field gets 21 clips, named after the field with 1 to 21 added. Fields of
		// other types are left alone.
		foreach (var field in typeof(MusicManager).GetFields()) {
			if (field.FieldType == typeof(AudioClip)) {
				field.SetValue(music, new AudioClip(field.Name));
			} else if (field.FieldType == typeof(AudioClip[])) {
				// Range(1, 21) counts from 1 and yields 21 values, so a field named fx would get
				// fx1 to fx21.
				field.SetValue(music, Enumerable.Range(1, 21).Select(i => new AudioClip(field.Name + i)).ToArray());
			}
		}
	}

	// ---- prefabs and parts ----

	// A prefab with a box collider of that size (none for 0).
	static GameObject Prefab(string name, float size) {
		GameObject go = EngineHost.NewPrefab(name);
		// A size of 0 or less adds no collider; otherwise the box is square, size by size, centred
		// on the origin.
		if (size > 0f) {
			Box(go, size, size, 0f);
		}
		return go;
	}

	static GameObject Bullet6() {
		GameObject go = Prefab("bullet6", 20f);
		BulletTeammate6 bullet = go.AddComponent<BulletTeammate6>();
		bullet.velocity = new Vector3(500f, 0f, 0f);
		bullet.explosion = Explosion(go, false);
		return go;
	}

	static GameObject SkeletonPrefab(string name) {
		GameObject go = EngineHost.NewPrefab(name);
		go.AddComponent<SkeletonAnimation>();
		return go;
	}

	static GameObject BloodPool() {
		GameObject go = EngineHost.NewPrefab("bloodPool");
		BloodEffectPool pool = go.AddComponent<BloodEffectPool>();
		pool.prefabBlood = EngineHost.NewPrefab("blood");
		pool.prefabBlood.AddComponent<tk2dSprite>();
		pool.prefabBlood.AddComponent<BloodEffect>();
		pool.bloodSprite = Add<tk2dSprite>(go, "splash1", false);
		pool.bloodSprite_2 = Add<tk2dSprite>(go, "splash2", false);
		return go;
	}

	static FakePhysicObjPool Pool(string name) {
		FakePhysicObjPool pool = new GameObject(name).AddComponent<FakePhysicObjPool>();
		// Each pool's piece prefab is named after the pool plus Piece, such as meatPoolPiece, and
		// the pool gets amount 15.
		pool.prefabBullet = EngineHost.NewPrefab(name + "Piece");
		pool.prefabBullet.AddComponent<tk2dSprite>();
		pool.prefabBullet.AddComponent<FakePhysicObj>();
		pool.amount = 15;
		return pool;
	}

	static Explosion Explosion(GameObject parent, bool active) {
		// The active flag controls the explosion object itself; its animation and ground sprite
		// always start inactive.
		Explosion explosion = Add<Explosion>(parent, "explosion", active);
		explosion.explosionAnim = Add<SkeletonAnimation>(explosion.gameObject, "animation", false);
		explosion.groundEffect = Add<tk2dSprite>(explosion.gameObject, "ground", false);
		return explosion;
	}

	static void Box(GameObject go, float width, float height, float centerY) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, centerY, 0f);
		// The depth is 1000 along z whatever the width and height, and centerY lifts the box's
		// centre above the origin.
		box.size = new Vector3(width, height, 1000f);
	}

	static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f, bool active = true) {
		GameObject go = new GameObject(name);
		// The parent is set first, then localPosition. Transform's parent setter keeps the world
		// position by changing the local one, so setting the offset afterwards makes (x, y)
		// relative to the parent.
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject parent, string name, bool active = true) where T : Component {
		// Every part made through Add sits at its parent's local origin.
		return Child(parent, name, 0f, 0f, active).AddComponent<T>();
	}

	static tk2dTextMesh Text(GameObject parent, string name) {
		return Add<tk2dTextMesh>(parent, name);
	}

	static tk2dUIItem Button(GameObject parent, string name) {
		return Add<tk2dUIItem>(parent, name);
	}
}
