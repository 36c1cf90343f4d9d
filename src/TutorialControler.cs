using UnityEngine;

/// <summary>
/// First run of the main scene: a message over the map, and once it is closed a hand points at
/// level 1, the only level that LevelPack lets through in the tutorial.
/// </summary>
public class TutorialControler : MonoBehaviour {

	public enum State {
		NONE,
		SHOW_SCREEN_PACK,
		CLOSE_SCREEN_PACK
	}

	public static TutorialControler instance;
	public State state;

	public GameObject screenPack;
	public tk2dUIItem btCloseScreenPack;
	public GameObject hand;

	void Awake () {
		instance = this;
		screenPack.SetActive(false);
		hand.SetActive(false);
	}
	void Start () {
		btCloseScreenPack.OnClick += CloseScreenPackListener;
	}

	public void StartTutorial()
	{
		state = State.SHOW_SCREEN_PACK;
		screenPack.SetActive(true);
	}

	void CloseScreenPackListener()
	{
		MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
		screenPack.SetActive(false);
		hand.SetActive(true);
		state = State.CLOSE_SCREEN_PACK;
	}
}
