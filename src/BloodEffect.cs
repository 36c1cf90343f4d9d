/*
 * Animates one pooled blood droplet. Init launches it from a position with a velocity. Update
 * moves it each frame until its y falls to yEnd, then swaps to a landed sprite and fades its alpha
 * to zero. When the fade ends it returns to CanUse and deactivates. Destroy removes the droplet at
 * once when it is idle, or flags it to be removed after the fade ends.
 */
using UnityEngine;

public class BloodEffect : MonoBehaviour {

	public Vector3 velocity;
	public State state;
	public float yEnd;
	public float yVelo;

	/// <summary>
	/// Shared by every droplet. It is taken off velocity.y once per frame, without Time.deltaTime.
	/// </summary>
	public static float gravity = 23f;
	tk2dSprite sprite;

	bool mustDestroy;

	void Start () {
	
	}

	void Update () {
		if(state == State.Normal){
			if (transform.position.y > yEnd) {
				transform.position += velocity * Time.deltaTime;

				if(velocity.x > 0){
					// eulerAngles.z reads in 0..360. A rightward drop tilts clockwise and wraps
					// below 360 until it passes 200, and a leftward drop tilts up to 160. The == 0
					// test lets the first frame start turning.
					if(transform.eulerAngles.z > 200f || transform.eulerAngles.z == 0){
						transform.eulerAngles -= new Vector3(0f, 0f, yVelo * 0.65f) * Time.deltaTime;
					}
				}else{
					if(transform.eulerAngles.z < 160f || transform.eulerAngles.z == 0){
						transform.eulerAngles += new Vector3(0f, 0f, yVelo * 0.65f) * Time.deltaTime;
					}
				}

				velocity -= new Vector3(0,gravity,0);
			} else {
				transform.eulerAngles = Vector3.zero;
				sprite.SetSprite("blood_effect_" + Random.Range(5, 8));
				state = State.End;
			}
		}else if(state == State.End){
			if(sprite.color.a > 0){
				// Fading at 0.007 per frame, a full-alpha sprite vanishes after about 143 frames.
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a - 0.007f);
			}else{
				state = State.CanUse;
				sprite.color = Color.white;
				gameObject.SetActive(false);
				if(mustDestroy){
					Destroy(gameObject);
				}
			}
		}
	}

	public void Init(Vector3 originPos, Vector3 velocity, float yEnd){
		if(sprite == null){
			sprite = GetComponent<tk2dSprite>();
		}
		sprite.SetSprite("blood_effect_" + Random.Range(2, 5));
		this.velocity = velocity;
		this.yEnd = yEnd;
		// A droplet that isn't idle only gets its sprite, velocity and yEnd replaced, and keeps
		// its position and state.
		if(state == State.CanUse){
			state = State.Normal;
			transform.position = originPos;
			transform.eulerAngles = Vector3.zero;
			gameObject.SetActive(true);
		}

		// The launch vertical speed also sets how fast the droplet tilts.
		yVelo = velocity.y;
	}
	
	public void Destroy(){
		if(state == State.CanUse){
			Destroy(gameObject);
		}else{
			mustDestroy = true;
		}
	}

	/// <summary>
	/// Normal is the default value, so a fresh droplet counts as flying until its state is set to
	/// CanUse.
	/// </summary>
	public enum State {
		Normal,
		End,
		CanUse
	}
}
