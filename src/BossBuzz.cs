using UnityEngine;

public class BossBuzz : MonoBehaviour {
	public Explosion explosion1;
	public Explosion explosion2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Fires the boss effect on both explosion emitters.
	/// </summary>
	public void PlayAnimationBossBuzz () {
		explosion1.EmitBoss ();
		explosion2.EmitBoss ();
	}
}
