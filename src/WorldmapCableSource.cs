/*
 * Shows a cable sprite only while the level tile it connects to is unlocked. The tile is found
 * once in Start by matching whatLevel to connectTo.
 */
using UnityEngine;

public class WorldmapCableSource : MonoBehaviour {
	public int connectTo;
	private MapLevelTile connectedSource;

	private SpriteRenderer myRend;

	// Use this for initialization
	void Start () {
		GameObject[] levelTiles = GameObject.FindGameObjectsWithTag ("levelTile");
		foreach (GameObject tile in levelTiles) {
			MapLevelTile tileSource = tile.GetComponent<MapLevelTile> ();
			if (tileSource.whatLevel == connectTo) {
				connectedSource = tileSource;
				break;
			}
		}
		myRend = gameObject.GetComponent<SpriteRenderer> ();
	}

	// Update is called once per frame
	void Update () {
		// The state is read every frame, so the cable appears once that tile sets isUnlocked in
		// initTile.
		myRend.enabled = connectedSource.isUnlocked;
	}
}
