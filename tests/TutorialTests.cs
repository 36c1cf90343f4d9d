using UnityEngine;
using Xunit;
using S = GameController.State;

/// <summary>
/// The battle tutorial of the first Ingame run, walked by playing its steps in the scene
/// BattleScene builds.
/// </summary>
public class TutorialTests {

	static GameController Game {
		get { return GameController.instance; }
	}

	static MainCharacter Hero {
		get { return MainCharacter.instance; }
	}

	static PopupTutorial Popup {
		get { return Game.popupTutorial; }
	}

	static void Next() {
		Assert.True(Popup.btNextTutorial.gameObject.activeInHierarchy);
		Popup.btNextTutorial.SimulateClick();
	}

	// Holds a move button until the tutorial reaches that step.
	static void HoldUntilStep(tk2dUIItem button, int step, float seconds) {
		button.SimulateDown();
		Assert.True(EngineHost.RunUntil(() => Game.stateTuTorial == step, seconds));
		button.SimulateRelease();
	}

	// Holds a move button while the condition is false.
	static void HoldWhile(tk2dUIItem button, System.Func<bool> done, float seconds) {
		button.SimulateDown();
		Assert.True(EngineHost.RunUntil(done, seconds));
		button.SimulateRelease();
	}

	// Taps the gun as fast as it shoots until the tutorial reaches that step.
	static void ShootUntilStep(int step, float seconds) {
		Assert.True(EngineHost.RunUntil(() => { Hero.btnGuns[0].SimulateClick(); return Game.stateTuTorial == step; }, seconds));
	}

	// A first run, from its start to step 4 with the tutorial zombie on its way.
	static CharState StartToStep4() {
		EngineHost.Reset();
		DataManager.Reload();
		// Any level: step 13 goes on to level 1.
		BattleScene.Load(2, false);
		Assert.Equal(S.Tutorial, Game.state);
		Assert.Equal(1, Game.stateTuTorial);
		Assert.False(UIController.instance.misisonPopup.activeSelf);

		float flagX = Popup.flag.transform.position.x;
		HoldUntilStep(Hero.btnMoveRight, 2, 10f);
		Assert.True(Hero.transform.position.x >= flagX);
		flagX = Popup.flag.transform.position.x;
		HoldUntilStep(Hero.btnMoveLeft, 3, 15f);
		Assert.True(Hero.transform.position.x <= flagX);
		Assert.Equal(20, BattleScene.Haunt.hp);
		Assert.Empty(BattleScene.Living("Zombie"));
		Next();
		Assert.Equal(4, Game.stateTuTorial);
		return BattleScene.Living("Zombie")[0];
	}

	[Fact]
	public void AFirstRunWalksTheStepsByPlayingThem_ThenSavesTheTutorialAndLoadsLevel1WithoutIt() {
		CharState zombie = StartToStep4();
		MainCharacter hero = Hero;
		UIButtonTeammate teammate = UIController.instance.arrTeammateUI[0];
		int range = DataManager.character.GetWeapon(1).GetRange();

		// 4: the gun, switched on now, kills the tutorial zombie.
		HoldWhile(hero.btnMoveRight, () => zombie.transform.position.x - hero.anchor.position.x < range, 10f);
		ShootUntilStep(5, 10f);
		Assert.Equal(CharState.State.Die, zombie.state);
		Assert.Equal(1, hero.arrGun[0, 1]);
		int shots = hero.arrGun[0, 0];
		hero.btnGuns[0].SimulateClick();
		Assert.Equal(shots, hero.arrGun[0, 0]);
		Next();

		// 6: the summoned teammate kills the second zombie.
		Assert.Equal(6, Game.stateTuTorial);
		zombie = BattleScene.Living("Zombie")[0];
		teammate.uiItem.SimulateClick();
		CharState mate = BattleScene.Living("Teammate")[0];
		Assert.Equal(40 - DataManager.unitManager.GetUnitById(1).GetLeadership(), hero.leadership);
		Assert.True(EngineHost.RunUntil(() => Game.stateTuTorial == 7, 60f));
		Assert.Equal(CharState.State.Die, zombie.state);
		Assert.NotEqual(CharState.State.Die, mate.state);

		// 7–8: the hero walks away, then brings the teammate into its aura.
		float aura = DataManager.character.GetAuraDistance();
		HoldWhile(hero.btnMoveLeft, () => mate.transform.position.x - hero.transform.position.x > aura + 50f, 10f);
		Next();
		EngineHost.Frame();
		Assert.Equal(8, Game.stateTuTorial);
		HoldUntilStep(hero.btnMoveRight, 9, 20f);
		Assert.True(mate.isAura);
		Assert.True(mate.transform.position.x - hero.transform.position.x <= aura);

		// 9, 10: next; 11: the haunt destroyed.
		Next();
		Next();
		Assert.Equal(11, Game.stateTuTorial);
		Assert.Equal(20, BattleScene.Haunt.hp);
		shots = hero.arrGun[0, 0];
		float hauntX = BattleScene.Haunt.transform.position.x;
		HoldWhile(hero.btnMoveRight, () => hauntX - 150f - hero.anchor.position.x < range, 15f);
		ShootUntilStep(12, 10f);
		Assert.Equal(0, BattleScene.Haunt.hp);
		Assert.True(hero.arrGun[0, 0] >= shots + 2);

		// 12: next; 13: saved as done (MainScene's too) and level 1 loads, with no tutorial.
		Next();
		Assert.Equal(1, DataManager.GetIntData(DCharacter.prefix + "tutorialIngame", 0));
		Assert.Equal(1, DataManager.GetIntData(DCharacter.prefix + "tutorialMainScene", 0));
		Assert.True(EngineHost.RunUntil(() => Game.state == S.Mission, 1f));
		Assert.Equal("Ingame", Application.loadedLevelName);
		Assert.Equal(1, LevelController.level.GetLevel());
		Assert.Equal(0, Game.stateTuTorial);
		Assert.False(Popup.gameObject.activeSelf);
		Assert.True(UIController.instance.misisonPopup.activeSelf);
	}

	[Fact]
	public void DeathInTheTutorialShowsStep14ThenRestartsTheTutorial() {
		StartToStep4();
		GameController first = Game;
		Hero.hp = 1;
		// The tutorial zombie comes up and hits.
		Assert.True(EngineHost.RunUntil(() => Game.stateTuTorial == 14, 40f));
		Assert.Equal(MainCharacter.State.Die, Hero.state);
		Assert.True(Popup.txtBigInfo.gameObject.activeSelf);
		Assert.Equal("Your character is dead, try tutorial again", Popup.txtBigInfo.text);

		Assert.True(EngineHost.RunUntil(() => Game != first, 4f));
		EngineHost.Frame();
		Assert.Equal(S.Tutorial, Game.state);
		Assert.Equal(1, Game.stateTuTorial);
		Assert.True(Popup.flag.activeSelf);
		Assert.Equal(DataManager.character.GetHp(), Hero.hp);
		Assert.Equal(0, DataManager.GetIntData(DCharacter.prefix + "tutorialIngame", 0));
	}
}
