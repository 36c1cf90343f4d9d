/*
 * Plays an explosion. Each entry point shakes the screen, plays the explosion sound, shows the
 * animation and the ground sprite, and starts WaitDestroy. Emit damages both Zombie and Haunt
 * colliders along a horizontal line. EmitHaunt damages only colliders with the given tag, and
 * EmitBoss deals no damage. Two seconds after any of them, Update fades the ground sprite by 0.1
 * alpha a frame and destroys the object once it is transparent.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour {

	public SkeletonAnimation explosionAnim;
	public tk2dSprite groundEffect;

	private bool isAnimGround = false;

	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(isAnimGround){

			if(groundEffect.color.a > 0){

				groundEffect.color = new Color(1,1,1,groundEffect.color.a - 0.1f);

			}else{
				// Starting from alpha 1, this takes about ten frames after the fade begins.
				Destroy(this.gameObject);
			}
		}
	}

	public void Emit(int distance,int dmg,int idGun){

		GameController.instance.StartShake();
		MusicManager.instance.PlayAudio(MusicManager.instance.explosionAudio);

		RaycastHit[] hits;
		
		// The ray starts distance/2 before the centre and runs distance along transform.right, so
		// the blast spans the object. Integer division: distance 101 starts 50 back.
		hits = Physics.RaycastAll(transform.position-new Vector3(distance/2,0,0),transform.right,distance);
	
		foreach(RaycastHit hit in hits)
		{
			if(hit.collider.tag.Equals("Zombie"))
			{
				// Damage is dealt whatever the target's state, unlike the laser's Die check.
				hit.collider.gameObject.GetComponent<CharState>().Attacked(new int[]{dmg,idGun});
				
			}else if(hit.collider.tag.Equals("Haunt")){
				hit.collider.gameObject.GetComponent<Haunt>().Attacked(new int[]{dmg,-2});
			}
		}
		
		explosionAnim.gameObject.SetActive(true);
		groundEffect.gameObject.SetActive(true);
		
		explosionAnim.state.SetAnimation(0,"explosion",false);
		StartCoroutine(WaitDestroy());

	}

	public void EmitHaunt(int distance,int dmg,int idGun,string target){

		GameController.instance.StartShake();
		MusicManager.instance.PlayAudio(MusicManager.instance.explosionAudio);
		
		RaycastHit[] hits;
		
		hits = Physics.RaycastAll(transform.position-new Vector3(distance/2,0,0),transform.right,distance);
		
		foreach(RaycastHit hit in hits)
		{
			if(hit.collider.tag.Equals(target))
			{
				// Colliders with the target tag must carry CharState, since that is what is read.
				hit.collider.gameObject.GetComponent<CharState>().Attacked(new int[]{dmg,idGun});
				
			}
		}
		
		explosionAnim.gameObject.SetActive(true);
		groundEffect.gameObject.SetActive(true);
		
		explosionAnim.state.SetAnimation(0,"explosion",false);
		StartCoroutine(WaitDestroy());

	}

	public void EmitBoss(){

		GameController.instance.StartShake();
		MusicManager.instance.PlayAudio(MusicManager.instance.explosionAudio);
		
		explosionAnim.gameObject.SetActive(true);
		groundEffect.gameObject.SetActive(true);
		
		explosionAnim.state.SetAnimation(0,"explosion",false);
		StartCoroutine(WaitDestroy());
	}

	IEnumerator WaitDestroy(){
		yield return new WaitForSeconds(2);
		// WaitDestroy only starts the fade; Update does the destroying.
		isAnimGround = true;


	}
}
