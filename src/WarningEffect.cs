using UnityEngine;
using System.Collections;

/// <summary>
/// Blinks the warning icons three times with sound, 0.8 s per phase.
/// </summary>
public class WarningEffect : MonoBehaviour {

	///Effect Show When buzz
	public GameObject effect1;
	public GameObject effect2;
	public GameObject effect3;
	public GameObject effect4;
	public GameObject iconWarningNormal;
	public GameObject iconWarningRun;
	public GameObject warningSpecialWave;

	private int count =0;
	// Use this for initialization
	void Start () {

		StopWarning();
	}
	
	// Update is called once per frame
	void Update () {
	
		// Leaving play state hides all warnings so none stay on a pause or end screen.
		if(GameController.instance.state != GameController.State.Play && count != 0)
		{
			StopWarning();
		}
	}

	public void StartWarning(){
		
		// A new call during a blink only resets the count; a new blink first ends any old one still
		// waiting, so two never run.
		if(count <= 0)
		{
			count = 6;
			StopAllCoroutines();
			StartCoroutine(WaitShowWarning());
		}else{
			count = 6;
		}
	}

	public void StopWarning(){
		count = 0;
		effect1.SetActive(false);
		effect2.SetActive(false);
		effect3.SetActive(false);
		effect4.SetActive(false);
		warningSpecialWave.SetActive(false);
		iconWarningNormal.SetActive(false);
		iconWarningRun.SetActive(false);
	}

	IEnumerator WaitShowWarning(){
		count --;

		// Odd counts show and even counts hide; starting from 6 gives three on and off cycles.
		if(count%2 == 0)
		{
			effect1.SetActive(false);
			effect2.SetActive(false);
			effect3.SetActive(false);
			effect4.SetActive(false);
			warningSpecialWave.SetActive(false);
			iconWarningNormal.SetActive(false);
			iconWarningRun.SetActive(false);
		}
		else {

			MusicManager.instance.PlayAudio(MusicManager.instance.warningAudio);

			effect1.SetActive(true);
			effect2.SetActive(true);
			effect3.SetActive(true);
			effect4.SetActive(true);
			warningSpecialWave.SetActive(true);

			switch (LevelController.level.GetGameMode()) {

				case DLevel.GameMode.Protect:
				case DLevel.GameMode.Defense:
					iconWarningRun.SetActive(true);
					break;

				case DLevel.GameMode.Normal:
				case DLevel.GameMode.Boss:
					iconWarningNormal.SetActive(true);
					break;
			}
		}

		yield return new WaitForSeconds(0.8f);

		if(count > 0)
		{
			StartCoroutine(WaitShowWarning());
		}

	}
}
