/*
 * Attack starts the Spine attack animation, hooks handlers on that track entry and locks further
 * attacks for the character's delay. The animation event applies the damage by attack type: a
 * direct Attacked message, a gun trace, a spawned projectile, or a raycast skill for two unit ids.
 * The end callback removes both handlers. Three-second coroutines toggle a flag that only zombies
 * with id 21 consult.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class CharAttack : MonoBehaviour {
	public CharState charState;
	public TypeAttack typeAttack;
	public tk2dSprite effectGun;
	public PathBullet pathBullet;
	
	public GameObject bullet;
	public Transform posBullet;

	public enum TypeAttack {
		Melee = 0,
		Gun = 1,
		ShootObj = 2,
		Skill = 3,
		None = 4
	}

	bool bossCanAttack;
	bool startBossWait;
	
	// Use this for initialization
	void Start () {
		bossCanAttack = true;
		startBossWait = false;
		// Characters share the main character's xMax, except melee or attackless ones in Defense
		// mode, which get 0.
		charState.xMax = MainCharacter.instance.xMax;

		if ( LevelController.level.GetGameMode () == DLevel.GameMode.Defense) {
			if ( typeAttack == TypeAttack.Melee || typeAttack == TypeAttack.None ) {
				charState.xMax = 0;
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Attack () {
		if (typeAttack != TypeAttack.None) {
			// bossCanAttack is false during the second three-second window, so this unit goes back
			// to idle instead of attacking.
			if ( this.tag.Equals ("Zombie") && charState.id == 21 && !this.bossCanAttack ) {
				charState.ChangeStateToIdle ();
			} else {
				// The first attack starts the cycle of three seconds allowed and then three
				// seconds refused, after which the next attack starts it again.
				if ( startBossWait == false ) {
					this.startBossWait = true;
					StartCoroutine (WaitBossTimeAttack ());
				}

				if ( typeAttack == TypeAttack.Skill ) {
					charState.isCanLaze = false;
					// A skill slows the world to 0.2 while the animation runs at 5, so the
					// animation keeps normal speed (0.2 × 5 = 1). AnimationDmgHandler restores
					// both values.
					Time.timeScale = 0.2f;
					charState.stateAnim.TimeScale = 5f;
				}

				charState.stateAnim.SetAnimation (0, "attack", false);
				// Idle is queued to loop after the one-shot attack ends.
				charState.stateAnim.AddAnimation (0, "idle", true, 0);

				charState.stateAnim.GetCurrent (0).Event += AnimationDmgHandler;
				charState.stateAnim.GetCurrent (0).End += AnimationCompleteHandler;

				charState.state = CharState.State.Attack;
				charState.isCanAttack = false;
				
				StartCoroutine (WaitDelay ());
			}
		} else {
			charState.ChangeStateToIdle ();
		}
	}

	void AnimationDmgHandler (Spine.AnimationState state, int trackIndex, Spine.Event e) {
		if ( typeAttack == TypeAttack.Skill ) {
			charState.isCanLaze = true;
			Time.timeScale = 1f;
			charState.stateAnim.TimeScale = 1f;
		}

		if ( this.tag.Equals ("Teammate")) {
			MusicManager.instance.PlayTeammateAttack (charState.id);
		}

		// Aura damage replaces the base damage rather than adding to it.
		int tempDmg = charState.dmg;
		if ( charState.isAura ) {
			tempDmg = charState.dmgAura;
		}
		
		switch (typeAttack) {
		case TypeAttack.Melee:
			if (this.tag.Equals ("Zombie")) {
				MusicManager.instance.PlayRandomZombieAttack ();
			}
			charState.target.SendMessage ("Attacked", new int[] { tempDmg, -2 });
			break;
		case TypeAttack.Gun:
			if (this.tag.Equals ("Zombie")) {
				MusicManager.instance.PlayZombieGunAttack (charState.id);
			}

			charState.target.SendMessage ("Attacked", new int[]{ tempDmg, -2 } );

			pathBullet.Show (charState.target.transform.position);
			// The muzzle sprite is gun_effect_1 to gun_effect_3, because Random.Range's upper
			// bound is exclusive, and it is hidden along with the trace after 0.1 s.
			if ( effectGun.gameObject.activeSelf == false ) {
				effectGun.gameObject.SetActive (true);
				effectGun.SetSprite ("gun_effect_" + Random.Range (1,4));
				StartCoroutine (WaitEffectGun ());
			}
			break;
		case TypeAttack.ShootObj:
			if (this.tag.Equals ("Zombie")) {
				MusicManager.instance.PlayRandomZombieAttack ();
			}

			GameObject shootObj = (GameObject)Instantiate (bullet, posBullet.position, bullet.transform.rotation);
			shootObj.SendMessage ("Emit", new int[]{ tempDmg, -2 });
			break;
		case TypeAttack.Skill:
			switch (charState.id) {
			case 16:
				// Skill 16 hits everything along a ray toward -right that is range + 150 long.
				// Teammates beyond the main character's anchor get SkillBossAttacked, and the
				// player takes full damage.
				RaycastHit[] hits = Physics.RaycastAll (charState.anchor.position, -transform.right, (charState.range + 150));
				foreach (RaycastHit hit in hits) {
					if (hit.collider.tag.Equals ("Teammate")) {
						if (hit.collider.gameObject.transform.position.x > MainCharacter.instance.anchor.position.x) {
							hit.collider.gameObject.SendMessage ("SkillBossAttacked", charState.id);
						}
					} else if (hit.collider.tag.Equals ("Player")) {
						hit.collider.gameObject.SendMessage ("Attacked", new int[]{ tempDmg, -2 });
					}
				}
				break;
			case 20:
				hits = Physics.RaycastAll (charState.anchor.position, -transform.right, (charState.range + 100));
				foreach (RaycastHit hit in hits) {
					if (hit.collider.tag.Equals ("Teammate") || hit.collider.tag.Equals ("Player")) {
						// Skill 20 reaches range + 100, giving full damage within range and half
						// beyond it. For example, 30 becomes 15 by integer division.
						if ((transform.position.x - hit.collider.gameObject.transform.position.x) <= charState.range) {
							hit.collider.gameObject.SendMessage ("Attacked", new int[]{ tempDmg, -2 });
						} else {
							hit.collider.gameObject.SendMessage ("Attacked", new int[]{ tempDmg / 2, -2 });
						}
					}
				}
				break;
			}
			break;
		}
	}

	void AnimationCompleteHandler (Spine.AnimationState state, int trackIndex) {
		charState.stateAnim.GetCurrent (0).Event -= AnimationDmgHandler;
		charState.stateAnim.GetCurrent (0).End -= AnimationCompleteHandler;
	}
	
	IEnumerator WaitEffectGun () {
		yield return new WaitForSeconds (0.1f);
		if ( effectGun.gameObject.activeSelf == true ) {
			effectGun.gameObject.SetActive (false);
			pathBullet.Hide ();
		}
	}

	IEnumerator WaitDelay () {
		// WaitForSeconds counts scaled time, so a skill's slowdown lengthens the lock until the
		// time scale is restored.
		yield return new WaitForSeconds (charState.delay);
		if ( charState.isCanAttack == false ) {
			charState.isCanAttack = true;
		}
	}

	IEnumerator WaitBossTimeAttack () {
		yield return new WaitForSeconds (3f);
		bossCanAttack = false;
		StartCoroutine (WaitBossTimeWaitAttack());
	}
	
	IEnumerator WaitBossTimeWaitAttack () {
		yield return new WaitForSeconds (3f);
		bossCanAttack = true;
		startBossWait = false;
	}
}
