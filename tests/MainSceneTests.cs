/*
 * Registers scene builders with EngineHost, so that Application.LoadLevel builds MainScene and
 * Story from real components wired by hand, and drives them with simulated clicks and timed runs.
 * Start resets the host and billing store and runs an optional save callback before DataManager
 * reloads, so prefs set there are what the catalogues load. It then registers the scenes and
 * creates the music object. Each MainScene load rebuilds the static main, and Goes runs the engine
 * for up to two seconds waiting for a named scene. A false result from Goes means no change of
 * scene took place in that time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The story, the map and level choice, the shop, skills and quests, on scenes
// built here from the real components, wired as the MainScene and Story scenes wire them.
public class MainSceneTests {

	// ---- builders ----

	class Main {
		/// <summary>
		/// Holds the pieces the tests inspect, filled in by BuildMainScene.
		/// </summary>
		public MainSceneController controller;
		public TutorialControler tutorial;
		public ParentPack parentPack;
		public ResourceBar bar;
		public PopupQuest popupQuest;
		public ItemShop goldPack, jewelPack;
		public ItemSkill skill;
	}

	/// <summary>
	/// Replaced on every MainScene build, so after a reload it refers to the new objects.
	/// </summary>
	static Main main;

	static T Add<T>(string name, GameObject parent) where T : Component {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	static tk2dTextMesh Text(string name, GameObject parent) { return Add<tk2dTextMesh>(name, parent); }
	static tk2dUIItem Button(string name, GameObject parent) { return Add<tk2dUIItem>(name, parent); }

	static T NewPopup<T>(string name) where T : Popup {
		var popup = Add<T>(name, null);
		// The popup gets a close button as a child. Its ScreenPopup is created at the root, not
		// under the popup.
		popup.btClose = Button("Close", popup.gameObject);
		popup.screen = Add<ScreenPopup>("Screen", null);
		popup.transform.position = new Vector3(0, 900, -3);
		return popup;
	}

	// Made once a test, outside any scene, as the splash scene keeps it.
	static void Music() {
		// Built through EngineHost.Build rather than a registered scene, so it is not part of
		// MainScene's build.
		EngineHost.Build(() => {
			var m = Add<MusicManager>("MusicManager", null);
			m.mainSceneAudio = new AudioClip("main");
			m.touchAudio = new AudioClip("touch");
		});
	}

	static void BuildMainScene() {
		var s = main = new Main();
		s.controller = Add<MainSceneController>("MainScene", null);
		GameObject root = s.controller.gameObject;

		s.parentPack = Add<ParentPack>("ParentPack", root);
		s.parentPack.effectCurrentLv = new GameObject("EffectCurrentLv");
		var pack = Add<Pack>("Pack", s.parentPack.gameObject);
		pack.gameObject.AddComponent<tk2dSprite>();
		// Twelve level slots, each with a sprite, collider, UI item, three stars and a Way. The
		// tests find the Way's LightWay child by name.
		pack.levelPack = new LevelPack[12];
		for (int i = 0; i < 12; i++) {
			var lv = Add<LevelPack>("Level" + i, pack.gameObject);
			lv.gameObject.AddComponent<tk2dSprite>();
			lv.gameObject.AddComponent<BoxCollider>();
			lv.gameObject.AddComponent<tk2dUIItem>();
			lv.starObj = new GameObject[3];
			for (int j = 0; j < 3; j++) lv.starObj[j] = Add<tk2dSprite>("Star" + j, lv.gameObject).gameObject;
			lv.way = Add<Way>("Way", lv.gameObject);
			Add<tk2dSlicedSprite>("DarkWay", lv.way.gameObject);
			Add<tk2dSlicedSprite>("LightWay", lv.way.gameObject);
			pack.levelPack[i] = lv;
		}
		s.parentPack.pack = pack;
		s.parentPack.arrPositionLevel = new Vector3[60];
		s.parentPack.arrRotationAndScale = new Vector2[60];
		for (int i = 0; i < 60; i++) {
			// Index i maps to position (i*10+5, i%12+1, 0), rotation i and scale 40+i. For
			// example, index 12 gives (125, 1, 0), 12 and 52, as asserted for level 13. Index 14
			// gives (145, 3, 0), the marker for level 15.
			s.parentPack.arrPositionLevel[i] = new Vector3(i * 10 + 5, i % 12 + 1, 0);
			s.parentPack.arrRotationAndScale[i] = new Vector2(i, 40 + i);
		}
		s.controller.parentPack = s.parentPack;

		s.controller.btNextPack = Button("NextPack", root);
		s.controller.btPrevPack = Button("PrevPack", root);
		s.controller.btEquipment = Button("Equipment", root);
		s.controller.btUnit = Button("Unit", root);
		s.controller.btQuest = Button("Quest", root);
		s.controller.btShop = Button("Shop", root);
		s.controller.btSkill = Button("Skill", root);
		s.controller.iconCountDoneQuest = new GameObject("CountDoneQuest");
		s.controller.txtCountDoneQuest = Text("Count", s.controller.iconCountDoneQuest);

		// The bar is created at the root, outside the scene's root object.
		s.bar = Add<ResourceBar>("ResourceBar", null);
		s.bar.txtMoney = Text("Money", s.bar.gameObject);
		s.bar.txtJewel = Text("Jewel", s.bar.gameObject);

		s.tutorial = Add<TutorialControler>("Tutorial", null);
		s.tutorial.screenPack = new GameObject("ScreenPack");
		s.tutorial.btCloseScreenPack = Button("CloseScreenPack", s.tutorial.screenPack);
		s.tutorial.hand = new GameObject("Hand");

		s.popupQuest = NewPopup<PopupQuest>("PopupQuest");
		s.popupQuest.scrollArea = s.popupQuest.gameObject.AddComponent<tk2dUIScrollableArea>();
		s.popupQuest.stepPosition = 2;
		s.popupQuest.arrItemQuest = new ItemQuest[7];
		// Seven quest rows, each with the claim button, texts, icon and clipped progress bar that
		// the quest tests read.
		for (int i = 0; i < 7; i++) {
			var item = Add<ItemQuest>("ItemQuest" + i, s.popupQuest.gameObject);
			item.buttonClaim = Button("Claim", item.gameObject);
			item.txtDescription = Text("Description", item.gameObject);
			item.txtMoneyReward = Text("Reward", item.gameObject);
			item.txtProcess = Text("Process", item.gameObject);
			item.txtName = Text("Name", item.gameObject);
			item.iconMoney = Add<tk2dSprite>("IconMoney", item.gameObject);
			item.process = Add<MyProcess>("Bar", item.gameObject);
			item.process.process = item.process.gameObject.AddComponent<tk2dClippedSprite>();
			s.popupQuest.arrItemQuest[i] = item;
		}
		s.controller.popupQuest = s.popupQuest;
		// QuestionController gets the same popup as the scene controller.
		Add<QuestionController>("QuestionController", null).popupQuest = s.popupQuest;

		var shop = NewPopup<Popup>("PopupShop");
		// The tests expect the gold pack to cost 50 jewels for 10000 gold. They expect the jewel
		// pack to go to the billing store as sku_jewel_2 and add 100 jewels.
		s.goldPack = ShopItem(shop.gameObject, 3, 50, 10000, false);
		s.jewelPack = ShopItem(shop.gameObject, 2, 1.99f, 100, true);
		s.controller.popupShop = shop;

		var skills = NewPopup<Popup>("PopupSkill");
		s.skill = Add<ItemSkill>("Skill3", skills.gameObject);
		s.skill.id = 3;
		s.skill.txtname = Text("Name", s.skill.gameObject);
		s.skill.txtDes = Text("Description", s.skill.gameObject);
		s.skill.txtLv = Text("Level", s.skill.gameObject);
		s.controller.popupSkill = skills;
	}

	static ItemShop ShopItem(GameObject parent, int id, float price, int numeral, bool isJewel) {
		var item = Add<ItemShop>("Pack" + id, parent);
		item.id = id;
		item.price = price;
		item.numeral = numeral;
		item.isJewel = isJewel;
		item.btBuy = Button("Buy", item.gameObject);
		item.txtPrice = Text("Price", item.gameObject);
		item.txtNumeralReward = Text("Reward", item.gameObject);
		return item;
	}

	static void BuildStoryScene() {
		var story = Add<StoryController>("Story", null);
		story.btnSkip = Button("Skip", story.gameObject);
		story.btnNext = Button("Next", story.gameObject);
		story.storyPart = EngineHost.NewPrefab("StoryPart");
		story.storyPart1 = EngineHost.NewPrefab("StoryPart1");
		foreach (var part in new[] { story.storyPart, story.storyPart1 }) {
			// Frames are tagged and given a sprite so that Frames() can find the shown copies and
			// read their sprite names.
			part.tag = "StoryFrame";
			part.AddComponent<tk2dSprite>();
		}
	}

	// A fresh world and save; saved values may be set before the catalogues are read.
	static void Start(System.Action save = null) {
		EngineHost.Reset();
		BillingStore.Reset();
		save?.Invoke();
		DataManager.Reload();
		// These scenes have empty builders, so loading them only changes the loaded scene name.
		foreach (string scene in new[] { "Ingame", "Equipment", "Unit" }) EngineHost.RegisterScene(scene, () => { });
		EngineHost.RegisterScene("MainScene", BuildMainScene);
		EngineHost.RegisterScene("Story", BuildStoryScene);
		Music();
	}

	static void OpenMainScene() {
		Application.LoadLevel("MainScene");
		// Two seconds let the load and the map's first frames run before assertions.
		EngineHost.Run(2f);
	}

	static bool Goes(string scene) {
		return EngineHost.RunUntil(() => Application.loadedLevelName == scene, 2f);
	}

	/// <summary>
	/// Slot is zero-based within the shown pack; its level number is read from LevelPack.level.
	/// </summary>
	static LevelPack Level(int slot) { return main.parentPack.pack.levelPack[slot]; }
	static string Sprite(Component c) { return c.GetComponent<tk2dSprite>().spriteName; }
	static string Txt(tk2dTextMesh t) { return t.text; }

	// ---- map and level choice ----

	[Fact]
	public void FirstRunLetsOnlyLevel1ThroughAfterTheTutorialScreen() {
		Start();
		OpenMainScene();
		// On a first run the tutorial screen is up, and a level tap is ignored until it is closed.
		Assert.Equal(MainSceneController.State.TUTORIAL, main.controller.state);
		Assert.True(main.tutorial.screenPack.activeSelf);
		Assert.Equal("map1", Sprite(main.parentPack.pack));
		Assert.Equal(Enumerable.Range(1, 12), main.parentPack.pack.levelPack.Select(l => l.level));
		// Pack 1 shows levels 1 to 12, with the current-level marker at index 0's position.
		Assert.Equal(new Vector3(5, 1, 0), main.parentPack.effectCurrentLv.transform.position);

		Level(0).GetComponent<tk2dUIItem>().SimulateClick();
		Assert.False(Goes("Story"));

		main.tutorial.btCloseScreenPack.SimulateClick();
		Assert.Equal(TutorialControler.State.CLOSE_SCREEN_PACK, main.tutorial.state);
		Assert.True(main.tutorial.hand.activeSelf);
		Level(0).GetComponent<tk2dUIItem>().SimulateClick();
		Assert.True(Goes("Story"));
		Assert.Equal(1, StoryController.iStory);
		Assert.Equal(1, LevelController.level.GetLevel());
	}

	[Fact]
	public void MapShowsTheCurrentPackAndTakesTheChosenLevelInGame() {
		// curLevel 15 puts the map on pack 2, which holds levels 13 to 24 and uses map2.
		Start(() => {
			PlayerPrefs.SetInt("char_tutorialMainScene", 1);
			PlayerPrefs.SetInt("curLevel", 15);
		});
		DataManager.levelManager.GetLevel(13).SetStar(2);
		OpenMainScene();
		Assert.Equal(MainSceneController.State.NORMAL, main.controller.state);
		Assert.False(main.tutorial.screenPack.activeSelf);
		Assert.Equal("map2", Sprite(main.parentPack.pack));
		Assert.Equal(Enumerable.Range(13, 12), main.parentPack.pack.levelPack.Select(l => l.level));
		// Level 13: two stars, its path lit, its mode icon; level 15 is the current one and is marked.
		Assert.Equal(new[] { "star_map_light", "star_map_light", "star_map_dark" }, Level(0).starObj.Select(o => Sprite(o.transform)));
		Assert.True(Level(0).way.transform.FindChild("LightWay").gameObject.activeSelf);
		// Level 15 is slot 2 and has not been cleared, so its path is not lit.
		Assert.False(Level(2).way.transform.FindChild("LightWay").gameObject.activeSelf);
		Assert.Equal(new Vector3(125, 1, 0), Level(0).transform.localPosition);
		Assert.Equal(12f, Level(0).way.GetRotation());
		Assert.Equal(52f, Level(0).way.GetScale());
		string[] icons = { "normal", "transport", "def", "boss", "def" };
		// The icon is chosen by casting the level's game mode to an index into this list.
		Assert.Equal("icon_map_" + icons[(int)DataManager.levelManager.GetLevel(13).GetGameMode()] + "_active", Sprite(Level(0)));
		Assert.EndsWith("_deactive", Sprite(Level(3)));
		Assert.Equal(new Vector3(145, 3, 0), main.parentPack.effectCurrentLv.transform.position);
		Assert.True(main.parentPack.effectCurrentLv.activeSelf);

		Level(0).GetComponent<tk2dUIItem>().SimulateClick();
		Level(1).GetComponent<tk2dUIItem>().SimulateClick();   // a second choice is ignored
		// The first choice clears canPlayGame, which is what blocks the second.
		Assert.False(main.controller.canPlayGame);
		Assert.True(Goes("Ingame"));
		Assert.Equal(13, LevelController.level.GetLevel());
	}

	[Fact]
	public void LockedLevelsPacksAndStoryLevels() {
		Start(() => {
			PlayerPrefs.SetInt("char_tutorialMainScene", 1);
			// Level 60 is in pack 5, the last pack.
			PlayerPrefs.SetInt("curLevel", 60);
		});
		OpenMainScene();
		// Pack 5 is the last; the packs before it can be shown, none after.
		Assert.False(main.controller.btNextPack.gameObject.activeSelf);
		main.controller.btPrevPack.SimulateClick();
		EngineHost.Run(0.25f);
		main.controller.btPrevPack.SimulateClick();
		// A level still growing in the pack left stays hidden until its turn in the new one.
		EngineHost.Run(0.05f);
		Assert.Equal(0f, Level(2).transform.localScale.x);
		EngineHost.Run(2f);
		// Two steps back from pack 5 reach pack 3, levels 25 to 36. Level 60 is not in that pack,
		// so the marker is hidden.
		Assert.Equal("map3", Sprite(main.parentPack.pack));
		Assert.Equal(25, Level(0).level);
		Assert.False(main.parentPack.effectCurrentLv.activeSelf);
		Assert.True(main.controller.btNextPack.gameObject.activeSelf);
		main.controller.btNextPack.SimulateClick();
		main.controller.btNextPack.SimulateClick();
		EngineHost.Run(2f);
		// Two steps forward return to pack 5, where level 60 is slot 11. Choosing it starts story
		// 2 before play.
		Assert.Equal(60, Level(11).level);
		Level(11).GetComponent<tk2dUIItem>().SimulateClick();
		Assert.True(Goes("Story"));
		Assert.Equal(2, StoryController.iStory);

		// A fresh save: pack 1 only, every level past 1 locked (dark icon, no collider to touch).
		Start(() => PlayerPrefs.SetInt("char_tutorialMainScene", 1));
		OpenMainScene();
		Assert.False(main.controller.btPrevPack.gameObject.activeSelf);
		Assert.False(main.controller.btNextPack.gameObject.activeSelf);
		// Only level 1 keeps its collider enabled.
		Assert.True(Level(0).GetComponent<BoxCollider>().enabled);
		for (int i = 1; i < 12; i++) {
			Assert.False(Level(i).GetComponent<BoxCollider>().enabled);
			Assert.EndsWith("_deactive", Sprite(Level(i)));
		}
		Level(1).GetComponent<tk2dUIItem>().SimulateClick();
		Assert.False(Goes("Ingame"));
		// An open popup stops the map.
		main.controller.btShop.SimulateClick();
		Level(0).GetComponent<tk2dUIItem>().SimulateClick();
		Assert.False(Goes("Story"));
		main.controller.popupShop.btClose.SimulateClick();
		Level(0).GetComponent<tk2dUIItem>().SimulateClick();
		Assert.True(Goes("Story"));
		Assert.Equal(1, StoryController.iStory);
	}

	[Fact]
	public void ButtonsLeadToTheEquipmentAndUnitScenes() {
		Start(() => PlayerPrefs.SetInt("char_tutorialMainScene", 1));
		OpenMainScene();
		main.controller.btEquipment.SimulateClick();
		Assert.True(Goes("Equipment"));
		// MainScene is opened again between the checks to return from the Equipment scene.
		OpenMainScene();
		main.controller.btUnit.SimulateClick();
		Assert.True(Goes("Unit"));
	}

	// ---- story ----

	static string[] Frames() {
		// FindGameObjectsWithTag returns only active objects, so this lists the frames currently
		// shown.
		return GameObject.FindGameObjectsWithTag("StoryFrame").Select(f => f.GetComponent<tk2dSprite>().spriteName).ToArray();
	}

	[Fact]
	public void StoryShowsItsFramesAndGoesOnToIngame() {
		Start();
		StoryController.iStory = 1;
		Application.LoadLevel("Story");
		var story = Object.FindObjectOfType<StoryController>();
		EngineHost.Frame();
		// Skip is hidden on the first showing.
		Assert.False(story.btnSkip.gameObject.activeSelf);
		Assert.Equal(new[] { "story_1_1" }, Frames());
		var first = GameObject.FindGameObjectsWithTag("StoryFrame")[0];
		// The first frame is placed at the first position listed for story 1.
		Assert.Equal(DataManager.storyManager.GetListStory(1)[0], first.transform.position);

		story.btnNext.SimulateClick();
		Assert.Equal(new[] { "story_1_1", "story_1_2" }, Frames());
		EngineHost.Run(3.1f);   // the timer shows the next frame after 3 seconds
		Assert.Equal(3, Frames().Length);
		// The remaining frames play on their own, then the scene leaves for Ingame and marks story
		// 1 as seen.
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "Ingame", 20f));
		Assert.Equal(1, PlayerPrefs.GetInt("story_showed_1", 0));
	}

	[Fact]
	public void StorySkipOnlyOnceSeenAndStory3EndsInMainScene() {
		Start();
		StoryController.iStory = 3;
		Application.LoadLevel("Story");
		EngineHost.Frame();
		var story = Object.FindObjectOfType<StoryController>();
		Assert.False(story.btnSkip.gameObject.activeSelf);
		// The tap on the hidden Skip is ignored, so five Next clicks produce six frames.
		story.btnSkip.SimulateClick();
		for (int i = 1; i < 6; i++) story.btnNext.SimulateClick();
		Assert.Equal(6, Frames().Length);
		Assert.Equal(DataManager.storyManager.GetListStory(3)[5], GameObject.FindGameObjectsWithTag("StoryFrame")[5].transform.position);
		// One more Next after the last frame of story 3 leads to MainScene, not Ingame.
		story.btnNext.SimulateClick();
		Assert.True(Goes("MainScene"));

		// Seen once: the next showing offers Skip, and it leaves at once.
		Application.LoadLevel("Story");
		EngineHost.Frame();
		story = Object.FindObjectOfType<StoryController>();
		Assert.True(story.btnSkip.gameObject.activeSelf);
		story.btnSkip.SimulateClick();
		Assert.True(Goes("MainScene"));
	}

	// ---- shop ----

	[Fact]
	public void ShopSellsGoldForJewelsAndJewelPacksGoToTheStore() {
		Start(() => {
			PlayerPrefs.SetInt("char_tutorialMainScene", 1);
			// The save starts with 60 jewels.
			PlayerPrefs.SetInt("char_jewel", 60);
		});
		OpenMainScene();
		main.controller.btShop.SimulateClick();
		Assert.True(Popup.isShowingPopup);
		// The open shop popup clears canPlayGame, so the map ignores level taps.
		Assert.False(main.controller.canPlayGame);

		main.goldPack.btBuy.SimulateClick();   // 50 jewels for 10000 gold and the pack's 22500 bonus
		Assert.Equal(10, DataManager.character.GetJewel());
		Assert.Equal(32500, DataManager.character.GetMoney());
		// The bar's texts follow the new totals without a reopen.
		Assert.Equal("32500", Txt(main.bar.txtMoney));
		Assert.Equal("10", Txt(main.bar.txtJewel));
		main.goldPack.btBuy.SimulateClick();   // short of jewels: nothing
		Assert.Equal(10, DataManager.character.GetJewel());
		Assert.Equal(32500, DataManager.character.GetMoney());

		main.jewelPack.btBuy.SimulateClick();
		// The first click only records a store request and adds no jewels. After the store is set
		// to answer paid, the second click adds 100, giving 110.
		Assert.Equal(new[] { "sku_jewel_2" }, BillingStore.requests);
		Assert.Equal(10, DataManager.character.GetJewel());
		BillingStore.SetAnswerPaid(true);
		main.jewelPack.btBuy.SimulateClick();
		Assert.Equal(110, DataManager.character.GetJewel());
		Assert.Equal("110", Txt(main.bar.txtJewel));
	}

	// ---- skills ----

	[Fact]
	public void SkillListShowsItsSkill() {
		Start(() => PlayerPrefs.SetInt("char_tutorialMainScene", 1));
		// Skill 3 is raised one level and reloaded, so the popup shows the saved level as "1/"
		// followed by the maximum.
		DataManager.character.GetSkillManager().GetSkillById(3).UpSkillLv();
		DataManager.Reload();
		OpenMainScene();
		main.controller.btSkill.SimulateClick();
		Assert.True(Popup.isShowingPopup);
		DSkill skill = DataManager.character.GetSkillManager().GetSkillById(3);
		Assert.Equal(skill.GetName(), Txt(main.skill.txtname));
		Assert.Equal(skill.GetDescription(), Txt(main.skill.txtDes));
		Assert.Equal("1/" + skill.GetMaxlv(), Txt(main.skill.txtLv));
	}

	// ---- quests ----

	static ItemQuest Row(DataManager.TypeQuest type) {
		// Returns the first active row whose quest has that type. First throws when none matches.
		return main.popupQuest.arrItemQuest.First(i => i.gameObject.activeSelf && i.quest.GetTypeQuest() == type);
	}

	[Fact]
	public void QuestClaimPaysOnceAndShowsTheNextOfItsChain() {
		Start(() => PlayerPrefs.SetInt("char_tutorialMainScene", 1));
		// Five pistol upgrades complete the first gun-upgrade quest, which shows a done-quest
		// badge with a count of 1.
		for (int i = 0; i < 5; i++) DataManager.weaponManager.GetWeaponById(1).Upgrade();
		OpenMainScene();
		Assert.True(main.controller.iconCountDoneQuest.activeSelf);
		Assert.Equal("1", Txt(main.controller.txtCountDoneQuest));

		main.controller.btQuest.SimulateClick();
		Assert.Equal(7, main.popupQuest.arrItemQuest.Count(i => i.gameObject.activeSelf));
		ItemQuest gun = Row(DataManager.TypeQuest.UPGRADE_GUN);
		DQuest first = gun.quest;
		Assert.Equal("5/5", Txt(gun.txtProcess));
		Assert.True(gun.buttonClaim.enabled);
		// The star quest is not met, so its claim button stays disabled.
		Assert.False(Row(DataManager.TypeQuest.TOTAL_STAR).buttonClaim.enabled);

		gun.buttonClaim.SimulateClick();
		Assert.Equal(first.GetNumeralReward(), DataManager.character.GetMoney());
		Assert.True(first.GetIsDone());
		// Claiming pays the reward and moves the row to the next quest in its chain. Progress
		// stays at 5 against the new requirement.
		Assert.Equal(first.GetNextQuest(), gun.quest);
		Assert.Equal("5/" + gun.quest.GetNumeralRequire(), Txt(gun.txtProcess));
		gun.buttonClaim.SimulateClick();   // the next one is not reached yet
		QuestionController.instance.ClaimedQuest(first);   // nor is the first paid twice
		Assert.Equal(first.GetNumeralReward(), DataManager.character.GetMoney());
		Assert.Equal("500", Txt(main.bar.txtMoney));

		main.popupQuest.btClose.SimulateClick();
		// With no completed quest left unclaimed, closing the popup hides the badge.
		Assert.False(main.controller.iconCountDoneQuest.activeSelf);
		DataManager.Reload();
		// The claimed state survives a reload.
		Assert.True(DataManager.questManager.GetQuestbyId(first.GetId()).GetIsDone());
	}

	[Fact]
	public void QuestProgressComesFromThePlayersTotals() {
		Start(() => PlayerPrefs.SetInt("char_tutorialMainScene", 1));
		DataManager.weaponManager.GetWeaponById(1).Upgrade();
		DataManager.weaponManager.GetWeaponById(1).Upgrade();
		DataManager.weaponManager.GetWeaponById(2).Buy();
		DataManager.weaponManager.GetWeaponById(2).Upgrade();
		DataManager.levelManager.GetLevel(1).SetStar(3);
		DataManager.levelManager.GetLevel(2).SetStar(2);
		PlayerPrefs.SetInt("curLevel", 3);
		DataManager.unitManager.GetUnitById(4).Buy();
		DataManager.character.PlusMoney(700);
		DataManager.character.MinusMoney(200);
		DataManager.levelManager.PlusCountTimeSuccessEscort();
		DataManager.levelManager.PlusCountTimeSuccessEscort();
		var eq = DataManager.equipmentManager;
		foreach (var e in new[] { eq.GetHelmetById(2), eq.GetArmorById(2), eq.GetRingById(2), eq.GetHelmetById(3), eq.GetArmorById(3) }) e.Buy();
		DataManager.Reload();
		OpenMainScene();
		main.controller.btQuest.SimulateClick();

		// Two pistol upgrades plus one Uzi upgrade make 3. Stars 3 and 2 make 5. The 700 gold
		// earned counts in full, and the 200 spent is not taken off.
		Assert.Equal("3/5", Txt(Row(DataManager.TypeQuest.UPGRADE_GUN).txtProcess));
		Assert.Equal("5/15", Txt(Row(DataManager.TypeQuest.TOTAL_STAR).txtProcess));
		Assert.Equal("1/2", Txt(Row(DataManager.TypeQuest.UNLOCK_UNIT).txtProcess));   // unit 1 is owned from the start
		Assert.Equal("700/10000", Txt(Row(DataManager.TypeQuest.TOTAL_GOLD).txtProcess));
		Assert.Equal("2/3", Txt(Row(DataManager.TypeQuest.ESCORT_WAVE).txtProcess));
		Assert.Equal("1/1", Txt(Row(DataManager.TypeQuest.SET_EQUIPMENT).txtProcess));
		Assert.Equal("0/5", Txt(Row(DataManager.TypeQuest.UPGRADE_SET_EQUIPMENT).txtProcess));
		Assert.True(Row(DataManager.TypeQuest.SET_EQUIPMENT).buttonClaim.enabled);

		// The set level is that of the worn full set's lowest piece; another set's ring breaks it.
		var c = DataManager.character;
		c.UnlockRing2();
		c.SetHelmet(eq.GetHelmetById(2));
		c.SetArmor(eq.GetArmorById(2));
		c.SetRing2(eq.GetRingById(2));
		for (int i = 0; i < 5; i++) { eq.GetHelmetById(2).Upgrade(); eq.GetArmorById(2).Upgrade(); }
		for (int i = 0; i < 3; i++) eq.GetRingById(2).Upgrade();
		var setQuest = Row(DataManager.TypeQuest.UPGRADE_SET_EQUIPMENT).quest;
		// Helmet and armour are upgraded five times and the ring three times. The ring is the
		// set's lowest piece, so the set level is 4.
		Assert.Equal(4, QuestionController.instance.GetCurrentNumeral(setQuest));
		eq.GetRingById(3).Buy();
		c.SetRing1(eq.GetRingById(3));
		// A ring from another set in ring slot 1 leaves the full set in place, so the value stays
		// 4.
		Assert.Equal(4, QuestionController.instance.GetCurrentNumeral(setQuest));
		c.UnequipRing2();
		// Taking off ring 2 breaks the set, so the value drops to 0.
		Assert.Equal(0, QuestionController.instance.GetCurrentNumeral(setQuest));
	}
}
