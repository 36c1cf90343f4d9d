/*
 * Builds the equipment screen from real components in a fresh engine host, drives it with
 * simulated taps and checks the hero, the saved data and the text on screen. Open resets the host
 * and reloads the save. It then lets a test change that save, builds the scene and runs one frame,
 * so the first layout already reflects the change. Each tap is a click followed by one frame, so
 * each assertion sees the screen after its update. Several tests reload DataManager partway
 * through to confirm that a purchase or an unequip was written to the save.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The Equipment and Unit screens' builders: the real components, wired as their scenes wire them.
static class ScreenScene {

	/// <summary>
	/// Creates a named object, parented when a parent is given and at the scene root otherwise, and
	/// returns the new component.
	/// </summary>
	public static T Add<T>(string name, GameObject parent) where T : Component {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// Every empty public field that a scene wires (an object or a component) gets a child object
	// of that name holding it, wired in turn: texts, sprites, buttons, bars, panels and popups.
	public static T Wire<T>(T c) where T : Component {
		// Only public instance fields are visited, so private or static fields are left as they
		// are.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			bool isObject = f.FieldType == typeof(GameObject);
			// Fields the caller already set are kept, which is why Open assigns the slot arrays
			// before wiring. Fields that are neither objects nor components, such as arrays,
			// strings and clips, are skipped.
			if (f.GetValue(c) != null || !isObject && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
			var go = new GameObject(f.Name);
			go.transform.parent = c.transform;
			if (isObject) {
				f.SetValue(c, go);
			} else {
				// The added component is wired in turn, so a nested panel such as groupInfoGun
				// gets its own texts and sprites. The recursion stops at components that have no
				// empty component fields.
				var added = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(go, null);
				f.SetValue(c, Wire(added));
			}
		}
		return c;
	}

	// The MusicManager (kept across scenes) and the resource bar.
	public static void Common() {
		// MusicManager sits at the root with the clips it plays on touch and buy.
		// teammateAttackAudios is nine empty entries.
		var music = Add<MusicManager>("MusicManager", null);
		music.touchAudio = new AudioClip("touch");
		music.buyAudio = new AudioClip("buy");
		music.teammateAttackAudios = new AudioClip[9];
		// Wiring gives the bar its txtMoney, which the first test reads through
		// ResourceBar.instance.
		Wire(Add<ResourceBar>("ResourceBar", null));
	}

	/// <summary>
	/// One frame follows the click so the screen's reaction has run before the caller asserts.
	/// </summary>
	public static void Tap(tk2dUIItem button) {
		button.SimulateClick();
		EngineHost.Frame();
	}

	public static void Tap(Component item) {
		Tap(item.GetComponent<tk2dUIItem>());
	}

	/// <summary>
	/// Uses activeInHierarchy, so an object under an inactive parent counts as hidden even when it
	/// is active itself.
	/// </summary>
	public static bool Shown(Component c) {
		return c.gameObject.activeInHierarchy;
	}
}

// The equipment screen, its upgrades and ring 2.
public class EquipmentTests {

	/// <summary>
	/// Reassigned by every Open, so after a second Open they refer to the new build.
	/// </summary>
	EquipmentController eq;
	SlotItem[] guns, rings, powerUps;
	ItemScroll[] list;
	DCharacter hero;

	/// <summary>
	/// Runs in this order: reset, reload, set hero, prepare, build, one frame. Because hero is set
	/// before prepare runs, a prepare lambda that uses hero acts on the freshly loaded character.
	/// </summary>
	void Open(Action prepare = null) {
		EngineHost.Reset();
		DataManager.Reload();
		hero = DataManager.character;
		if (prepare != null) prepare();
		EngineHost.Build(() => {
			ScreenScene.Common();
			eq = ScreenScene.Add<EquipmentController>("Equipment", null);
			// Each slot array is stored both here and on the controller before Wire runs, so Wire
			// leaves those arrays alone and fills only the remaining buttons, panels and popups.
			guns = eq.slotGuns = Slots("Gun", 3);
			rings = eq.slotRings = Slots("Ring", 2);
			powerUps = eq.slotPowerUps = Slots("PowerUp", 2);
			eq.slotArmor = Slots("Armor", 1)[0];
			eq.slotHelmet = Slots("Helmet", 1)[0];
			// The thirteen list rows are slots with an ItemScroll added on top.
			list = eq.itemScrolls = Slots("Item", 13).Select(s => s.gameObject.AddComponent<ItemScroll>()).ToArray();
			ScreenScene.Wire(eq);
		});
		EngineHost.Frame();
	}

	// A slot as the scene has it: icon, button, level label, stock label and its border.
	SlotItem[] Slots(string name, int count) {
		// Slots are parented to eq, so eq must already exist when this is called. Position is
		// (i*50, name.Length*30, 0); for example Ring2 sits at (50, 120, 0), which keeps the slot
		// groups apart. indexItem counts from 1.
		var slots = new SlotItem[count];
		for (int i = 0; i < count; i++) {
			var go = new GameObject(name + (i + 1));
			go.transform.parent = eq.transform;
			go.transform.position = new Vector3(i * 50, name.Length * 30, 0);
			go.AddComponent<tk2dSprite>();
			go.AddComponent<tk2dUIItem>();
			// A test finds these children by name, such as TxtLevelItem, so the names must match
			// what the screen looks up.
			ScreenScene.Add<tk2dTextMesh>("TxtLevelItem", go);
			ScreenScene.Add<tk2dTextMesh>("TxtNumerPowerUp", go);
			new GameObject("Border").transform.parent = go.transform;
			slots[i] = go.AddComponent<SlotItem>();
			slots[i].indexItem = i + 1;
		}
		return slots;
	}

	SlotItem Item(int id) {
		// Returns the first shown list row showing that id. First throws if no shown row has it.
		return list.Select(i => i.GetComponent<SlotItem>()).First(s => ScreenScene.Shown(s) && s.idItem == id);
	}

	void Tap(Component item) {
		ScreenScene.Tap(item);
	}

	string HeroGun() {
		var skeleton = eq.hero.skeleton;
		// Returns the first gun attachment that is set, so it finds the preview's gun whichever
		// hold it uses.
		return skeleton.GetAttachment("gun_onehand") ?? skeleton.GetAttachment("gun_twohand") ?? skeleton.GetAttachment("gun_dualhand_left");
	}

	[Fact]
	public void SlotsShowTheHeroAndAGunIsBoughtEquippedAndUnequipped() {
		Open(() => {
			// Starts with 5000 gold, ring 2 bought, and ring 3 bought and then upgraded until both
			// Buy and Upgrade return false.
			hero.PlusMoney(5000);
			DataManager.equipmentManager.GetRingById(2).Buy();
			DEquipment maxed = DataManager.equipmentManager.GetRingById(3);
			while (maxed.Buy() || maxed.Upgrade()) {
			}
		});
		// Only the first gun slot is filled, and -1 marks an empty slot. The second ring slot is
		// locked because ring 2's slot has not been unlocked.
		Assert.Equal(new[] { 1, -1, -1 }, guns.Select(s => s.idItem));
		Assert.Equal(EquipmentController.TypeItem.ITEM_LOCK, rings[1].typeItem);
		Assert.Equal("gun_1", HeroGun());
		Assert.Equal("Pistol", eq.groupInfoGun.txtName.text);
		Assert.Equal(13, list.Count(ScreenScene.Shown));

		Tap(guns[1]);
		DWeapon uzi = DataManager.weaponManager.GetWeaponById(2);
		Tap(Item(2));
		Assert.Equal("Uzi", eq.groupInfoGun.txtName.text);
		Assert.Equal("gun_2", HeroGun());
		// A tapped gun that the hero does not own is previewed, but the equip button stays hidden.
		Assert.False(ScreenScene.Shown(eq.btEquip));
		Tap(eq.btBuy);
		// The expected gold is 5000 minus the Uzi's price, read from the same DWeapon the screen
		// sold.
		Assert.Equal(5000 - uzi.GetMoneyPrice(), hero.GetMoney());
		Assert.Equal("" + hero.GetMoney(), ResourceBar.instance.txtMoney.text);
		Assert.Equal(1, uzi.GetCurrentLv());
		Tap(eq.btEquip);
		Assert.Same(uzi, hero.GetWeapon(2));
		Assert.Equal(2, guns[1].idItem);

		// The armour list; a tapped armour is tried on the preview.
		Tap(eq.slotArmor);
		Assert.Equal(DataManager.equipmentManager.GetListArmor().Count, list.Count(ScreenScene.Shown));
		Tap(Item(3));
		Assert.True(ScreenScene.Shown(eq.groupInfoEquipment));
		Assert.Equal("char_body_3", eq.hero.skeleton.GetAttachment("char_body"));

		// The ring panel, reused: an owned ring shows its gold upgrade cost after a jewel-priced and a maxed one.
		Tap(rings[0]);
		Tap(Item(6));
		Assert.Equal("icon_jewel", eq.groupInfoRing.spriteIconMoney.spriteName);
		Tap(Item(3));
		Assert.False(ScreenScene.Shown(eq.groupInfoRing.txtPrice));
		Tap(Item(2));
		Assert.True(ScreenScene.Shown(eq.groupInfoRing.txtPrice) && ScreenScene.Shown(eq.groupInfoRing.spriteIconMoney));
		Assert.Equal("icon_gold", eq.groupInfoRing.spriteIconMoney.spriteName);
		Assert.Equal("" + DataManager.equipmentManager.GetRingById(2).GetMoneyUpgrade(), eq.groupInfoRing.txtPrice.text);

		Tap(guns[1]);
		Tap(eq.btUnequip);
		Assert.Null(hero.GetWeapon(2));
		Assert.Equal(-1, guns[1].idItem);
		// Reloading confirms that both the unequip and the earlier purchase were saved.
		DataManager.Reload();
		Assert.Null(DataManager.character.GetWeapon(2));
		Assert.Equal(1, DataManager.weaponManager.GetWeaponById(2).GetCurrentLv());

		Tap(eq.btBack);
		// One second of running gives the scene load time to finish.
		EngineHost.Run(1);
		Assert.Equal("MainScene", Application.loadedLevelName);
	}

	[Fact]
	public void UpgradeChargesOnceAndRing2UnlocksForJewels() {
		Open(() => { hero.PlusMoney(1000); hero.PlusJewel(120); });
		DWeapon pistol = DataManager.weaponManager.GetWeaponById(1);
		// The price is read before the upgrade. After it, the popup stays open and shows the next
		// level's price.
		int price = pistol.GetMoneyNeedUpgrade();
		Tap(eq.btUpgrade);
		Assert.Equal("" + price, eq.popupUpgrade.txtGoldNeed.text);
		Assert.Equal("icon_gold", eq.popupUpgrade.iconMoney.spriteName);
		Tap(eq.popupUpgrade.buttonUpgrade);
		Assert.Equal(1000 - price, hero.GetMoney());
		Assert.Equal(2, pistol.GetCurrentLv());
		// The level label shows levels beyond the first: level 2 reads "+1".
		Assert.Equal("+1", guns[0].transform.FindChild("TxtLevelItem").GetComponent<tk2dTextMesh>().text);
		Assert.Equal("" + pistol.GetMoneyNeedUpgrade(), eq.popupUpgrade.txtGoldNeed.text);

		Tap(rings[1]);
		Assert.True(Popup.isShowingPopup);
		Tap(eq.popupUnlockRing2.btUnlock);
		// A second tap before the popup closes charges nothing.
		Tap(eq.popupUnlockRing2.btUnlock);
		// Jewels drop by the unlock price only once.
		Assert.Equal(120 - hero.GetPriceUnlockRing2(), hero.GetJewel());
		Assert.True(hero.GetUnlockRing2());
		Assert.Equal(EquipmentController.TypeItem.ITEM_EQUIP, rings[1].typeItem);
	}

	[Fact]
	public void BuyIsRefusedWhenShortInGoldOrJewelsAndAPowerUpAddsOneToItsStock() {
		// Gold is 400 and jewels are 59, one short of the 60 that item 7 costs, so both buys below
		// are refused.
		Open(() => { hero.PlusMoney(400); hero.PlusJewel(59); });
		Tap(Item(2));
		Tap(eq.btBuy);
		Tap(Item(7));
		Assert.Equal("60", eq.groupInfoGun.txtPrice.text);
		Assert.Equal("icon_jewel", eq.groupInfoGun.spriteIconMoney.spriteName);
		Tap(eq.btBuy);
		Assert.Equal(0, DataManager.weaponManager.GetWeaponById(2).GetCurrentLv());
		Assert.Equal(0, DataManager.weaponManager.GetWeaponById(7).GetCurrentLv());
		Assert.Equal(400, hero.GetMoney());
		Assert.Equal(59, hero.GetJewel());

		// Jewel prices take jewels only.
		hero.PlusJewel(1);
		Tap(Item(7));
		Tap(eq.btBuy);
		Assert.Equal(1, DataManager.weaponManager.GetWeaponById(7).GetCurrentLv());
		Assert.Equal(0, hero.GetJewel());
		Assert.Equal(400, hero.GetMoney());

		// A worn power-up: each buy adds one to the stock on the list and on the hero's slot,
		// until the gold runs short.
		Tap(powerUps[0]);
		Tap(Item(1));
		Tap(eq.btEquip);
		Tap(eq.btBuy);
		Tap(eq.btBuy);
		Tap(eq.btBuy);
		DPowerUp grenade = DataManager.powerupManager.GetPowerUpById(1);
		Assert.Equal(2, grenade.GetInStock());
		Assert.Equal(0, hero.GetMoney());
		Assert.Equal("2", powerUps[0].transform.FindChild("TxtNumerPowerUp").GetComponent<tk2dTextMesh>().text);
		Assert.Equal("2", eq.groupInfoPowerUp.txtTotalItem.text);
	}

	[Fact]
	public void EquipFillsTheSelectedSlotOnceAndUnequipEmptiesIt() {
		Open(() => {
			DataManager.weaponManager.GetWeaponById(2).Buy();
			foreach (var e in DataManager.equipmentManager.GetListEquipment()) e.Buy();
			hero.UnlockRing2();
		});
		// An unowned item is not equipped.
		Tap(guns[2]);
		Tap(Item(3));
		// Item 3 is a gun that was not bought in prepare.
		Assert.False(ScreenScene.Shown(eq.btEquip));
		Tap(Item(2));
		Tap(eq.btEquip);
		// The third gun slot was selected and indexItem counts from 1, so the Uzi lands in weapon
		// slot 3.
		Assert.Same(DataManager.weaponManager.GetWeaponById(2), hero.GetWeapon(3));

		Tap(eq.slotHelmet);
		Tap(Item(11));
		Tap(eq.btEquip);
		Assert.Equal(11, hero.GetHelmet().GetId());
		Assert.Equal("char_head2_11", eq.hero.skeleton.GetAttachment("char_head2"));
		Tap(eq.slotArmor);
		Tap(Item(4));
		Tap(eq.btEquip);
		Assert.Equal("char_body_4", eq.hero.skeleton.GetAttachment("char_body"));
		Tap(rings[1]);
		Tap(Item(5));
		Tap(eq.btEquip);
		// Ring slot 1 stays empty, because equip fills only the selected slot.
		Assert.Null(hero.GetRing1());
		Assert.Equal(5, hero.GetRing2().GetId());
		Assert.Equal(5, rings[1].idItem);

		Tap(eq.slotArmor);
		Tap(eq.btUnequip);
		Assert.Null(hero.GetArmor());
		// After the armour is unequipped, the preview returns to char_body_1.
		Assert.Equal("char_body_1", eq.hero.skeleton.GetAttachment("char_body"));
		DataManager.Reload();
		Assert.Null(DataManager.character.GetArmor());
		Assert.Equal(11, DataManager.character.GetHelmet().GetId());
		Assert.Equal(5, DataManager.character.GetRing2().GetId());
	}

	// Up to level 10 an upgrade costs gold, above it jewels (GroupInfoGun's boundary).
	[Fact]
	public void GunUpgradeCostsGoldAtLevel10AndJewelsAtLevel11() {
		DWeapon pistol = null;
		Open(() => {
			pistol = DataManager.weaponManager.GetWeaponById(1);
			// Nine upgrades take the pistol from level 1 to 10. The hero then gets exactly the
			// next upgrade's price, so that upgrade leaves 0 gold.
			for (int i = 1; i < 10; i++) pistol.Upgrade();
			hero.PlusMoney(pistol.GetMoneyNeedUpgrade());
		});
		Assert.Equal(10, pistol.GetCurrentLv());
		Assert.Equal("icon_gold", eq.groupInfoGun.spriteIconMoney.spriteName);
		Tap(eq.btUpgrade);
		Assert.Equal("icon_gold", eq.popupUpgrade.iconMoney.spriteName);
		Tap(eq.popupUpgrade.buttonUpgrade);
		Assert.Equal(0, hero.GetMoney());
		Assert.Equal(11, pistol.GetCurrentLv());

		// Level 11 asks jewels, and the popup refuses while they are short.
		int jewels = pistol.GetJewelNeedUpgrade();
		Assert.True(jewels > 0);
		Assert.Equal("icon_jewel", eq.popupUpgrade.iconMoney.spriteName);
		Assert.Equal("" + jewels, eq.popupUpgrade.txtGoldNeed.text);
		Assert.Equal("icon_jewel", eq.groupInfoGun.spriteIconMoney.spriteName);
		Tap(eq.popupUpgrade.buttonUpgrade);
		Assert.Equal(11, pistol.GetCurrentLv());
		hero.PlusJewel(jewels);
		Tap(eq.btUpgrade);
		Tap(eq.popupUpgrade.buttonUpgrade);
		Assert.Equal(12, pistol.GetCurrentLv());
		Assert.Equal(0, hero.GetJewel());
	}

	[Fact]
	public void Ring2StaysLockedUntilBoughtWithJewels() {
		Open(() => {
			hero.PlusMoney(1000);
			// The hero has one jewel fewer than the unlock price.
			hero.PlusJewel(hero.GetPriceUnlockRing2() - 1);
		});
		// The locked slot selects nothing: the list and panel stay on the first gun.
		Tap(rings[1]);
		Assert.True(ScreenScene.Shown(eq.groupInfoGun));
		Tap(eq.popupUnlockRing2.btUnlock);
		Assert.False(hero.GetUnlockRing2());
		Assert.Equal(1000, hero.GetMoney());
		DataManager.Reload();
		Assert.False(DataManager.character.GetUnlockRing2());

		// The second Open resets everything, so this hero is the newly loaded character with no
		// unlock.
		Open(() => hero.PlusJewel(hero.GetPriceUnlockRing2()));
		Tap(rings[1]);
		Tap(eq.popupUnlockRing2.btUnlock);
		Assert.Equal(0, hero.GetJewel());
		DataManager.Reload();
		Assert.True(DataManager.character.GetUnlockRing2());
	}
}
