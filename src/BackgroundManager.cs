/*
 * Builds a row of ground tiles at start by cloning the prefab countGround times along x and
 * parenting each clone under this object.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour {
	public GameObject groundPrefab;
	public float distanceTileGround;
	public int countGround;
	public float xStartGroundTile;

	// Use this for initialization
	void Start () {
		if ( groundPrefab != null ) {
			for (int i = 0; i < countGround; i++) {
				// Tile i sits at xStartGroundTile + distanceTileGround * i, while y, z and
				// rotation are copied from the prefab.
				GameObject groundTile = (GameObject)Instantiate (groundPrefab, new Vector3( xStartGroundTile + distanceTileGround * i, groundPrefab.transform.position.y, groundPrefab.transform.position.z), groundPrefab.transform.rotation);
				groundTile.transform.parent = transform;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
