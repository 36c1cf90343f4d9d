using UnityEngine;

/// <summary>
/// The main scene: the level map of the packs reached so far, the buttons to the Equipment and
/// Unit scenes, and the quest, shop and skill popups.
/// </summary>
public class MainSceneController : DoorManager {

	public enum State {
		NORMAL,
		TUTORIAL
	}

	public static MainSceneController instance;
	public State state;
	public ParentPack parentPack;

	public tk2dUIItem btNextPack, btPrevPack;
	public tk2dUIItem btEquipment, btUnit, btQuest, btShop, btSkill;
	public PopupQuest popupQuest;
	public Popup popupShop, popupSkill;
	public GameObject iconCountDoneQuest;
	public tk2dTextMesh txtCountDoneQuest;

	private int currentPack, maxPack;
	private bool isLeaving;

	/// <summary>
	/// The map and buttons answer until a scene is chosen, and not while a popup is open.
	/// </summary>
	public bool canPlayGame {
		get { return !isLeaving && !Popup.isShowingPopup; }
	}

	void Awake () {
		instance = this;
	}

	void Start () {
		OpendDoor();
		MusicManager.instance.PlayMusic(MusicManager.instance.mainSceneAudio);
		// The MainScene tutorial is marked done at the end of the Ingame tutorial.
		if (DataManager.character.CheckDoneTuTorial()) {
			state = State.NORMAL;
		} else {
			state = State.TUTORIAL;
		}
		btNextPack.OnClick += NextPackListener;
		btPrevPack.OnClick += PrevPackListener;
		btEquipment.OnClick += EquipmentListener;
		btUnit.OnClick += UnitListener;
		btQuest.OnClick += QuestListener;
		btShop.OnClick += ShopListener;
		btSkill.OnClick += SkillListener;

		maxPack = DataManager.levelManager.GetCurrentPack();
		ShowPack(maxPack);
		CountDoneQuest();
		if (state == State.TUTORIAL) {
			TutorialControler.instance.StartTutorial();
		}
	}

	/// <summary>
	/// Once a scene is chosen the map stops answering, so a second tap cannot choose another.
	/// </summary>
	public new void CloseDoor(string scene)
	{
		isLeaving = true;
		base.CloseDoor(scene);
	}

	void ShowPack(int pack)
	{
		currentPack = pack;
		parentPack.ShowPack(pack);
		btPrevPack.gameObject.SetActive(currentPack > 1);
		btNextPack.gameObject.SetActive(currentPack < maxPack);
	}

	void NextPackListener()
	{
		if (!canPlayGame || currentPack >= maxPack) return;
		MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
		ShowPack(currentPack + 1);
	}

	void PrevPackListener()
	{
		if (!canPlayGame || currentPack <= 1) return;
		MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
		ShowPack(currentPack - 1);
	}

	void EquipmentListener()
	{
		if (!canPlayGame) return;
		MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
		CloseDoor("Equipment");
	}

	void UnitListener()
	{
		if (!canPlayGame) return;
		MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
		CloseDoor("Unit");
	}

	void QuestListener()
	{
		if (!canPlayGame) return;
		MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
		popupQuest.ShowPopupQuest(DataManager.questManager.GetListQuestion());
	}

	void ShopListener()
	{
		if (!canPlayGame) return;
		MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
		popupShop.ShowPopup(Vector3.zero);
	}

	void SkillListener()
	{
		if (!canPlayGame) return;
		MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
		popupSkill.ShowPopup(Vector3.zero);
	}

	/// <summary>
	/// Shows how many of the offered quests can be claimed; the badge hides at none.
	/// </summary>
	public void CountDoneQuest()
	{
		int count = 0;
		foreach (DQuest quest in DataManager.questManager.GetListQuestion()) {
			if (QuestionController.instance.GetCurrentNumeral(quest) >= quest.GetNumeralRequire()) {
				count++;
			}
		}
		iconCountDoneQuest.SetActive(count > 0);
		DFunction.SetText(txtCountDoneQuest, "" + count);
	}
}
