using UnityEngine;
using Xunit;

/// <summary>
/// The hero in battle, played through its gun buttons and hit by zombies in the scene
/// BattleScene builds.
/// </summary>
public class HeroTests {

	// A fresh world and data; the hero's level is high enough that kills bring no level-up.
	static void Fresh() {
		EngineHost.Reset();
		PlayerPrefs.SetInt(DCharacter.prefix + "level", 30);
		DataManager.Reload();
	}

	static MainCharacter Hero {
		get { return MainCharacter.instance; }
	}

	// A zombie whose Start (and its blood pool's) has run, as the waves' zombies have when shot.
	static CharState Zombie(int id, int lv, float x) {
		CharState zombie = BattleScene.Zombie(id, lv, x);
		EngineHost.Run(2f / 60f);
		return zombie;
	}

	static void Tap(int slot) {
		Hero.btnGuns[slot - 1].SimulateClick();
	}

	[Fact]
	public void AGunTapCostsItsEnergy_HurtsTheZombieInRangeNotOneBeyond_CountsTheUseAndTheKill() {
		Fresh();
		BattleScene.Load(1);
		BattleScene.Play();
		DWeapon pistol = DataManager.character.GetWeapon(1);
		Assert.Equal(pistol.GetSpriteName(), Hero.iconGuns[0].spriteName);
		Assert.Equal(pistol.GetEnergy().ToString(), Hero.textEnergyGuns[0].text);
		Assert.False(Hero.btnGuns[1].gameObject.activeSelf);

		// Its box starts 60 past the pistol's reach.
		CharState beyond = Zombie(1, 30, Hero.anchor.position.x + pistol.GetRange() + 90f);
		Tap(1);
		Assert.Equal(DataManager.character.GetEnergy() - pistol.GetEnergy(), Hero.energy);
		Assert.Equal(1, Hero.arrGun[0, 0]);
		Assert.Equal(beyond.hpMax, beyond.hp);

		CharState near = Zombie(1, 1, 300f);
		EngineHost.Run(pistol.GetDelay());
		Tap(1);
		int damage = DataManager.character.GetDamage(1);
		Assert.Equal(near.hpMax - damage, near.hp);
		Assert.Equal(2, Hero.arrGun[0, 0]);
		Assert.True(EngineHost.RunUntil(() => { Tap(1); return near.state == CharState.State.Die; }, 5f));
		Assert.Equal(beyond.hpMax, beyond.hp);
		Assert.Equal(1 + near.hpMax / damage, Hero.arrGun[0, 0]);
		Assert.Equal(1, Hero.arrGun[0, 1]);
	}

	[Fact]
	public void AHitCostsDamageLessDefence_DeathEndsTheBattleWithTheLosePopup() {
		Fresh();
		BattleScene.Load(1);
		BattleScene.Play();
		int hpMax = DataManager.character.GetHp();
		CharState zombie = Zombie(1, 5, 100f);
		Assert.True(EngineHost.RunUntil(() => Hero.hp < hpMax, 5f));
		int loss = zombie.dmg - DataManager.character.GetDef();
		Assert.Equal(hpMax - loss, Hero.hp);
		Assert.Equal((float)Hero.hp / hpMax, UIController.instance.progressCharHP.ClipRect.width, 3);
		EngineHost.Frame();
		Assert.True(Hero.effectBloodScene.sprites[0].color.a > 0f);

		Hero.hp = loss;
		Assert.True(EngineHost.RunUntil(() => Hero.state == MainCharacter.State.Die, 5f));
		Assert.Equal(0, Hero.hp);
		Assert.Equal(GameController.State.GameOver, GameController.instance.state);
		Assert.False(UIController.instance.popupLose.activeSelf);
		Assert.True(EngineHost.RunUntil(() => UIController.instance.popupLose.activeSelf, 2.5f));
	}

	[Fact]
	public void TheGunRules_DelayEnergyLaserAndShotgun() {
		Fresh();
		DWeapon pistol = DataManager.character.GetWeapon(1);
		DWeapon shotgun = DataManager.weaponManager.GetWeaponById(4);
		DWeapon laser = DataManager.weaponManager.GetWeaponById(12);
		DataManager.character.SetWeapon(1, shotgun);
		DataManager.character.SetWeapon(2, laser);
		BattleScene.Load(1);
		BattleScene.Play();
		CharState zombie = Zombie(1, 30, 200f);

		// The delay: a second tap before it is refused, one after it shoots.
		float x = zombie.transform.position.x;
		Tap(1);
		Assert.Equal(x + GameController.instance.attackedDistance, zombie.transform.position.x, 3);
		int hp = zombie.hp, energy = Hero.energy;
		Tap(1);
		Assert.Equal(1, Hero.arrGun[0, 0]);
		Assert.Equal(hp, zombie.hp);
		Assert.Equal(energy, Hero.energy);
		EngineHost.Run(pistol.GetDelay());
		Tap(1);
		Assert.Equal(2, Hero.arrGun[0, 0]);
		Assert.True(zombie.hp < hp);

		// No energy, no shot.
		EngineHost.Run(pistol.GetDelay());
		Hero.UseEnergy(Hero.energy);
		hp = zombie.hp;
		Tap(1);
		Assert.Equal(2, Hero.arrGun[0, 0]);
		Assert.Equal(hp, zombie.hp);

		// The shotgun knocks back five times as far as the pistol.
		Hero.energy = shotgun.GetEnergy();
		x = zombie.transform.position.x;
		Tap(2);
		Assert.Equal(x + 5 * GameController.instance.attackedDistance, zombie.transform.position.x, 3);
		Assert.Equal(hp - shotgun.GetDamage(), zombie.hp);
		Assert.Equal(0, Hero.energy);

		// The laser burns while held and energy lasts, then ends by itself.
		Hero.energy = 3 * laser.GetEnergy();
		hp = zombie.hp;
		tk2dUIItem button = Hero.btnGuns[2];
		button.SimulateDown();
		Assert.True(Hero.effectSpecialGun.isLazeShowed);
		Assert.Equal(2 * laser.GetEnergy(), Hero.energy);
		Assert.Equal(hp - laser.GetDamage() / 2, zombie.hp);
		// Another gun tapped while the laser is held leaves the laser on.
		Tap(1);
		Assert.True(Hero.effectSpecialGun.isLazeShowed);
		Assert.True(EngineHost.RunUntil(() => !Hero.effectSpecialGun.isLazeShowed, 15f));
		Assert.True(Hero.energy < laser.GetEnergy());
		Assert.True(zombie.hp < hp - 3 * (laser.GetDamage() / 2));
		hp = zombie.hp;
		EngineHost.Run(1f);
		Assert.Equal(hp, zombie.hp);
		Assert.False(Hero.effectSpecialGun.effectLaze.gameObject.activeSelf);
		button.SimulateRelease();
		Assert.Equal(1, Hero.arrGun[11, 0]);

		// Released and pressed again within a tick, the laser burns once every 0.5 s, not twice.
		Hero.energy = DataManager.character.GetEnergy();
		button.SimulateDown();
		EngineHost.Run(0.2f);
		button.SimulateRelease();
		EngineHost.Run(0.2f);
		button.SimulateDown();
		hp = zombie.hp;
		EngineHost.Run(2.05f);
		Assert.Equal(hp - 4 * (laser.GetDamage() / 2), zombie.hp);
	}
}
