/*
 * Tracks a destructible barrier's hit points and shows its health bar for a short time after each
 * hit. When the hit points run out, it plays the destruction effects and ends the game three
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class Barrier : MonoBehaviour {
	public State state;
	public int hp;
	public GameObject objectHP;
	public tk2dClippedSprite progressHP;
	public tk2dSprite barrier_1;
	public tk2dSprite barrier_2;
	public Explosion explosion1;
	public Explosion explosion2;
	public FakePhysicObjPool fakeBulletPool;

	public enum State {
		Normal = 0,
		Die = 1
	}

	// Use this for initialization
	void Start () {
		// Starting hit points come from the current level, and the same value is used later as the
		// bar's maximum.
		hp = LevelController.level.GetHPHaunt ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Attacked (int[] dmg) {
		// Once the barrier is dead, further hits are ignored, so no hit can run Die a second time.
		if (state != State.Die) {
			this.hp -= DataManager.GetCommonHPLost (dmg [0]);
			if (this.hp <= 0) {
				this.Die ();
			}
			
			Common.UpdateProgressBar (progressHP, (float)hp / (float)LevelController.level.GetHPHaunt ( ));
			
			// The bar is shown only when it is hidden, so one coroutine hides it two seconds after
			// the first hit of a burst.
			if (objectHP.activeSelf == false) {
				objectHP.SetActive (true);
				StartCoroutine (WaitHideHP ());
			}
		}
	}

	IEnumerator WaitHideHP ( ) {
		yield return new WaitForSeconds (2f);
		if (objectHP != null) {
			objectHP.SetActive (false);
		}
	}

	public void Die () {
		state = State.Die;
		Destroy (progressHP.gameObject);
		this.PlayAnimationDestroyBarrier ();

		barrier_1.SetSprite ("barel_explosion_layer_1");
		barrier_2.SetSprite ("barel_explosion_layer_2");
		fakeBulletPool.EmitBarrier (transform.position + new Vector3 (0f, 0f, 0f), transform.position.y, 6);
		StartCoroutine (WaitToEffectDie ( ));
	}

	IEnumerator WaitToEffectDie ( ) {
		yield return new WaitForSeconds (3f);
		GameController.instance.GameOver ();
	}

	void PlayAnimationDestroyBarrier () {
		explosion1.EmitHaunt (300, 0, -2, "Zombie");
		explosion2.EmitHaunt (300, 0, -2, "Zombie");
	}
}
