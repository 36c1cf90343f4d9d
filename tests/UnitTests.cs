/*
 * Tests the units screen: tapping one of nine unit items shows its stats, and Buy and Upgrade
 * spend the hero's gold. Purchases are refused when gold is short, at the maximum level, or while
 * the upgrade effect still plays, and the upgrade price rises past level 10. Open resets the
 * engine and data and lets a test prepare the hero and units before the scene is built. It then
 * wires the controller and nine items with ids 1 to 9, and runs one frame so the screen shows the
 * first unit.
 */
using System;
using UnityEngine;
using Xunit;

// The units screen, built as the Unit scene wires it (ScreenScene in EquipmentTests.cs).
public class UnitTests {

	UnitSceneController scene;
	UnitItem[] items;
	DCharacter hero;

	void Open(Action prepare = null) {
		EngineHost.Reset();
		DataManager.Reload();
		hero = DataManager.character;
		// Preparation runs after Reload and before Build, so the screen starts from the prepared
		// data.
		if (prepare != null) prepare();
		EngineHost.Build(() => {
			ScreenScene.Common();
			scene = ScreenScene.Wire(ScreenScene.Add<UnitSceneController>("Unit", null));
			items = new UnitItem[9];
			for (int i = 0; i < 9; i++) {
				var go = new GameObject("Unit" + (i + 1));
				go.AddComponent<tk2dSprite>();
				go.AddComponent<tk2dUIItem>();
				items[i] = ScreenScene.Wire(go.AddComponent<UnitItem>());
				items[i].id = i + 1;
				items[i].animateUnit = new SkeletonDataAsset();
			}
		});
		EngineHost.Frame();
	}

	DUnit Unit(int id) {
		return DataManager.unitManager.GetUnitById(id);
	}

	/// <summary>
	/// Calls Upgrade on the data directly, bypassing the screen, until the target level is reached;
	/// a unit already at or above it is left alone.
	/// </summary>
	void Raise(int id, int level) {
		while (Unit(id).GetCurrentLv() < level) Unit(id).Upgrade();
	}

	[Fact]
	public void ATappedUnitShowsItsStatsAndIsBoughtThenUpgradedWithTheEffect() {
		Open(() => hero.PlusMoney(2000));
		UnitInformation info = scene.unitInformation;
		Assert.Equal("Brawler", info.txtNameUnit.text);
		Assert.Equal("1/20", items[0].txtLevelUnit.text);
		Assert.Equal("Lock", items[1].txtLevelUnit.text);

		ScreenScene.Tap(items[1]);
		Assert.Equal("Gunner", info.txtNameUnit.text);
		Assert.Same(items[1].animateUnit, info.objAnimationUnit.skeletonDataAsset);
		Assert.False(ScreenScene.Shown(scene.btUpgrade));
		Assert.Equal("1000", scene.txtPrice.text);
		ScreenScene.Tap(scene.btBuy);
		// 2000 gold minus the 1000 price leaves 1000.
		Assert.Equal(1000, hero.GetMoney());
		Assert.Equal(1, Unit(2).GetCurrentLv());
		Assert.Equal("1/20", items[1].txtLevelUnit.text);
		Assert.Equal("" + Unit(2).GetMoneyUpgrade(), scene.txtPrice.text);

		ScreenScene.Tap(scene.btUpgrade);
		// Going from level 1 to 2 costs 150.
		Assert.Equal(1000 - 150, hero.GetMoney());
		Assert.Equal("2/20", items[1].txtLevelUnit.text);
		Assert.Equal("" + Unit(2).GetAtk(), info.numeralItemA.txtNumeral.text);
		Assert.True(ScreenScene.Shown(info.objAnimationUpgrade));
		// A second tap while the level-up effect plays is refused.
		ScreenScene.Tap(scene.btUpgrade);
		Assert.Equal(2, Unit(2).GetCurrentLv());
		// Once 1.1 has passed, the effect is hidden and upgrading is accepted again.
		EngineHost.Run(1.1f);
		Assert.False(ScreenScene.Shown(info.objAnimationUpgrade));
		ScreenScene.Tap(scene.btUpgrade);
		Assert.Equal(3, Unit(2).GetCurrentLv());
		// Reloading the data checks that the new level was stored.
		DataManager.Reload();
		Assert.Equal(3, Unit(2).GetCurrentLv());

		ScreenScene.Tap(scene.btBack);
		EngineHost.Run(1);
		Assert.Equal("MainScene", Application.loadedLevelName);
	}

	[Fact]
	public void BuyAndUpgradeAreRefusedWhenGoldIsShortOrAtTheMaxLevel() {
		Open(() => {
			hero.PlusMoney(5000);
			Unit(3).Buy();
			Raise(1, 20);
		});
		// Unit 1 starts at level 20, the maximum, so no price is shown and Upgrade changes
		// nothing.
		Assert.False(ScreenScene.Shown(scene.txtPrice));
		ScreenScene.Tap(scene.btUpgrade);
		Assert.Equal(20, Unit(1).GetCurrentLv());
		Assert.Equal(5000, hero.GetMoney());

		// Leaves 999 gold, one short of Gunner's 1000 price.
		hero.MinusMoney(5000 - 999);

		ScreenScene.Tap(items[1]);
		ScreenScene.Tap(scene.btBuy);
		Assert.Equal(0, Unit(2).GetCurrentLv());
		Assert.Equal("Lock", items[1].txtLevelUnit.text);

		// 999 − 800 = 199 gold, one short of unit 3's 200 upgrade price, so its level stays 1 and
		// no gold is spent.
		hero.MinusMoney(800);
		ScreenScene.Tap(items[2]);
		Assert.Equal("200", scene.txtPrice.text);
		ScreenScene.Tap(scene.btUpgrade);
		Assert.Equal(1, Unit(3).GetCurrentLv());
		Assert.Equal(199, hero.GetMoney());
	}

	[Fact]
	public void UpgradePriceDoublesFromLevel11() {
		// Level 10 to 11 costs 1000 and 11 to 12 costs 2200, so 3200 gold ends at exactly 0.
		Open(() => {
			Raise(1, 10);
			hero.PlusMoney(1000 + 2200);
		});
		Assert.Equal("1000", scene.txtPrice.text);
		ScreenScene.Tap(scene.btUpgrade);
		Assert.Equal(2200, hero.GetMoney());
		EngineHost.Run(1.1f);
		Assert.Equal("2200", scene.txtPrice.text);
		ScreenScene.Tap(scene.btUpgrade);
		Assert.Equal(12, Unit(1).GetCurrentLv());
		Assert.Equal(0, hero.GetMoney());
	}
}
