/*
 * Moves an escort vehicle along its velocity while the game is in play, and spins both wheels as
 * it goes. It stops whenever something is found ahead within range, and it calls Win once its x
 * reaches the goal's x. Hits lower hp and briefly show the health bar. At zero hp it plays its
 * destruction effects and calls GameOver three seconds later. A move sound repeats every 0.8
 * seconds for as long as isPlayMove stays set.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class Vehicle : MonoBehaviour
{
	public enum State
	{
		Normal = 0,
		Die = 1
	}
	public State state = State.Normal;
	public int hp;
	public Vector3 velocity;
	public float range;
	public tk2dClippedSprite progressHP;
	private Spine.AnimationState stateAnim;
	public SkeletonAnimation skeleton;
	public GameObject wheel_1, wheel_2;
	public Vector3 rotateVelocity;
	public Explosion explosion1;
	public Explosion explosion2;
	public FakePhysicObjPool fakeBulletPool;
	private bool isPlayMove;
	
	void Start()
	{
		stateAnim = skeleton.state;
		GameController.instance.xStartVehicle = this.transform.position.x;
		hp = LevelController.level.GetHPHaunt();
		stateAnim.SetAnimation(0, "go", true);
	}
	
	void Update()
	{
		// Movement only happens during play and while the vehicle lives, so a wreck neither rolls
		// on nor reaches the goal.
		if (GameController.instance.state == GameController.State.Play && state != State.Die) {
			// Any object found ahead within range halts the vehicle and its move sound until the
			// way is clear.
			GameObject ahead = TargetFinder.CheckAhead(transform.position, range, 1, tag);
			if (ahead == null) {				
				if (transform.position.x < GameController.instance.goalVehicle.transform.position.x) {
					if (!isPlayMove) {
						isPlayMove = true;
						StartCoroutine(WaitPlaySoundMove());
					}
					this.transform.position += velocity * Time.deltaTime;
					wheel_1.transform.eulerAngles += rotateVelocity * Time.deltaTime;
					wheel_2.transform.eulerAngles += rotateVelocity * Time.deltaTime;
				} else {
					isPlayMove = false;
					GameController.instance.Win();
				}
			} else {
				isPlayMove = false;
			}
		} else if (Time.timeScale > 0) {
			isPlayMove = false;
		}
	}
		
	public void Attacked(int[] dmg)
	{
		if (state != State.Die) {
			// Only the first damage entry is used. Hp can drop below zero.
			hp -= DataManager.GetCommonHPLost(dmg[0]);
			if (hp <= 0) {
				Die();
			}
			// This runs after Die as well, so the killing hit still plays the hit animation on
			// track 1.
			stateAnim.SetAnimation(1, "attacked", false);
			
			//update progressBar
			Common.UpdateProgressBar(progressHP, (float)hp / LevelController.level.GetHPHaunt());
			// The hide timer starts only when the bar becomes visible, so later hits do not extend
			// the two seconds.
			if (!progressHP.gameObject.activeSelf) {
				progressHP.gameObject.SetActive(true);
				StartCoroutine(WaitHideHP());
			}
		}
	}
	
	IEnumerator WaitHideHP()
	{
		yield return new WaitForSeconds(2f);
		
		// Die destroys the bar, and Unity's null check is true for destroyed objects.
		if (progressHP != null) {
			progressHP.gameObject.SetActive(false);
		}
	}
	
	public void Die()
	{
		// Setting Die first makes Attacked and the movement in Update ignore the vehicle from now
		// on.
		state = State.Die;
		Destroy(progressHP.gameObject);	
		PlayAnimationDestroyVehicle();
		stateAnim.SetAnimation(0, "destroy", false);		
		fakeBulletPool.EmitCar(transform.position + new Vector3(0, 0, 0),
			(transform.position.y - 80),
			8);
		StartCoroutine (WaitToEffectDie());
	}
	
	IEnumerator WaitToEffectDie()
	{
		yield return new WaitForSeconds(3f);
		GameController.instance.GameOver();
	}
	
	private void PlayAnimationDestroyVehicle()
	{
		explosion1.EmitHaunt(300, 0, -2, "Zombie");
		explosion2.EmitHaunt(300, 0, -2, "Zombie");
		wheel_1.SetActive(false);
		wheel_2.SetActive(false);
	}
	
	/// <summary>
	/// The distance travelled since Start, measured from the x recorded there.
	/// </summary>
	public float GetXPos() {
		return transform.position.x - GameController.instance.xStartVehicle;
	}
	
	IEnumerator WaitPlaySoundMove()
	{
		MusicManager.instance.PlayAudio(MusicManager.instance.escortMoveAudio);
		yield return new WaitForSeconds(0.8f);
		if (isPlayMove) {
			StartCoroutine(WaitPlaySoundMove());	
		}
	}
}
