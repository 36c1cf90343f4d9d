/*
 * Drives whole battles through the static singletons. Each test resets the host and saved data
 * with Fresh, then calls BattleScene.Load, then BattleScene.Play. It advances time with
 * EngineHost.Run, RunUntil and Frame, and reads GameController, UIController, MainCharacter,
 * LevelController and the spawned units. All state lives in static instances, so the Fresh, Load,
 * Play order is needed in every test. Kill, Settle, KillAll and Zombie wrap the common hit and
 * spawn steps. Check builds one mission with hand-made counter tables, so CheckMissionDone can be
 * tested without playing a battle.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using T = DataManager.TypeMission;
using S = GameController.State;

/// <summary>
/// The battle, run from GameController's start in the scene BattleScene builds.
/// </summary>
public class BattleTests {

	// A fresh world and data; the hero's level is high enough that kills bring no level-up unless asked.
	static void Fresh(int heroLevel = 30) {
		EngineHost.Reset();
		// The level is written between the reset and the reload so that DataManager.Reload reads
		// it as saved progress; a fresh save otherwise starts the character at level 1.
		PlayerPrefs.SetInt(DCharacter.prefix + "level", heroLevel);
		DataManager.Reload();
	}

	/// <summary>
	/// Read anew on every access, so after a retry reloads the scene this returns the new
	/// controller, which the pause test relies on when it compares instances.
	/// </summary>
	static GameController Game {
		get { return GameController.instance; }
	}

	static UIController UI {
		get { return UIController.instance; }
	}

	static void Kill(CharState unit) {
		// 100000 is far above any hp these tests meet, so one call always finishes the unit; the
		// second entry, -2, is the same in every direct hit in this file.
		unit.Attacked(new int[] { 100000, -2 });
	}

	// Hits come between frames here, so a zombie a wave has just made gets one more frame to start
	// (its Start and its blood pool's), as it has by the time anything hits it in a frame.
	static void Settle() {
		// RunUntil's result is not checked, so if a pool never fills, the helper simply returns
		// after the one-second cap.
		EngineHost.RunUntil(() => BattleScene.Living("Zombie").Select(zombie => zombie.GetComponentInChildren<BloodEffectPool>())
			.All(pool => pool != null && pool.bloods != null), 1f);
	}

	static void KillAll() {
		Settle();
		// Kill runs no frames, so no wave can add zombies while this array is walked; only zombies
		// alive at the start are hit.
		foreach (CharState zombie in BattleScene.Living("Zombie")) {
			Kill(zombie);
		}
	}

	// A started zombie (its Start, and its blood pool's, have run), as the waves make them.
	static CharState Zombie(int id, int lv, float x) {
		CharState zombie = BattleScene.Zombie(id, lv, x);
		// The zombie is given 2/60 s rather than one Frame so both its Start and its blood pool's
		// have run before the caller hits it.
		EngineHost.Run(2f / 60f);
		return zombie;
	}

	[Fact]
	public void BriefingShowsTheMissionsAndBars_PlayStartsTheWaves() {
		Fresh();
		// Loading stops at the briefing: the state is Mission until Play is called.
		BattleScene.Load(1);
		Assert.Equal(S.Mission, Game.state);
		DMission[] missions = LevelController.level.GetMission();
		for (int i = 0; i < 3; i++) {
			// The three mission rows hold the level's own mission objects, in the same order.
			Assert.Same(missions[i], UI.arrMissionUI[i].mission);
			Assert.Equal(missions[i].GetDescription(), UI.arrMissionUI[i].textInfo.text);
			Assert.Equal(missions[i].GetMoneyReward().ToString(), UI.arrMissionUI[i].textReward.text);
		}
		Assert.Equal("100 / 100", UI.textEnergy.text);
		Assert.Equal("20 / 20", UI.textLeadership.text);
		// A clip width of 1 is a full bar; the text rows above show both pools full at their caps.
		Assert.Equal(1f, UI.progressEnergy.ClipRect.width);
		// In Normal mode the timeline stays hidden; only Protect shows it (see the vehicle test).
		Assert.True(UI.uiTopHp.activeSelf && UI.uiMove.activeSelf && !UI.uiTopTimeLine.activeSelf);
		// Six seconds of briefing spawn nothing, so waves only begin with Play.
		EngineHost.Run(6f);
		Assert.Empty(BattleScene.Living("Zombie"));

		BattleScene.Play();
		Assert.Equal(S.Play, Game.state);
		Assert.True(EngineHost.RunUntil(() => BattleScene.Living("Zombie").Length > 0, 4f));
		CharState zombie = BattleScene.Living("Zombie")[0];
		DWave wave = LevelController.level.GetWave(0);
		// The zombie's level is found by the index of its id in wave 0's monster list, because hp
		// and attack both depend on that level.
		int index = System.Array.IndexOf(wave.GetIdMonsters(), zombie.id);
		DMonster monster = DataManager.monsterManager.GetMonsterById(zombie.id);
		Assert.Equal(monster.GetHp(wave.GetLvMonster(index)), zombie.hpMax);
		Assert.Equal(monster.GetAtk(wave.GetLvMonster(index)), zombie.dmg);
		// Zombies face -1, the other way from teammates, which walk towards larger x in the summon
		// test.
		Assert.Equal(-1, zombie.direct);
		Assert.InRange(zombie.transform.position.y, -20f, 19f);
	}

	[Fact]
	public void ASummonCostsLeadershipAndStartsTheCooldowns_TeammatesFightAndTakeTheAura() {
		Fresh();
		// Buying unit 2 fills the second teammate button, which the key press below summons.
		DataManager.unitManager.GetUnitById(2).Buy();
		BattleScene.Load(1);
		BattleScene.Play();
		MainCharacter hero = MainCharacter.instance;
		UIButtonTeammate[] buttons = UI.arrTeammateUI;
		// A tap right after Play does nothing: no leadership is spent and no teammate appears,
		// because the buttons start cooling down.
		buttons[0].uiItem.SimulateClick();
		Assert.Equal(20, hero.leadership);
		Assert.Empty(BattleScene.Living("Teammate"));

		EngineHost.Run(4f);
		buttons[0].uiItem.SimulateClick();
		// A summon costs 2 leadership (20 to 18), and arrUnit[0, 0] counts the summons made from
		// button 0.
		Assert.Equal(18, hero.leadership);
		Assert.Equal(1, hero.arrUnit[0, 0]);
		// One summon also puts the other button on cooldown.
		Assert.False(buttons[1].isCanCall);
		CharState mate = BattleScene.Living("Teammate").Single();
		Assert.Equal(DataManager.unitManager.GetUnitById(1).GetHp(), mate.hpMax);
		EngineHost.Run(3.1f);
		// The Alpha2 key summons through the second button once its cooldown has passed;
		// arrUnit[1, 0] counts that.
		EngineHost.PressKey(KeyCode.Alpha2);
		EngineHost.Frame();
		Assert.Equal(1, hero.arrUnit[1, 0]);

		float x = mate.transform.position.x;
		EngineHost.Run(1f);
		// Before the aura the teammate walks 40 units a second; precision 0 compares rounded
		// values.
		Assert.Equal(40f, mate.transform.position.x - x, 0);
		mate.transform.position = new Vector3(-100f, mate.transform.position.y, mate.transform.position.z);
		mate.hp = 100;
		// At x = -100 the mate comes under the aura within 1.1 s. The expected x of -100 + 44 *
		// 1.1 = -51.6 shows it walked the whole span at 44, a tenth above 40, and its hp went from
		// 100 to 102.
		EngineHost.Run(1.1f);
		Assert.True(mate.isAura);
		Assert.Equal(-100f + 44f * 1.1f, mate.transform.position.x, 0);
		Assert.Equal(100 + 2, mate.hp);

		CharState zombie = Zombie(1, 1, mate.transform.position.x + 120f);
		// The teammate kills a level-1 zombie of id 1 within 15 s. That pays 3 money and 5 exp,
		// and the exp goes straight to the saved character because level 30 brings no level-up.
		Assert.True(EngineHost.RunUntil(() => zombie.state == CharState.State.Die, 15f));
		Assert.Equal(3, Game.GetEarnMoney());
		Assert.Equal(5, Game.GetEarnExp());
		Assert.Equal(5, DataManager.character.GetCurrentExp());
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(6)]
	[InlineData(7)]
	[InlineData(8)]
	[InlineData(9)]
	public void APowerUpDoesItsEffectUsesOneAndWaitsItsDelay(int id) {
		Fresh();
		DPowerUp power = DataManager.powerupManager.GetPowerUpById(id);
		// Two purchases give a stock of 2, so one use leaves 1 and the cooldown can be checked
		// before the last one.
		power.Buy();
		power.Buy();
		DataManager.character.SetPowerUp1(power);
		BattleScene.Load(1);
		BattleScene.Play();
		MainCharacter hero = MainCharacter.instance;
		// Where the grenade lands, ahead of the mine, under the rain, on the ice's way.
		float[] zombieX = { 0f, 390f, 0f, 0f, 250f, 0f, 200f, 600f };
		// The id < 8 guard keeps ids 8 and 9 from indexing past the eight entries; a 0 entry means
		// that power-up gets no zombie.
		CharState target = id < 8 && zombieX[id] > 0f ? Zombie(2, 1, zombieX[id]) : null;
		if (id == 5) {
			GameObject prefab = UI.arrTeammateUI[0].prefab;
			// Power-up 5 targets a teammate instead: one is made from the first button's prefab at
			// x = -200.
			target = ((GameObject)Object.Instantiate(prefab, new Vector3(-200f, 0f, 0f), prefab.transform.rotation)).GetComponent<CharState>();
			target.LoadInfo(120, 40, 40, 44, 1f, 12, 13, 0, 0);
			EngineHost.Run(2f / 60f);
			// Its hp is set to 40 only after its start frames, and case 5 expects 100 afterwards.
			target.hp = 40;
		}
		// The hero is drained first, leadership to 5 and energy to 10, and is hit once, so each
		// restoring power-up has something to show.
		hero.UseLeadership(15);
		hero.UseEnergy(90);
		hero.Attacked(new int[] { 105, -2 });

		tk2dUIItem button = BattleScene.powerUps[0].uiItem;
		// One tap uses one charge and the amount label follows the stock.
		button.SimulateClick();
		Assert.Equal(1, power.GetInStock());
		Assert.Equal("1", BattleScene.powerUps[0].textAmount.text);
		switch (id) {
		case 2:
			// Power-up 2 refills leadership to 20 and leaves energy at 10.
			Assert.Equal(20, hero.leadership);
			Assert.Equal(10, hero.energy);
			break;
		case 3:
			Assert.Equal(100, hero.energy);
			break;
		case 5:
			Assert.Equal(100, target.hp);
			break;
		case 7:
			// Power-up 7: after 1.5 s for its effect to reach the zombie, the zombie's x stays the
			// same for a whole second.
			EngineHost.Run(1.5f);
			float x = target.transform.position.x;
			EngineHost.Run(1f);
			Assert.Equal(x, target.transform.position.x);
			break;
		case 8:
			Assert.Equal(500, hero.hp);
			break;
		case 9:
			// Power-up 9: hp is still 400 after a second hit identical to the first, so that hit
			// took nothing.
			hero.Attacked(new int[] { 105, -2 });
			Assert.Equal(400, hero.hp);
			break;
		default:
			// Ids 1, 4 and 6 must kill their zombie within 8 s.
			Assert.True(EngineHost.RunUntil(() => target.state == CharState.State.Die, 8f));
			break;
		}
		// A second tap inside the delay spends nothing.
		button.SimulateClick();
		Assert.Equal(1, power.GetInStock());
		// The run goes past the power-up's delay, in 0.05 s steps, before the last tap is allowed
		// to spend.
		EngineHost.Run(power.GetDelay() + 0.1f, 0.05f);
		button.SimulateClick();
		Assert.Equal(0, power.GetInStock());
	}

	[Fact]
	public void TheHauntsHalfAndTenthBringTheSpecialWaves_ItsEndWins() {
		Fresh();
		BattleScene.Load(1);
		BattleScene.Play();
		Haunt haunt = BattleScene.Haunt;
		WarningEffect warning = Game.warningEffect;
		Assert.Equal(1000, haunt.hp);
		// 499 of 1000 leaves 501, just above half, so no warning yet.
		haunt.Attacked(new int[] { 499, -2 });
		Assert.False(warning.effect1.activeSelf);
		// One more point reaches exactly 500, half of the hp, which raises the normal warning and
		// halves the bar.
		haunt.Attacked(new int[] { 1, -2 });
		Assert.True(warning.effect1.activeSelf && warning.iconWarningNormal.activeSelf);
		Assert.Equal(0.5f, UI.progressHauntHP.ClipRect.width);
		EngineHost.Run(2f);
		int[] special = LevelController.level.GetSpecialWave().GetIdMonsters();
		Assert.True(BattleScene.Living("Zombie").Length >= 2);
		// Two seconds later at least two zombies are alive, and every one of them comes from the
		// special wave.
		Assert.All(BattleScene.Living("Zombie"), zombie => Assert.Contains(zombie.id, special));
		EngineHost.Run(3f);
		Assert.False(warning.effect1.activeSelf);
		// 410 more leaves 90, at or below a tenth of 1000, which brings the warning back.
		haunt.Attacked(new int[] { 410, -2 });
		Assert.True(warning.effect1.activeSelf);

		// The tenth's wave is settled first so its fresh zombies can take hits once the haunt
		// falls.
		Settle();
		haunt.Attacked(new int[] { 90, -2 });
		// The final 90 destroys the haunt, and the state becomes ResultMission on that hit; the
		// win popup follows within 7 s.
		Assert.Equal(Haunt.State.Destroyed, haunt.state);
		Assert.Equal(S.ResultMission, Game.state);
		Assert.True(EngineHost.RunUntil(() => UI.popupWin.activeSelf, 7f));
	}

	[Fact]
	public void Protect_TheVehicleAtItsGoalWins() {
		Fresh();
		BattleScene.Load(3);
		Vehicle vehicle = Game.vehicle;
		Assert.True(vehicle.gameObject.activeSelf && Game.goalVehicle.activeSelf && UI.uiTopTimeLine.activeSelf);
		Assert.False(BattleScene.Haunt.gameObject.activeSelf);
		BattleScene.Play();
		// The vehicle's speed is forced to 600 so it reaches the goal inside the 6 s allowed.
		vehicle.velocity = new Vector3(600f, 0f, 0f);
		Assert.True(EngineHost.RunUntil(() => Game.state != S.Play, 6f));
		Assert.Equal(S.ResultMission, Game.state);
		// The result comes once the vehicle's x reaches the goal's.
		Assert.True(vehicle.transform.position.x >= Game.goalVehicle.transform.position.x);
	}

	// The vehicle dies within what it would roll to its goal in the 3 seconds before GameOver.
	[Theory]
	[InlineData(3)]
	[InlineData(5)]
	public void TheVehiclesOrTheBarriersDeathLoses(int level) {
		Fresh();
		// Setting curLevel makes the level played the frontier, so the loss is shown not to move
		// it.
		PlayerPrefs.SetInt("curLevel", level);
		DataManager.Reload();
		BattleScene.Load(level);
		BattleScene.Play();
		GameObject guard = level == 3 ? Game.vehicle.gameObject : Game.barrier;
		Assert.True(guard.activeSelf);
		if (level == 3) {
			// Level 3's vehicle is put 100 units short of its goal.
			guard.transform.position = Game.goalVehicle.transform.position - new Vector3(100f, 0f, 0f);
		}
		int frontier = DataManager.levelManager.GetCurrentLevel().GetLevel();
		int stars = DataManager.levelManager.GetTotalStar();
		int money = DataManager.character.GetMoney();
		// SendMessage reaches Attacked on either the vehicle or the barrier without naming its
		// component type.
		guard.SendMessage("Attacked", new int[] { 100000, -2 });
		// Play goes on for 2.9 s after the death; game over and the lose popup come within the
		// next 3 s.
		EngineHost.Run(2.9f);
		Assert.Equal(S.Play, Game.state);
		Assert.True(EngineHost.RunUntil(() => UI.popupLose.activeSelf, 3f));
		Assert.Equal(S.GameOver, Game.state);
		Assert.False(UI.popupWin.activeSelf);
		Assert.Equal(frontier, DataManager.levelManager.GetCurrentLevel().GetLevel());
		Assert.Equal(stars, DataManager.levelManager.GetTotalStar());
		// A loss pays half the money earned, in integer division, and keeps the frontier and the
		// star total.
		Assert.Equal(money + Game.GetEarnMoney() / 2, DataManager.character.GetMoney());
	}

	[Fact]
	public void Defense_WinsOnlyWhenTheTimeIsUpAndNoZombieIsLeft() {
		Fresh();
		BattleScene.Load(5);
		BattleScene.Play();
		float total = LevelController.instance.GetTotalTimeDefense();
		Assert.Equal(105f, total);
		// After 18 s in 0.05 s steps no zombie is alive yet and play goes on.
		EngineHost.Run(18f, 0.05f);
		Assert.Empty(BattleScene.Living("Zombie"));
		Assert.Equal(S.Play, Game.state);
		// Everything is killed each second until defense time ends; with no zombie left the state
		// still stays Play until then.
		while (!Game.IsEndTimeDefense()) {
			KillAll();
			EngineHost.Run(1f, 0.05f);
			Assert.Equal(S.Play, Game.state);
		}
		// Battle time must lie between 105 and 106.1 s, so the loop stops within one of its
		// one-second runs after the end.
		Assert.InRange(Game.GetTimeBattle(), total, total + 1.1f);
		Assert.True(EngineHost.RunUntil(() => Game.state != S.Play, 6f, 0.05f));
		Assert.Equal(S.ResultMission, Game.state);
	}

	[Fact]
	public void Boss_TheHauntsEndBringsTheBossAndItsWave_NoZombieLeftWins() {
		Fresh();
		BattleScene.Load(12);
		BattleScene.Play();
		DLevel level = LevelController.level;
		// One hit for the haunt's full hp brings the boss warning but does not end play.
		BattleScene.Haunt.Attacked(new int[] { level.GetHPHaunt(), -2 });
		Assert.Equal(S.Play, Game.state);
		Assert.True(LevelController.instance.warningBoss.activeSelf);
		CharState[] zombies = BattleScene.Living("Zombie");
		// Exactly one zombie is the boss. Its hp is monster 12's at the level's boss level.
		CharState boss = zombies.Single(zombie => zombie.id == level.GetIdBoss());
		Assert.Equal(DataManager.monsterManager.GetMonsterById(12).GetHp(level.GetLevelBoss()), boss.hpMax);
		// The other zombies match the boss wave's ids as a multiset, which is why both lists are
		// sorted.
		Assert.Equal(level.GetBossWave().GetIdMonsters().OrderBy(id => id), zombies.Where(z => z != boss).Select(z => z.id).OrderBy(id => id));
		EngineHost.Run(5f);
		Assert.Equal(S.Play, Game.state);
		// Only after every zombie is dead does the result come, within 5 s.
		KillAll();
		Assert.True(EngineHost.RunUntil(() => Game.state != S.Play, 5f));
		Assert.Equal(S.ResultMission, Game.state);
	}

	[Fact]
	public void TheSpawnRollPicksTheWavesMonstersByTheirRates() {
		Fresh();
		BattleScene.Load(1);
		EngineHost.Frame();
		// Wave 0 is replaced with two monsters at rates 30 and 70, id 1 at level 1 and id 2 at
		// level 3.
		LevelController.level.GetListWave()[0] = new DWave(0.1f, 0.1f, 1000f, new int[] { 1, 2 }, new int[] { 30, 70 }, new int[] { 1, 3 });
		BattleScene.Play();
		EngineHost.Run(14f, 0.05f);
		CharState[] zombies = BattleScene.Living("Zombie");
		// Fourteen seconds in 0.05 s steps must give between 60 and 110 zombies.
		Assert.InRange(zombies.Length, 60, 110);
		int first = zombies.Count(zombie => zombie.id == 1);
		// Every zombie is either id 1 or an id 2 with hp 66, that monster's hp at level 3 here.
		Assert.Equal(zombies.Length, first + zombies.Count(zombie => zombie.id == 2 && zombie.hpMax == 66));
		// About 30 % should be id 1; the range 0.22 to 0.40 leaves room for chance.
		Assert.InRange(first / (float)zombies.Length, 0.22f, 0.40f);
	}

	[Fact]
	public void LevelUpPausesPlayOffersSkillsAndOneTapRaisesOne() {
		Fresh(1);
		DCharacter character = DataManager.character;
		// 85 exp is 5 short of level 1's threshold of 90, so the first kill levels up.
		character.PlusCurrentExp(85);
		int[] open = { 3, 5, 6 };
		for (int id = 1; id <= 13; id++) {
			// Every skill except 3, 5 and 6 is raised until UpSkillLv returns false, so only those
			// three can be offered.
			while (!open.Contains(id) && character.GetSkillManager().GetSkillById(id).UpSkillLv()) {
			}
		}
		BattleScene.Load(1);
		BattleScene.Play();
		Kill(Zombie(1, 1, 1000f));
		Assert.Equal(S.LevelUp, Game.state);
		EngineHost.Run(0.6f);
		// The level label shows 2 after 0.6 s; after another 2 s time is frozen, and battle time
		// does not advance.
		Assert.Equal("2", UI.textLevel.text);
		EngineHost.Run(2f);
		Assert.Equal(0f, Time.timeScale);
		float time = Game.GetTimeBattle();
		EngineHost.Run(1f);
		Assert.Equal(time, Game.GetTimeBattle());
		// Each offered name is mapped back to one of the three open skills; Single throws if a
		// name matches none of them.
		DSkill[] offered = UI.uiSkillLevelUp.textNames.Select(text => open.Select(character.GetSkillManager().GetSkillById)
			.Single(skill => skill.GetName() == text.text)).ToArray();
		Assert.Equal(3, offered.Distinct().Count());

		UI.uiSkillLevelUp.uiItems[0].SimulateClick();
		// A second tap after the first is ignored: only the first offered skill gains a level.
		UI.uiSkillLevelUp.uiItems[1].SimulateClick();
		EngineHost.Run(0.3f);
		Assert.Equal(new int[] { 1, 0, 0 }, offered.Select(skill => skill.GetCurrentLv()));
		Assert.Equal(S.Play, Game.state);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(2, character.GetLv());
		// Wisdom, maxed at +25 %, made the kill's 5 exp 6.
		Assert.Equal(1, character.GetCurrentExp());
		int[] gains = { character.GetHp() - 500, character.GetDef() - 5, character.GetEnergy() - 100 };
		// The gains follow open's order, 3, 5 and 6, against the base hp 500, def 5 and energy
		// 100. Only the picked skill's position shows its bonus; the others stay 0.
		Assert.Equal(open.Select(id => id == offered[0].GetId() ? (int)offered[0].GetNumeralBonus() : 0), gains);

		// Two skills are left to offer: the third slot shows "None" and takes no tap.
		while (offered[1].UpSkillLv()) {
		}
		// Exp is set one short of the new threshold, so the next kill levels up again.
		character.PlusCurrentExp(character.GetExpToUpLevel() - character.GetCurrentExp() - 1);
		Kill(Zombie(1, 1, 1000f));
		EngineHost.Run(2.6f);
		Assert.Equal("None", UI.uiSkillLevelUp.textInfos[2].text);
		// A tap on the "None" slot keeps the LevelUp state; a tap on a real skill resumes play.
		UI.uiSkillLevelUp.uiItems[2].SimulateClick();
		EngineHost.Run(0.3f);
		Assert.Equal(S.LevelUp, Game.state);
		UI.uiSkillLevelUp.uiItems[0].SimulateClick();
		EngineHost.Run(0.3f);
		Assert.Equal(S.Play, Game.state);
		Assert.Equal(1f, Time.timeScale);

		// Wisdom's and Greed's +25 % raise a level-21 zombie's 25 exp and 23 money, cut to int.
		CharState zombie = Zombie(1, 21, 1000f);
		int exp = Game.GetEarnExp(), money = Game.GetEarnMoney();
		Kill(zombie);
		// 25 * 1.25 = 31.25 gives 31 exp, and 23 * 1.25 = 28.75 gives 28 money.
		Assert.Equal(new[] { 31, 28 }, new[] { Game.GetEarnExp() - exp, Game.GetEarnMoney() - money });
	}

	[Fact]
	public void LevelUpWithNoSkillToOffer_PlayGoesOnUnfrozen() {
		Fresh(1);
		DataManager.character.PlusCurrentExp(85);
		for (int id = 1; id <= 13; id++) {
			// With all thirteen skills maxed, nothing can be offered.
			while (DataManager.character.GetSkillManager().GetSkillById(id).UpSkillLv()) {
			}
		}
		BattleScene.Load(1);
		BattleScene.Play();
		Kill(Zombie(1, 1, 1000f));
		Assert.Equal(S.LevelUp, Game.state);
		// LevelUp still begins, but play resumes by itself within 3 s without freezing time, and
		// battle time runs again.
		EngineHost.Run(3f);
		Assert.Equal(S.Play, Game.state);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(2, DataManager.character.GetLv());
		float time = Game.GetTimeBattle();
		EngineHost.Run(1f);
		Assert.True(Game.GetTimeBattle() > time + 0.9f);
	}

	[Fact]
	public void PauseStopsTimeResumeRestartsIt_RetryReloadsQuitLeaves() {
		Fresh();
		BattleScene.Load(1);
		BattleScene.Play();
		UI.btnPause.SimulateClick();
		Assert.Equal(S.Pause, Game.state);
		// Pausing sets timeScale to 0, and battle time stays the same for 1.1 s.
		Assert.Equal(0f, Time.timeScale);
		float time = Game.GetTimeBattle();
		EngineHost.Run(1.1f);
		Assert.Equal(time, Game.GetTimeBattle());
		Assert.True(UI.missionUIPause.activeInHierarchy);
		Assert.Equal(0f, UI.misisonPopup.transform.position.y);
		UI.btnResumePause.SimulateClick();
		Assert.Equal(1f, Time.timeScale);
		EngineHost.Run(1f);
		// After resume, one second of running adds more than 0.9 s.
		Assert.True(Game.GetTimeBattle() > time + 0.9f);

		// The first controller is kept so the retry can be shown to build a new one.
		GameController first = Game;
		UI.btnPause.SimulateClick();
		UI.btnRetryPause.SimulateClick();
		// Retry reloads the Ingame scene within 0.6 s and starts again at the briefing.
		EngineHost.Run(0.6f);
		Assert.Equal("Ingame", Application.loadedLevelName);
		Assert.NotSame(first, Game);
		Assert.Equal(S.Mission, Game.state);

		BattleScene.Play();
		UI.btnPause.SimulateClick();
		UI.btnQuitPause.SimulateClick();
		EngineHost.Run(0.6f);
		Assert.Equal("MainScene", Application.loadedLevelName);
		// Quitting loads MainScene, clears the controller instance and switches the music clip to
		// the main-scene audio.
		Assert.Null(GameController.instance);
		Assert.Equal(MusicManager.instance.mainSceneAudio, MusicManager.instance.musicSource.clip);
	}

	[Fact]
	public void AWinPaysTheMoneyAndMetMissions_SetsStars_AdvancesOnlyFromTheFrontier() {
		Fresh();
		BattleScene.Load(1);
		BattleScene.Play();
		// One kill earns 3 money before the haunt falls.
		Kill(Zombie(1, 1, 1000f));
		BattleScene.Haunt.Attacked(new int[] { 1000, -2 });
		EngineHost.Run(1f);
		// The haunt (110) and more than half the hp (60) are met, five pistol kills are not.
		Assert.Equal(3 + 110 + 60, DataManager.character.GetMoney());
		// Two stars for two of three missions met, and the frontier moves from level 1 to 2.
		Assert.Equal(2, LevelController.level.GetStar());
		Assert.Equal(2, DataManager.levelManager.GetCurrentLevel().GetLevel());
		Assert.Equal("icon_uncomplete_mission", UI.arrMissionUI[2].iconStatus.spriteName);

		Assert.True(EngineHost.RunUntil(() => UI.popupWin.activeSelf, 6f));
		// The win popup shows only the 3 earned in battle, not the mission rewards.
		Assert.Equal("3", UI.textMoneyWin.text);
		UI.btnRetryWin.SimulateClick();
		EngineHost.Run(0.6f);
		BattleScene.Play();
		BattleScene.Haunt.Attacked(new int[] { 1000, -2 });
		EngineHost.Run(1f);
		// The replay pays both met missions again, 110 + 60 = 170, with no kills. The frontier
		// stays at 2 because level 1 is behind it.
		Assert.Equal(173 + 170, DataManager.character.GetMoney());
		Assert.Equal(2, DataManager.levelManager.GetCurrentLevel().GetLevel());
	}

	[Fact]
	public void ALossPaysHalfTheEarnedMoney() {
		Fresh();
		BattleScene.Load(1);
		BattleScene.Play();
		// A zombie of id 3 is killed first so there is money to halve.
		Kill(Zombie(3, 1, 1000f));
		MainCharacter.instance.Attacked(new int[] { 100000, -2 });
		Assert.Equal(S.GameOver, Game.state);
		Assert.True(EngineHost.RunUntil(() => UI.popupLose.activeSelf, 2.5f));
		// The saved money and the lose popup both show 2, half of what the kill earned.
		Assert.Equal(2, DataManager.character.GetMoney());
		Assert.Equal("2", UI.textMoneyLose.text);
		UI.btnQuitLose.SimulateClick();
		EngineHost.Run(0.6f);
		Assert.Equal("MainScene", Application.loadedLevelName);
	}

	// One mission check with a counter: unit or gun row, column (0 summoned/used, 1 lost/kills) and count.
	static bool Check(T type, int[] require, bool killHaunt = false, float time = 0f, float hp = 0f, float hpCar = 0f,
	                  int unitRow = 0, int unitCol = 0, int units = 0, int gunRow = 0, int gunCol = 0, int guns = 0) {
		UIMissionContent content = UI.arrMissionUI[0];
		// The first mission row is reused with a new mission whose reward is 10.
		content.SetMission(new DMission(type, "", "", 10, require));
		// Nine unit rows and fourteen gun rows, each with a column 0 and 1.
		int[,] arrUnit = new int[9, 2];
		int[,] arrGun = new int[14, 2];
		arrUnit[unitRow, unitCol] = units;
		arrGun[gunRow, gunCol] = guns;
		// For gun-kill counting, 7 kills are placed in the last gun row, so kills add up across
		// rows: 5 + 7 = 12 meets 12, and 4 + 7 = 11 does not.
		arrGun[13, 1] = type == T.COUNT_KILL_WITH_GUN ? 7 : 0;
		return content.CheckMissionDone(killHaunt, time, hp, hpCar, arrUnit, arrGun);
	}

	[Fact]
	public void EveryMissionTypesCheck() {
		Fresh();
		BattleScene.Load(1);
		// These four types pass on killing the haunt alone.
		foreach (T type in new[] { T.KILL_HAUNT, T.FINISH_PROTECT_MAP, T.FINISH_DEFENSE_MAP, T.FINISH_BOSS_MAP }) {
			Assert.True(Check(type, new int[0], killHaunt: true));
			Assert.False(Check(type, new int[0], killHaunt: false));
		}
		// BEFORE_TIME passes at exactly 100 but not at 100.5. HP_MIN and HP_CARRIAGE_MIN need
		// strictly more than 50.
		Assert.True(Check(T.BEFORE_TIME, new[] { 100 }, time: 100f));
		Assert.False(Check(T.BEFORE_TIME, new[] { 100 }, time: 100.5f));
		Assert.True(Check(T.HP_MIN, new[] { 50 }, hp: 50.5f));
		Assert.False(Check(T.HP_MIN, new[] { 50 }, hp: 50f));
		Assert.True(Check(T.HP_CARRIAGE_MIN, new[] { 50 }, hpCar: 50.5f));
		Assert.False(Check(T.HP_CARRIAGE_MIN, new[] { 50 }, hpCar: 50f));
		// Two units lost passes a limit of 3; three lost fails it.
		Assert.True(Check(T.BEFORE_UNIT_KILLED, new[] { 3 }, unitRow: 8, unitCol: 1, units: 2));
		Assert.False(Check(T.BEFORE_UNIT_KILLED, new[] { 3 }, unitRow: 8, unitCol: 1, units: 3));
		// The first require value picks a unit and the second a count. Unit 2 is row 1, so three
		// summons there pass, and the same count in row 0 fails.
		Assert.True(Check(T.COUNT_SUMONED_UNIT, new[] { 2, 3 }, unitRow: 1, units: 3));
		Assert.False(Check(T.COUNT_SUMONED_UNIT, new[] { 2, 3 }, unitRow: 0, units: 3));
		// Without unit 2 holds while only row 0 has summons; one summon in row 1 breaks it.
		Assert.True(Check(T.WITHOUT_SUMONED_UNIT, new[] { 2 }, unitRow: 0, units: 3));
		Assert.False(Check(T.WITHOUT_SUMONED_UNIT, new[] { 2 }, unitRow: 1, units: 1));
		// Gun 4 is row 3: five uses meet a need of 5, and four do not.
		Assert.True(Check(T.COUNT_USED_GUN, new[] { 4, 5 }, gunRow: 3, guns: 5));
		Assert.False(Check(T.COUNT_USED_GUN, new[] { 4, 5 }, gunRow: 3, guns: 4));
		// Kills in column 1 are not uses, so gun 4 still counts as unused; one use in column 0
		// breaks the mission.
		Assert.True(Check(T.WITHOUT_USE_GUN, new[] { 4 }, gunRow: 3, gunCol: 1, guns: 5));
		Assert.False(Check(T.WITHOUT_USE_GUN, new[] { 4 }, gunRow: 3, guns: 1));
		// Kills with gun 1 are read from row 0, column 1. The same 5 placed in the use column do
		// not count.
		Assert.True(Check(T.KILL_ENEMY_WITH_GUN, new[] { 1, 5 }, gunRow: 0, gunCol: 1, guns: 5));
		Assert.False(Check(T.KILL_ENEMY_WITH_GUN, new[] { 1, 5 }, gunRow: 0, gunCol: 0, guns: 5));
		Assert.True(Check(T.COUNT_KILL_WITH_GUN, new[] { 12 }, gunRow: 0, gunCol: 1, guns: 5));
		Assert.False(Check(T.COUNT_KILL_WITH_GUN, new[] { 12 }, gunRow: 0, gunCol: 1, guns: 4));
		// Checking missions this way leaves the row's status icon untouched.
		Assert.Equal("icon_uncomplete_mission", UI.arrMissionUI[0].iconStatus.spriteName);
	}
}
