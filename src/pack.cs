/*
 * Lays out the level markers of one map pack. LoadPack stores each slot's position and path
 * rotation and scale, then shows the first marker at once. Update shows one more marker every 0.1
 * seconds until slot index 11 is done, so levelPack and both arrays need at least twelve entries.
 * HideLevelInPack stops the sequence and shrinks every marker.
 */
using UnityEngine;

public class Pack : MonoBehaviour {

	public int pack;
	public LevelPack[] levelPack;
	
	private tk2dSprite sprite;
	private Vector3[] arrPositionLevelInPack;
	private Vector2[] arrRotationAndScale;
	private int maxLevelInPack, countLevel;
	public bool isLoadLevelPack;
	private TimerClass timer;
	void Awake()
	{
		timer = new TimerClass();
		timer.StartTimer();
	}
	void Start () {
	
	}
	void Update () {
		WaitTimeToLoadLevelpack();
	}
	
	private void WaitTimeToLoadLevelpack()
	{
		if (isLoadLevelPack && timer.GetDeltaTime() > 0.1f) {
			// Slots 0 to 11 are shown, and after that the loading flag clears.
			if (countLevel <= 11) {
				ShowNextLevel();
				timer.ResetTimer();	
			} else {
				isLoadLevelPack = false;
			}
		}
	}
	
	public void LoadMapPack()
	{
		string map = "map" + pack;
		if (sprite == null) {
			sprite = GetComponent<tk2dSprite>();	
		}
		sprite.SetSprite(map);
	}
	
	public void LoadPack(int pack, Vector3[] arrPositionLevelInPack, Vector2[] arrRotationAndScale)
	{
		this.pack = pack;
		this.arrPositionLevelInPack = arrPositionLevelInPack;
		this.arrRotationAndScale = arrRotationAndScale;
		LoadLevelInPack();
	}
	
	private void LoadLevelInPack()
	{
		countLevel = 0;
		maxLevelInPack = pack * DLevelManager.amountLevelInPack;
		ShowNextLevel();
		timer.ResetTimer();
		isLoadLevelPack = true;
	}
	
	private void ShowNextLevel()
	{
		// Slots hold the twelve level numbers ending at maxLevelInPack, e.g. if it is 24, slot 0
		// gets 13 and slot 11 gets 24.
		levelPack[countLevel].level = maxLevelInPack - 11 + countLevel;
		levelPack[countLevel].gameObject.transform.localPosition = arrPositionLevelInPack[countLevel];
		levelPack[countLevel].LoadData(arrRotationAndScale[countLevel]);
		countLevel ++;
	}
	
	public void HideLevelInPack()
	{
		isLoadLevelPack = false;
		foreach (LevelPack obj in levelPack) {
			obj.Hide();
		}
	}
}
