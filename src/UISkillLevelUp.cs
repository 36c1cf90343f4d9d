using UnityEngine;

/// <summary>
/// Level-up popup offering up to three random skills; only one can be upgraded per showing.
/// </summary>
public class UISkillLevelUp : MonoBehaviour {

	public tk2dTextMesh[] textNames;
	public tk2dTextMesh[] textInfos;
	public tk2dTextMesh[] textPoints;
	public tk2dUIItem[] uiItems;

	private DSkill[] skills;
	private bool isUpSkill;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public bool Show()
	{
		skills = DataManager.character.GetSkillManager().GetRandomSkill();
		// A null first slot means nothing can be offered. Later slots may be null and then show
		// "None".
		if (skills[0] == null)
		{
			return false;
		}

		for(int i=0; i<textInfos.Length; i++)
		{
			if (skills[i] != null)
			{
				Common.UpdateText(textNames[i], skills[i].GetName());
				Common.UpdateText(textInfos[i], skills[i].GetDescription());
				Common.UpdateText(textPoints[i], skills[i].GetCurrentLv() + "/" + skills[i].GetMaxlv());

				switch(i)
				{
				case 0:
					// Each Show removes the slot's handler before adding it, so a slot holds one; it
					// stays from a showing where it offered a skill, and PlusSkill ignores a slot
					// that now shows "None". isUpSkill limits a showing to one upgrade.
					uiItems[i].OnClick -= ButtonPlus1Listener;
					uiItems[i].OnClick += ButtonPlus1Listener;
					break;
				case 1:
					uiItems[i].OnClick -= ButtonPlus2Listener;
					uiItems[i].OnClick += ButtonPlus2Listener;
					break;
				case 2:
					uiItems[i].OnClick -= ButtonPlus3Listener;
					uiItems[i].OnClick += ButtonPlus3Listener;
					break;
				}
			}
			else
			{
				Common.UpdateText(textInfos[i], "None");
				Common.UpdateText(textPoints[i], "0/0");
			}
		}
		isUpSkill = false;
		return true;
	}

	public void ButtonPlus1Listener()
	{
		PlusSkill(0);
	}

	public void ButtonPlus2Listener()
	{
		PlusSkill(1);
	}

	public void ButtonPlus3Listener()
	{
		PlusSkill(2);
	}

	private void PlusSkill(int slot)
	{
		// The first tap wins; later taps are ignored until the next Show resets the flag.
		if (!isUpSkill && skills[slot] != null)
		{
			MusicManager.instance.PlayAudio(MusicManager.instance.touchAudio);
			isUpSkill = true;
			
			skills[slot].UpSkillLv();
			Common.UpdateText(textPoints[slot], skills[slot].GetCurrentLv() + "/" + skills[slot].GetMaxlv());
			GameController.instance.EndUpSkillLevel();
		}
	}
}
