using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The 13 skills of the "skill" data file; ids run 1 to 13 in file order.
/// </summary>
public class DSkillManager {

	private List<DSkill> listSkill;

	public DSkillManager() {
		listSkill = new List<DSkill>();
		Hashtable container = (Hashtable)JsonHelper.JsonDecode(DFunction.GetJsonFromFile("skill"));
		foreach (Hashtable hasInfo in (ArrayList)container["skill"]) {
			listSkill.Add(new DSkill(int.Parse(hasInfo["id"].ToString()), hasInfo["name"].ToString(),
			                         hasInfo["description"].ToString(), DFunction.GetTypeBonus(int.Parse(hasInfo["typeBonus"].ToString())),
			                         float.Parse(hasInfo["numeralBonus"].ToString()), int.Parse(hasInfo["maxLv"].ToString())));
		}
	}

	public void LoadData() {
		foreach (DSkill skill in listSkill) {
			skill.GetData();
		}
	}

	public DSkill GetSkillById(int id) {
		return listSkill[id - 1];
	}

	/// <summary>
	/// Up to three different skills still below their max level, drawn at random. Slots left
	/// over are null, so the first one is null when every skill is at its max.
	/// </summary>
	public DSkill[] GetRandomSkill() {
		List<DSkill> candidates = listSkill.FindAll(skill => skill.GetCurrentLv() < skill.GetMaxlv());
		DSkill[] result = new DSkill[3];
		for (int i = 0; i < result.Length && candidates.Count > 0; i++) {
			int index = Random.Range(0, candidates.Count);
			result[i] = candidates[index];
			candidates.RemoveAt(index);
		}
		return result;
	}
}
