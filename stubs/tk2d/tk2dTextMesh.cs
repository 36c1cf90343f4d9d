// Stands in for 2D Toolkit's tk2dTextMesh: keeps its text; Commit() builds the "mesh", which holds at most maxChars characters.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {

	public string text = "";
	public int maxChars = 16;
	public Color color = new Color(1f, 1f, 1f, 1f);
	// Host-readable: what the mesh shows since the last Commit().
	public string shownText = "";

	public void Commit() {
		shownText = text.Length > maxChars ? text.Substring(0, maxChars) : text;
	}
}
