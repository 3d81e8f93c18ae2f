using UnityEngine;

/// <summary>
/// Floor switch: stepping on it toggles isActive and makes every cable recheck its trap state.
/// </summary>
public class EyeButtonSource : TileSource {

	public bool isActive;

	AudioSource mySound;

	// Use this for initialization
	void Start () {
		sRend = gameObject.GetComponent<SpriteRenderer>();
		
		if (isActive) {
			sRend.sprite = spritesList[1];	
		}
		else {
			sRend.sprite = spritesList[0];
		}

		mySound = gameObject.GetComponent<AudioSource>();
	}

	//set the switch state
	void switched (bool switchTo) {
		isActive = switchTo;
		if (!sRend) {
			sRend = gameObject.GetComponent<SpriteRenderer>();
		}
	}

	public override void tileInteraction(bool isObjectOverTile) {
		if (isObjectOverTile) {
			//if the tile is not yet triggered
			if (!objWasOnTile) {
				// Switches only when the object is the designated enemy, or when none is
				// designated (0).
				if (obj_id == Board.enemyObjectId || Board.enemyObjectId == 0) {
				
					isActive = !isActive;
					switchCables();
				}
			}
			// Stays marked until the object leaves, so standing still never toggles again.
			objWasOnTile = true;
		}
		else {

			objWasOnTile = false;
		}
	}

	void switchCables () {
		// Needs the AudioSource; it is fetched in Start.
		mySound.Play();

		//search the cables through out the level
		GameObject[] cables = GameObject.FindGameObjectsWithTag("cable");
		
		foreach (GameObject cable in cables) {
			CableSource cableSource = cable.GetComponent<CableSource>();
			//switch this cable
			cableSource.checkMakeTrap();
		}
	}

	// Update is called once per frame
	void Update () {
		//nge-override spritenya si tilenya (ga harus tapi tetep biar ga bingung)
		if (spritesList.Length > 1) {
			if (isActive) {
				sRend.sprite = spritesList[1];	
			}
			else {
				sRend.sprite = spritesList[0];
			}
		}

		//mute this sound
		if (mySound != null) {
			mySound.mute = GameManagerSource.isSoundMute;
		}
	}
}
