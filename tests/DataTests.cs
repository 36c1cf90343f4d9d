/*
 * Exercises the data layer with no battle. Fresh resets the host and reloads DataManager, whose
 * managers then hold the catalogues and the saved progress. Progress is changed through the
 * managers' own methods, such as Buy, Upgrade, PlusMoney and DoneQuest. DataManager.Reload then
 * builds new managers, so every reference taken before a reload is fetched again before values are
 * compared. Battle stats are only combined by PrepareForBattle, so it runs after each equipment or
 * skill change, before GetHp and the like are read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The catalogues load from src/Resources, progress written through DataManager is read back
// after DataManager.Reload, and battle stats stack equipment, set and skills.
public class DataTests
{
	static DCharacter Fresh()
	{
		EngineHost.Reset();
		DataManager.Reload();
		return DataManager.character;
	}

	[Fact]
	public void FreshSaveLoadsEveryCatalogueAndProgressIsReadBackAfterReload()
	{
		DCharacter c = Fresh();
		Assert.Equal(13, DataManager.weaponManager.GetListWeapon().Count);
		Assert.Equal(9, DataManager.powerupManager.GetListPowerUp().Count);
		Assert.Equal(9, DataManager.unitManager.GetListUnit().Count);
		Assert.Equal(13, c.GetSkillManager().GetSkillById(13).GetId());
		Assert.True(DataManager.monsterManager.GetMonsterById(21).GetHp(1) > 0);
		Assert.Equal(10, DataManager.equipmentManager.GetListHelmet().Count);
		Assert.Equal(60, DataManager.levelManager.GetListLevel().Count);
		Assert.Equal(7, DataManager.questManager.GetListQuestion().Count);
		// Story chapters 1 to 3 hold 4, 4 and 6 entries.
		Assert.Equal(new[] { 4, 4, 6 }, new[] { 1, 2, 3 }.Select(i => DataManager.storyManager.GetListStory(i).Count));
		// The map shows each level's mode before it is played.
		Assert.Equal(DLevel.GameMode.Normal, DataManager.levelManager.GetLevel(1).GetGameMode());
		Assert.Equal(DLevel.GameMode.Protect, DataManager.levelManager.GetLevel(3).GetGameMode());
		Assert.Equal(DLevel.GameMode.Defense, DataManager.levelManager.GetLevel(5).GetGameMode());
		Assert.Equal(DLevel.GameMode.Boss, DataManager.levelManager.GetLevel(60).GetGameMode());
		// A fresh save: level 1, no money, weapon 1 in slot 1, unit 1 owned, nothing else.
		Assert.Equal(new[] { 1, 0, 0 }, new[] { c.GetLv(), c.GetMoney(), c.GetJewel() });
		Assert.Equal(1, c.GetWeapon(1).GetId());
		Assert.Equal(1, c.GetWeapon(1).GetCurrentLv());
		Assert.Equal(1, DataManager.unitManager.GetUnitById(1).GetCurrentLv());
		Assert.Equal(0, DataManager.unitManager.GetUnitById(2).GetCurrentLv());
		Assert.Null(c.GetArmor());
		c.PrepareForBattle();
		// The base stats are taken with nothing worn, so the sums below isolate each bonus.
		int baseHp = c.GetHp(), baseDef = c.GetDef(), baseLead = c.GetLeadership(), baseEnergy = c.GetEnergy();

		c.PlusMoney(5000);
		c.PlusJewel(80);
		c.MinusMoney(600);
		// 100 exp passes level 1's threshold of 90, leaving 10 at level 2.
		Assert.True(c.PlusCurrentExp(100));
		DEquipmentManager em = DataManager.equipmentManager;
		DEquipment helmet = em.GetHelmetById(2), armor = em.GetArmorById(2), ring = em.GetRingById(2), ring3 = em.GetRingById(3);
		foreach (DEquipment e in new[] { helmet, armor, ring, ring3 }) {
			// Money read back after the reload is still 4400, which is 5000 - 600, so none of
			// these Buy or Upgrade calls changes it.
			Assert.True(e.Buy());
		}
		helmet.Upgrade();
		c.SetHelmet(helmet);
		c.SetArmor(armor);
		c.SetRing1(ring);
		// The second ring slot is unlocked before anything is put in it.
		c.UnlockRing2();
		c.SetRing2(ring3);
		DWeapon gun = DataManager.weaponManager.GetWeaponById(2);
		gun.Buy();
		c.SetWeapon(1, gun);
		DataManager.powerupManager.GetPowerUpById(1).Buy();
		c.SetPowerUp1(DataManager.powerupManager.GetPowerUpById(1));
		DataManager.unitManager.GetUnitById(2).Buy();
		c.GetSkillManager().GetSkillById(3).UpSkillLv();
		DataManager.levelManager.GetLevel(1).SetStar(3);
		DataManager.levelManager.NextLevel();
		DataManager.questManager.GetQuestbyId(3).DoneQuest();

		DataManager.Reload();
		// The character and equipment manager are fetched again; Assert.Same below compares
		// against the newly loaded objects.
		c = DataManager.character;
		em = DataManager.equipmentManager;
		Assert.Equal(new[] { 4400, 80, 2, 10 }, new[] { c.GetMoney(), c.GetJewel(), c.GetLv(), c.GetCurrentExp() });
		Assert.Equal(2, c.GetHelmet().GetCurrentLv());
		Assert.Same(em.GetArmorById(2), c.GetArmor());
		Assert.Same(em.GetRingById(2), c.GetRing1());
		Assert.Same(em.GetRingById(3), c.GetRing2());
		Assert.Equal(2, c.GetWeapon(2).GetId());
		Assert.Equal(1, c.GetPowerUp1().GetInStock());
		Assert.Equal(1, DataManager.unitManager.GetUnitById(2).GetCurrentLv());
		Assert.Equal(1, c.GetSkillManager().GetSkillById(3).GetCurrentLv());
		Assert.Equal(3, DataManager.levelManager.GetLevel(1).GetStar());
		Assert.Equal(2, DataManager.levelManager.GetCurrentLevel().GetLevel());
		Assert.True(DataManager.questManager.GetQuestbyId(3).GetIsDone());

		c.PrepareForBattle();
		DSetEquipment set = c.GetArmor().GetSetEquipment();
		Assert.Equal(DataManager.TypeBonus.HP, set.GetTypeBonus());
		DSkill vitality = c.GetSkillManager().GetSkillById(3);
		// Hp stacks the helmet, the armor's HP set bonus and Vitality, skill 3, each cut to int
		// before adding.
		Assert.Equal(baseHp + (int)c.GetHelmet().GetNumeralBonus() + (int)set.GetNumeralBonus() + (int)vitality.GetNumeralBonus(), c.GetHp());
		Assert.Equal(baseDef + (int)c.GetArmor().GetNumeralBonus(), c.GetDef());
		Assert.Equal(DataManager.TypeBonus.LEADERSHIP, c.GetRing1().GetTypeBonus());
		// Ring 1 adds leadership and ring 2 energy, each added to its own base.
		Assert.Equal(baseLead + (int)c.GetRing1().GetNumeralBonus(), c.GetLeadership());
		Assert.Equal(DataManager.TypeBonus.ENERGY, c.GetRing2().GetTypeBonus());
		Assert.Equal(baseEnergy + (int)c.GetRing2().GetNumeralBonus(), c.GetEnergy());

		// Clearing the last level marks the game finished, and that is kept too.
		PlayerPrefs.SetInt("curLevel", 60);
		DataManager.Reload();
		// At level 60, the last of the 60, the game is not finished until NextLevel runs, and that
		// mark survives a reload.
		Assert.False(DataManager.levelManager.IsFinishGame());
		DataManager.levelManager.NextLevel();
		DataManager.Reload();
		Assert.True(DataManager.levelManager.IsFinishGame());
	}

	[Fact]
	public void EveryLevelFileGivesWavesThreeMissionsAndWhatItsModeNeeds()
	{
		Fresh();
		foreach (DLevel level in DataManager.levelManager.GetListLevel()) {
			// Each level's file is loaded explicitly before its waves and missions are read.
			level.LoadDataFromFile();
			Assert.True(level.GetListWave().Count > 0 && level.GetHPHaunt() > 0);
			Assert.Equal(3, level.GetMission().Length);
			Assert.True(level.GetSpecialWave().GetIdMonsters().Length > 0);
			if (level.GetGameMode() == DLevel.GameMode.Boss) {
				Assert.True(level.GetBossWave().GetIdMonsters().Length > 0);
				Assert.True(DataManager.monsterManager.GetMonsterById(level.GetIdBoss()).GetHp(level.GetLevelBoss()) > 0);
			}
			foreach (DWave wave in level.GetListWave()) {
				// Each wave's monster rates, summed by index, total exactly 100.
				Assert.Equal(100, Enumerable.Range(0, wave.GetIdMonsters().Length).Sum(wave.GetRateMonster));
			}
		}
	}

	[Fact]
	public void ExpThresholdsGrowAndOneGainRaisesOneLevelAtMost()
	{
		DCharacter c = Fresh();
		Assert.Equal(90, c.GetExpToUpLevel());
		Assert.False(c.PlusCurrentExp(89));
		// 89 of 90 does not level up, yet IsCanUpLevel(1) already reports true.
		Assert.True(c.IsCanUpLevel(1));
		Assert.Equal(89, c.GetCurrentExp());
		// 89 + 500 passes level 2's 144 too, but only one level is gained; the surplus stays.
		Assert.True(c.PlusCurrentExp(500));
		Assert.Equal(2, c.GetLv());
		// 89 + 500 - 90 = 499 remains, and level 2 needs 144.
		Assert.Equal(499, c.GetCurrentExp());
		Assert.Equal(144, c.GetExpToUpLevel());
		DataManager.Reload();
		Assert.Equal(2, DataManager.character.GetLv());
		Assert.Equal(499, DataManager.character.GetCurrentExp());
	}

	[Fact]
	public void MoneyAndJewelsAreNotTakenWhenShort()
	{
		DCharacter c = Fresh();
		c.PlusMoney(100);
		c.PlusJewel(10);
		// Spending more than is held leaves the balance as it was, and the call returns the
		// balance. Spending all 10 jewels exactly is allowed.
		Assert.Equal(100, c.MinusMoney(101));
		Assert.Equal(10, c.MinusJewel(11));
		Assert.Equal(40, c.MinusMoney(60));
		Assert.Equal(0, c.MinusJewel(10));
		DataManager.Reload();
		c = DataManager.character;
		// The total money reward counts only the 100 added, not what was spent.
		Assert.Equal(new[] { 40, 0, 100 }, new[] { c.GetMoney(), c.GetJewel(), c.GetTotalMoneyReward() });
	}

	[Fact]
	public void WeaponPricesAndCap()
	{
		Fresh();
		DWeapon gun = DataManager.weaponManager.GetWeaponById(2);
		Assert.Equal(0, gun.GetCurrentLv());
		Assert.True(gun.Buy());
		// A weapon can be bought only once.
		Assert.False(gun.Buy());
		while (gun.GetCurrentLv() < 3) {
			gun.Upgrade();
		}
		// Uzi: 120 a level plus 25, summed over the levels up to the current one.
		Assert.Equal(145 + 265 + 385, gun.GetMoneyNeedUpgrade());
		while (gun.Upgrade()) { }
		// The Uzi caps at level 21, where its damage equals its maximum.
		Assert.Equal(21, gun.GetCurrentLv());
		Assert.Equal(gun.GetMaxDamage(), gun.GetDamage());
		DataManager.Reload();
		Assert.Equal(21, DataManager.weaponManager.GetWeaponById(2).GetCurrentLv());
	}

	[Fact]
	public void UnitPricesAndCap()
	{
		Fresh();
		DUnit unit = DataManager.unitManager.GetUnitById(2);
		// Unit 1 is owned from the start, so buying it fails.
		Assert.False(DataManager.unitManager.GetUnitById(1).Buy());
		Assert.True(unit.Buy());
		while (unit.GetCurrentLv() < 10) {
			unit.Upgrade();
		}
		Assert.Equal(1500, unit.GetMoneyUpgrade());
		unit.Upgrade();
		// The upgrade price is 1500 at level 10 and jumps to 3300 at level 11; the cap is level
		// 20.
		Assert.Equal(3300, unit.GetMoneyUpgrade());
		while (unit.Upgrade()) { }
		Assert.Equal(20, unit.GetCurrentLv());
		Assert.Equal(unit.GetMaxHp(), unit.GetHp());
		DataManager.Reload();
		Assert.Equal(20, DataManager.unitManager.GetUnitById(2).GetCurrentLv());
	}

	[Fact]
	public void EquipmentBoughtOnceUpgradedToItsCapAndSavedPerType()
	{
		Fresh();
		DEquipment helmet = DataManager.equipmentManager.GetHelmetById(3);
		float bonus = helmet.GetNumeralBonus();
		Assert.True(helmet.Buy());
		Assert.False(helmet.Buy());
		// Buying keeps the base bonus; each upgrade adds the same step, so two upgrades give bonus
		// + 2 * step.
		Assert.Equal(bonus, helmet.GetNumeralBonus());
		float step = helmet.GetNextNumeralBonus() - bonus;
		Assert.True(step > 0);
		helmet.Upgrade();
		helmet.Upgrade();
		Assert.Equal(bonus + 2 * step, helmet.GetNumeralBonus());
		// Iron set: 70 a level, summed over the levels up to the current one.
		Assert.Equal(70 + 140 + 210, helmet.GetMoneyUpgrade());
		while (helmet.Upgrade()) { }
		Assert.Equal(helmet.GetMaxLv(), helmet.GetCurrentLv());
		Assert.Equal(helmet.GetMaxNumeralBonus(), helmet.GetNumeralBonus());
		// The armour and ring of set 3 share the helmet's id but keep their own level.
		DataManager.Reload();
		// Helmet 3 is saved at its cap of 21.
		Assert.Equal(21, DataManager.equipmentManager.GetHelmetById(3).GetCurrentLv());
		Assert.Equal(0, DataManager.equipmentManager.GetArmorById(3).GetCurrentLv());
		Assert.Equal(0, DataManager.equipmentManager.GetRingById(3).GetCurrentLv());
	}

	[Fact]
	public void SetBonusFollowsWhatIsWornInEitherRingSlot()
	{
		DCharacter c = Fresh();
		DEquipmentManager em = DataManager.equipmentManager;
		c.PrepareForBattle();
		int baseHp = c.GetHp();
		// Set entry 1 is the set that the id-2 armor, helmet and ring belong to; its HP bonus
		// applies only when all three are worn.
		int setHp = (int)em.GetListSetEquipment()[1].GetNumeralBonus();
		int helmetHp = (int)em.GetHelmetById(2).GetNumeralBonus();
		c.SetArmor(em.GetArmorById(2));
		c.SetHelmet(em.GetHelmetById(2));
		c.SetRing1(em.GetRingById(2));
		c.PrepareForBattle();
		Assert.Equal(baseHp + helmetHp + setHp, c.GetHp());

		c.UnequipRing1();
		c.PrepareForBattle();
		Assert.False(c.isFullSetEquipment());
		// Without the ring, only the helmet's own bonus remains.
		Assert.Equal(baseHp + helmetHp, c.GetHp());

		// Another set's ring in slot 1 and the set's ring in slot 2 still make the set.
		c.SetRing1(em.GetRingById(3));
		c.UnlockRing2();
		c.SetRing2(em.GetRingById(2));
		c.PrepareForBattle();
		Assert.True(c.isFullSetEquipment());
		Assert.Equal(baseHp + helmetHp + setHp, c.GetHp());
	}

	[Fact]
	public void QuestsAreOfferedOnePerTypeAlongTheirChains()
	{
		Fresh();
		DQuestManager qm = DataManager.questManager;
		List<DQuest> offered = qm.GetListQuestion();
		// Seven quests are offered, one of each type.
		Assert.Equal(7, offered.Select(q => q.GetTypeQuest()).Distinct().Count());
		DQuest first = offered[0];
		Assert.Equal(DataManager.TypeQuest.UPGRADE_GUN, first.GetTypeQuest());
		DQuest second = first.GetNextQuest();
		Assert.True(second.GetNumeralRequire() > first.GetNumeralRequire());
		first.DoneQuest();
		// Finishing a quest puts the next quest of its chain in the same list position.
		Assert.Same(second, qm.GetListQuestion()[0]);
		DataManager.Reload();
		qm = DataManager.questManager;
		DQuest shown = qm.GetListQuestion()[0];
		Assert.Equal(second.GetId(), shown.GetId());
		shown.DoneQuest();
		DQuest last = qm.GetListQuestion()[0];
		// This chain ends after its third quest. Finishing that one removes the type, leaving six
		// offered.
		Assert.Null(last.GetNextQuest());
		last.DoneQuest();
		Assert.Equal(6, qm.GetListQuestion().Count);
		Assert.DoesNotContain(qm.GetListQuestion(), q => q.GetTypeQuest() == DataManager.TypeQuest.UPGRADE_GUN);
	}

	[Fact]
	public void RandomSkillsAreDifferentAndLeaveOutSkillsAtMax()
	{
		DSkillManager skills = Fresh().GetSkillManager();
		DSkill[] offer = skills.GetRandomSkill();
		// A first offer on a fresh save has three different skills.
		Assert.Equal(3, offer.Where(s => s != null).Distinct().Count());
		for (int id = 1; id <= 13; id++) {
			if (id != 4 && id != 9) {
				while (skills.GetSkillById(id).UpSkillLv()) { }
			}
		}
		// With only skills 4 and 9 below their max, every roll offers exactly those two and a null
		// third slot. The roll repeats ten times because the pick is random.
		for (int i = 0; i < 10; i++) {
			offer = skills.GetRandomSkill();
			Assert.Equal(new[] { 4, 9 }, offer.Take(2).Select(s => s.GetId()).OrderBy(id => id));
			Assert.Null(offer[2]);
		}
		while (skills.GetSkillById(4).UpSkillLv()) { }
		while (skills.GetSkillById(9).UpSkillLv()) { }
		// With every skill maxed, even the first slot is null.
		Assert.Null(skills.GetRandomSkill()[0]);
	}
}
