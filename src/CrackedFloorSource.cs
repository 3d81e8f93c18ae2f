/*
 * Handles a cracked floor tile that breaks once an object has stood on it and left, or when a
 * different object steps onto it. Breaking shows the hole sprite on itself and on the floor tile
 * at the same cell and marks both as TYPE_FLOOR_HOLE. It then plays a sound, flags
 * InteractionManager with the cell so it checks for victims, and destroys itself after 0.4 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrackedFloorSource : TileSource {
	
	bool isDestroyed;
	/// <summary>
	/// Holds the id of the last object seen on the tile. A value of 0 means none yet, so the first
	/// arrival never breaks the tile.
	/// </summary>
	int prevID;

	AudioSource mySound;

	void Start () {
		if (sRend == null) {
			sRend = gameObject.GetComponent<SpriteRenderer>();
		}
		mySound = gameObject.GetComponent<AudioSource>();
	}

	public override void tileInteraction (bool isObjectOverTile) {
		
		if (!isObjectOverTile) {
			// isDestroyed stops a second break during the 0.4 s before the object is removed.
			if (objWasOnTile && !isDestroyed) {
				destroyTile();
			}
		}
		else {
			// Example: object 3 stands here, then object 5 arrives. Since 5 differs from 3 and 3
			// is not 0, the tile breaks.
			if (obj_id != prevID && prevID != 0) {
				destroyTile();
			}
			prevID = obj_id;
			objWasOnTile = true;
		}
	}

	void destroyTile () {
		sRend.sprite = spritesList[0];
		findTile();
		// TYPE_FLOOR_HOLE marks the tile as broken for movement checks.
		tileType = Board.TYPE_FLOOR_HOLE;

		if (mySound != null) {
			mySound.Play();
		}

		isDestroyed = true;
		objWasOnTile = false;

		//sent data to interaction manager that there is a broken tile
		InteractionManager.checkSomeoneIsDead = true;
		InteractionManager.checkTileRow = row;
		InteractionManager.checkTileCol = col;

		StartCoroutine("waitDestroy");
	}

	IEnumerator waitDestroy () {
		yield return new WaitForSeconds(0.4f);
		Destroy(this.gameObject);
	}

	void findTile () {
		GameObject[] tiles = GameObject.FindGameObjectsWithTag("Tile");
		foreach (GameObject tileObj in tiles) {
			TileSource tileSource = tileObj.GetComponent<TileSource>();
			if (row == tileSource.row && col == tileSource.col) {
				SpriteRenderer tileRend = tileObj.GetComponent<SpriteRenderer>();
				tileRend.sprite = spritesList[0];
				tileSource.tileType = Board.TYPE_FLOOR_HOLE;
				break;
			}
		}
	}

	void Update () {
		//mute this sound
		if (mySound != null) {
			mySound.mute = GameManagerSource.isSoundMute;
		}
	}
}
