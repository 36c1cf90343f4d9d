/*
 * Spawns MiniFire clones in a stream from sourceFire, one whenever TimerClass reports more than
 * 0.07 s since the last reset.
 */
using UnityEngine;

public class TestCreateMiniFire : MonoBehaviour {

	public GameObject miniFIre;
	public GameObject sourceFire;

	private TimerClass mTimer;

	// Use this for initialization
	void Start () {
	
		mTimer = new TimerClass();
		mTimer.StartTimer();

	}
	
	// Update is called once per frame
	void Update () {
	
		CreateMiniFire();

	}

	void CreateMiniFire(){

		if(mTimer.GetDeltaTime() > 0.07f){
			// Int Random.Range makes this 170 to 249.
			int distance = Random.Range(170,250);

			// Spawns 75 left of and 10 below the source, with z 0.5 lower.
			GameObject go = Instantiate(miniFIre,
			                            new Vector3(sourceFire.transform.position.x-75,sourceFire.transform.position.y -10,sourceFire.transform.position.z - 0.5f),
			                            miniFIre.transform.rotation) as GameObject;
			
			go.SendMessage("StartMove",distance);

			// Resetting after each spawn limits it to at most one clone per frame.
			mTimer.ResetTimer();
		}

	}
}
