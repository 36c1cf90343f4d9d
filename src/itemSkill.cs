/*
 * Fills the description, "current/max" level and name labels once at Start, using the skill that
 * the character's skill manager holds for this id.
 */
using UnityEngine;

public class ItemSkill: MonoBehaviour {

	public int id;

	public tk2dTextMesh txtDes, txtLv, txtname;
	void Start () {
		LoadSkill();
	}
	void Update () {
	
	}
	void LoadSkill()
	{
		DSkill skill = DataManager.character.GetSkillManager().GetSkillById(id);
		
		DFunction.SetText(txtDes, skill.GetDescription());		
		DFunction.SetText(txtLv, skill.GetCurrentLv() + "/" + skill.GetMaxlv());
		DFunction.SetText(txtname, skill.GetName());
		
	}
}
