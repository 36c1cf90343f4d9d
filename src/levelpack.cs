/*
 * Drives one level marker on the map. Pack assigns the level number and calls LoadData, which sets
 * the path look, the stars, the mode icon and whether the marker can be clicked. The marker then
 * grows from zero scale to full size, and the current level's marker triggers the pack's highlight
 * effect. A click stores the chosen level in LevelController.level and closes the door into the
 * story or in-game scene.
 */
using UnityEngine;

public class LevelPack : MonoBehaviour {
	
	public int level;
	private int star;
	private DLevel.GameMode gameMode;

	private tk2dSprite sprite;
	public GameObject[] starObj;
	private string starActive = "star_map_light", starDeactive = "star_map_dark";
	
	private tk2dUIItem buttonLevel;
	private BoxCollider boxCollider;
	public Way way;
	
	private bool isUpScale;
	void Awake () {
		buttonLevel = gameObject.GetComponent<tk2dUIItem>();
	}
	void Start () {
		buttonLevel.OnClick += LevelListener;
	}
	void Update () {
		UpScale();
	}
	
	public void LoadData(Vector2 rotationScale)
	{	
		// Levels below the current one pass true, so their path segment is drawn as passed.
		if (level < DataManager.levelManager.GetCurrentLevel().GetLevel()) {
			way.SetRotationAndScale(rotationScale.x, rotationScale.y, true) ;
		} else {
			way.SetRotationAndScale(rotationScale.x, rotationScale.y, false);
		}
		star = DataManager.levelManager.GetLevel(level).GetStar();
		LoadStar();
		gameMode = DataManager.levelManager.GetLevel(level).GetGameMode();
		LoadGameMode();
		Show();
	}
	
	private void LoadStar()
	{
		// The first star slots light up and the rest up to three go dark, e.g. 2 stars gives
		// light, light, dark.
		if (star != 0){
			int index = 0;
			for (index = 0; index < star; index++){
				starObj[index].GetComponent<tk2dSprite>().SetSprite(starActive);
			}
			for (int j = index; j < 3; j++){
				starObj[j].GetComponent<tk2dSprite>().SetSprite(starDeactive);
			}
		} else {
			foreach (GameObject obj in starObj){
				obj.GetComponent<tk2dSprite>().SetSprite(starDeactive);
			}
		}
	}
	
	private void LoadGameMode()
	{
		// For example, a boss level at or below the current one becomes "icon_map_boss_active",
		// and any mode not matched below uses "def_".
		string spriteName = "icon_map_";
		if (gameMode == DLevel.GameMode.Boss){
			spriteName += "boss_";
		}
		else if (gameMode == DLevel.GameMode.Normal){
			spriteName += "normal_";
		}
		else if(gameMode == DLevel.GameMode.Protect){
			spriteName += "transport_";
		}
		else {
			spriteName += "def_";	
		}
		
		if (level <= DataManager.levelManager.GetCurrentLevel().GetLevel()) {
			spriteName += "active";
		} else {
			spriteName += "deactive";	
		}
		// The sprite and collider are fetched on first use and cached for later LoadData calls.
		if (sprite == null) {
			sprite = GetComponent<tk2dSprite>();	
		}
		if (boxCollider == null) {
			boxCollider = gameObject.GetComponent<BoxCollider>();
		}
		// Locked levels have their collider off, so their markers get no clicks.
		if (level > DataManager.levelManager.GetCurrentLevel().GetLevel()) {
			boxCollider.enabled = false;
		} else {
			boxCollider.enabled = true;
		}
		
		sprite.SetSprite(spriteName);
	}
	
	void LevelListener()
	{
		if (!MainSceneController.instance.canPlayGame) return;
		
		// During the tutorial, only level 1 at the CLOSE_SCREEN_PACK step is accepted, and that
		// click marks the tutorial done. Every other click is dropped.
		if (MainSceneController.instance.state == MainSceneController.State.TUTORIAL) {
			if (level == 1 && TutorialControler.instance.state == TutorialControler.State.CLOSE_SCREEN_PACK) {
				DataManager.character.DoneTutorial();
				LevelController.level = DataManager.levelManager.GetLevel(level);
				StoryController.iStory = 1;
				MainSceneController.instance.CloseDoor("Story");
			} 
			return;
		}
		LevelController.level = DataManager.levelManager.GetLevel(level);
		// Levels 1 and 60 open story 1 and story 2 first, and all others go straight in-game.
		if (level == 1) {
			StoryController.iStory = 1;
			MainSceneController.instance.CloseDoor("Story");
		} else if (level == 60) {
			StoryController.iStory = 2;
			MainSceneController.instance.CloseDoor("Story");
		} else {
			MainSceneController.instance.CloseDoor("Ingame");
		}
	}
	
	private void Show(){
		isUpScale = true;
	}
	private void UpScale()
	{
		if (isUpScale) {
			// Scale grows by 0.1 each frame from the zero set by Hide, so it takes about ten
			// frames. The else branch snaps it to exactly 1, which covers float overshoot.
			if (transform.localScale.x < 1) {
				transform.localScale += new Vector3(0.1f, 0.1f, 0);
			} else {
				transform.localScale = new Vector3(1, 1, 1);
				isUpScale = false;
				if (level == DataManager.levelManager.GetCurrentLevel().GetLevel()) {
					MainSceneController.instance.parentPack.ShowEffectCurrentLv(gameObject.transform.position);
				}
			}
		}
	}
		
	public void Hide()
	{
		transform.localScale = new Vector3(0,0, 1);
		isUpScale = false;
	}
}
