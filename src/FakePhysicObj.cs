/*
 * Moves a pooled sprite as thrown debris with its own gravity and bounce rather than Unity
 * physics. An Emit variant acts only in CanUse state: it sets the sprite, a random velocity and
 * spin, and a bounce budget bufVeloY, then Reset places and shows the object. Update moves it
 * while Normal. On reaching yPlatform it bounces with a smaller speed each time until the budget
 * is gone. It then enters Die and, after one second, hides itself and returns to CanUse for the
 * pool.
 */
using UnityEngine;
using System.Collections;

public class FakePhysicObj : MonoBehaviour {

	public const float GRAVITY = 50f;

	private tk2dSprite sprite;
	private float bufVeloY = 0;
	private Vector3 rotateSpeed;

	public Vector3 velocity;
	public enum State{
		Normal,
		Die,
		CanUse,
	}

	public State state;
	public float yPlatform = -30;

	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {

		if(state == State.Normal){
			transform.position += velocity * Time.deltaTime;
			transform.eulerAngles += rotateSpeed * Time.deltaTime;
			velocity  -= new Vector3(0,GRAVITY,0);

			if(transform.position.y < yPlatform){
				// Clamps to the platform so the object never sinks below it between bounces.
				transform.position = new Vector3(transform.position.x ,yPlatform ,transform.position.z);

				// Each bounce takes 100 from the budget and uses the rest as upward speed. For a
				// casing thrown at 350: 750, then 650, 550 and so on down to 50. Since 50 is not
				// above GRAVITY, it stops after seven bounces.
				if(bufVeloY > GRAVITY){

					velocity = new Vector3(velocity.x,bufVeloY-=100,0);
				}
				else{
					state = State.Die;
					StartCoroutine(WaitCanUse());
				}
			}

		}
	}

	IEnumerator WaitCanUse(){

		// During this wait the Die state keeps Update idle and the pool skips the object.
		yield return new WaitForSeconds(1);
		gameObject.SetActive(false);
		state = State.CanUse;
	}

	public void Emit(Vector3 originPos,bool isNormalSprite,float yPlatform){
		
		if(sprite == null){
			sprite = this.GetComponent<tk2dSprite>();
		}
		
		// Ignored unless CanUse, so an object in flight is never restarted by an emit.
		if(state == State.CanUse){
			state = State.Normal;

			if(isNormalSprite){
				sprite.SetSprite("bullet");
			}else{
				sprite.SetSprite("shotgun_bullet");
			}

			// Casings always fly left, with x from -250 to -151 and y from 300 to 399.
			velocity = new Vector3(Random.Range(-250,-150),Random.Range(300,400),0);
			bufVeloY = velocity.y + 400f;
			rotateSpeed = new Vector3(0,0,Random.Range(-400,400));
			Reset(originPos,yPlatform);
		}
	}

	public void Emit(Vector3 originPos,float yPlatform){
		
		if(sprite == null){
			sprite = this.GetComponent<tk2dSprite>();
		}
		
		if(state == State.CanUse){
			state = State.Normal;
			// Int Random.Range gives suffixes 1 to 14.
			sprite.SetSprite("zombie_meat_"+Random.Range(1,15));
			velocity = new Vector3(Random.Range(-300,300),Random.Range(500,700),0);
			bufVeloY = velocity.y + 200f;
			// The spin sign is opposite to the horizontal direction.
			rotateSpeed = new Vector3(0,0,velocity.x < 0 ? Random.Range(100,400) : Random.Range(-400,-100));
			Reset(originPos,yPlatform);
		}
	}

	public void EmitCar(Vector3 originPos,float yPlatform){
		
		if(sprite == null){
			sprite = this.GetComponent<tk2dSprite>();
		}
		
		if(state == State.CanUse){
			state = State.Normal;
			sprite.SetSprite("vehicle_normal_layer2_"+Random.Range(1,6));
			velocity = new Vector3(Random.Range(-300,300),Random.Range(500,700),0);
			bufVeloY = velocity.y + 200f;
			rotateSpeed = new Vector3(0,0,velocity.x < 0 ? Random.Range(100,400) : Random.Range(-400,-100));
			Reset(originPos,yPlatform);
		}
	}

	public void EmitBarrier(Vector3 originPos,float yPlatform){
		
		if(sprite == null){
			sprite = this.GetComponent<tk2dSprite>();
		}
		
		if(state == State.CanUse){
			state = State.Normal;
			sprite.SetSprite("wood_pack_"+Random.Range(1,4));
			velocity = new Vector3(Random.Range(-300,300),Random.Range(500,700),0);
			bufVeloY = velocity.y + 200f;
			rotateSpeed = new Vector3(0,0,velocity.x < 0 ? Random.Range(100,400) : Random.Range(-400,-100));
			Reset(originPos,yPlatform);
		}
	}

	public void EmitBoss(Vector3 originPos,float yPlatform,int id){
		
		if(sprite == null){
			sprite = this.GetComponent<tk2dSprite>();
		}
		
		if(state == State.CanUse){
			state = State.Normal;
			// The pool passes ids 1 to 14.
			sprite.SetSprite("boss_buzz_"+id);
			velocity = new Vector3(Random.Range(-300,300),Random.Range(500,700),0);
			bufVeloY = velocity.y + 200f;
			rotateSpeed = new Vector3(0,0,velocity.x < 0 ? Random.Range(100,400) : Random.Range(-400,-100));
			Reset(originPos,yPlatform);
		}
	}

	public void Reset(Vector3 originPos,float yPlatform){
		
		// Reset sets Normal itself, so a direct call restarts an object in any state.
		state = State.Normal;
		
		transform.position = originPos;
		this.yPlatform = yPlatform;
		transform.eulerAngles = Vector3.zero;
		
		gameObject.SetActive(true);
		
	}
}
