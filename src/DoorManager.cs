using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the scene controllers: the door opens when a scene starts and closes over the screen
/// before the next scene is loaded. The door object is optional; without it only the wait
/// remains.
/// </summary>
public class DoorManager : MonoBehaviour {

	public GameObject door;
	public float timeCloseDoor = 0.5f;

	public void OpendDoor(){
		if(door != null){
			door.SetActive(false);
		}
	}

	public void CloseDoor(string scene){
		if(door != null){
			door.SetActive(true);
		}
		StartCoroutine(WaitCloseDoor(scene));
	}

	/// <summary>
	/// The wait is on scaled time, so callers set Time.timeScale back to 1 before closing.
	/// </summary>
	IEnumerator WaitCloseDoor(string scene){
		yield return new WaitForSeconds(timeCloseDoor);
		Application.LoadLevel(scene);
	}
}
