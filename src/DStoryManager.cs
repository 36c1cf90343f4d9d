using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The frame positions of the three stories in the "story" data file, each frame an [x, y, z].
/// </summary>
public class DStoryManager {

	private List<List<Vector3>> listStory;

	public DStoryManager() {
		listStory = new List<List<Vector3>>();
		Hashtable container = (Hashtable)JsonHelper.JsonDecode(DFunction.GetJsonFromFile("story"));
		foreach (ArrayList story in (ArrayList)container["story"]) {
			List<Vector3> frames = new List<Vector3>();
			foreach (ArrayList p in story) {
				frames.Add(new Vector3(float.Parse(p[0].ToString()), float.Parse(p[1].ToString()), float.Parse(p[2].ToString())));
			}
			listStory.Add(frames);
		}
	}

	/// <summary>
	/// story is 1-based, as StoryController.iStory.
	/// </summary>
	public List<Vector3> GetListStory(int story) {
		return listStory[story - 1];
	}
}
