using UnityEngine;

/// <summary>
/// The level map: shows one pack through its Pack and marks the current level. The layout is
/// wired by the scene, 12 entries a pack one after another, so pack 2 starts at index 12.
/// </summary>
public class ParentPack : MonoBehaviour {

	public Pack pack;
	public GameObject effectCurrentLv;
	public Vector3[] arrPositionLevel;
	// x is the rotation of the path to the next level, y its length.
	public Vector2[] arrRotationAndScale;

	public void ShowPack(int numPack)
	{
		// The mark comes back only if the current level is in this pack.
		effectCurrentLv.SetActive(false);
		pack.HideLevelInPack();
		int amount = DLevelManager.amountLevelInPack;
		Vector3[] positions = new Vector3[amount];
		Vector2[] rotationAndScale = new Vector2[amount];
		System.Array.Copy(arrPositionLevel, (numPack - 1) * amount, positions, 0, amount);
		System.Array.Copy(arrRotationAndScale, (numPack - 1) * amount, rotationAndScale, 0, amount);
		pack.LoadPack(numPack, positions, rotationAndScale);
		pack.LoadMapPack();
	}

	/// <summary>
	/// Keeps the mark's own depth, so it stays drawn over the map.
	/// </summary>
	public void ShowEffectCurrentLv(Vector3 position)
	{
		effectCurrentLv.transform.position = new Vector3(position.x, position.y, effectCurrentLv.transform.position.z);
		effectCurrentLv.SetActive(true);
	}
}
