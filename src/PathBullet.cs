/*
 * Shows and hides a bullet trail that stretches along its local x axis. Awake records the starting
 * local x. Each Show overload activates the object, resets x to that base (two add 0 to 40 of
 * random jitter), sets its rotation, and sets the x scale to a distance divided by 1228. Hide
 * deactivates it.
 */
using UnityEngine;

/// <summary>
/// コンポーネント/軌道弾道.
/// </summary>
public class PathBullet : MonoBehaviour {

	/// <summary>
	/// Captured once in Awake, so repeated Show calls jitter around the same base instead of
	/// drifting.
	/// </summary>
	private float bufX;

	// Use this for initialization
	private void Awake () {
		bufX = base.transform.localPosition.x;
	}

	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	}

	/// <summary>
	/// 表示する.
	/// </summary>
	public void Show (Vector3 targetPos) {
		base.gameObject.SetActive (true);

		base.transform.localPosition = new Vector3 (bufX + Random.Range(0f,40f), base.transform.localPosition.y, base.transform.localPosition.z);
		base.transform.eulerAngles = new Vector3 (0f, 0f, 0f);

		// With the target 500 units away, d is 470 and the x scale is about 0.38.
		float d = Mathf.Abs (targetPos.x - base.transform.position.x) - (30f) ;//壁際を詰める
		if (d <= 0f) {//弾道が反射する際の見栄え対策.
			base.transform.localScale = new Vector3 (0f, 1f, 1f);
		} else {
			base.transform.localScale = new Vector3 (d/1228f, 1f, 1f);
		}
	}	

	/// <summary>
	/// 表示する.
	/// </summary>
	public void Show (Vector3 anchor, int range) {
		base.gameObject.SetActive (true);

		base.transform.localPosition = new Vector3 (bufX + Random.Range(0f,40f), base.transform.localPosition.y, base.transform.localPosition.z);
		base.transform.eulerAngles = new Vector3 (0f, 0f, 0f);

		// Subtracts the bullet's world x offset from the anchor, cast to int.
		range -= (int)(base.transform.position.x - anchor.x);
		if (range <= 0) {//弾道が反射する際の見栄え対策.
			base.transform.localScale = new Vector3 (0f, 1f, 1f);
		} else {
			base.transform.localScale = new Vector3 (range/1228f, 1f, 1f);
		}
	}

	public void Show (int pos, Vector3 anchor, int range) {
		base.gameObject.SetActive (true);

		base.transform.localPosition = new Vector3 (bufX, base.transform.localPosition.y, base.transform.localPosition.z);
		// pos 0 tilts the trail to -12 degrees, and each step adds 8, so pos 3 gives 12.
		base.transform.eulerAngles = new Vector3 (0f, 0f, (-12 + 8 * pos));

		range -= (int)(base.transform.position.x - anchor.x);
		base.transform.localScale = new Vector3 (range/1228f, 1f, 1f);
	}

	/// <summary>
	/// 消去する.
	/// </summary>
	public void Hide () {
		base.gameObject.SetActive (false);
	}



}
