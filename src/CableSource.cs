/*
 * Turns this cable cell into a hole or back into floor, depending on the eye button's state. Start
 * finds the button and the player, then runs checkMakeTrap once after 0.2 s; the eye button's
 * switchCables calls checkMakeTrap again on every cable-tagged object each time it toggles.
 * findTile caches the floor tile at the same row and col, along with the sprite to restore later.
 * A trap pass drops any non-grappling player or non-flying enemy standing on the cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CableSource : TileSource {
	
	GameObject myTile;
	GameObject eyeButton;
	/// <summary>
	/// When this is null, checkMakeTrap changes nothing.
	/// </summary>
	EyeButtonSource eyeSource;

	Sprite tileSprite;
	SpriteRenderer tileRenderer;
	TileSource tileSrc;

	/// <summary>
	/// When true, the cell is a hole while the button is active; when false, it is a hole while the
	/// button is inactive.
	/// </summary>
	public bool isFollowingButton;

	public GameObject fallPrefab;
	GameObject player;
	HeroSource plSource;

	void Start () {
		eyeButton = GameObject.Find("Button");
		eyeSource = eyeButton.GetComponent<EyeButtonSource>();

		StartCoroutine("waitCheckTrap");

		player = GameObject.FindGameObjectWithTag("Player");
		if (player) {
			plSource = player.GetComponent<HeroSource>();
		}
	}

	//to find the tile where the spark is
	public void findTile () {
		GameObject[] tiles = GameObject.FindGameObjectsWithTag("Tile");
		
		foreach (GameObject tile in tiles) {
			TileSource src = tile.GetComponent<TileSource>();

			if (src.row == this.row && src.col == this.col) {
				myTile = tile;
				tileRenderer = myTile.GetComponent<SpriteRenderer>();
				tileSrc = myTile.GetComponent<TileSource>();
				// This sprite is what makeTile restores when the trap turns off.
				tileSprite = tileRenderer.sprite;

				//check if tileRenderer sprite nya sama dengan hole sprite
				if (tileSprite == tileSrc.spritesList[6]) {
					// If the tile already shows the hole sprite (index 6), a random floor sprite
					// is remembered instead. The int Random.Range excludes its upper bound, so a
					// maxRandomSprite of 4 picks from 0 to 3.
					int rand = Random.Range(0, tileSrc.maxRandomSprite);
					tileSprite = tileSrc.spritesList[rand];
				}
				break;
			}
		}
	}

	IEnumerator waitCheckTrap () {
		yield return new WaitForSeconds(0.2f);
		checkMakeTrap();
	}

	//check if the spark will be a trap or not
	public override void checkMakeTrap () {
		// The tile is looked up once and cached. If none matches, myTile stays null and the search
		// runs again on the next call.
		if (!myTile) {
			findTile();
		}

		if (eyeSource) {
			// Example: with isFollowingButton false and the button inactive, check is true and the
			// cell becomes a hole.
			bool check = (isFollowingButton == true? eyeSource.isActive : !eyeSource.isActive);
			if (check) {
				isTrap = true;
				tileSrc.makeHole();

				//kalo gambarnya masih hitam, berubah jadi cyan
				if (sRend) {
					if (sRend.sprite != spritesList[1]) {
						sRend.sprite = spritesList[1];
					}
				}
				else {
					sRend = gameObject.GetComponent<SpriteRenderer>();
				}

				// Occupants are checked only when the cell turns into a hole. Enemies are handled
				// first, then the player.
				checkEnemiesOnHole();
                checkPlayerOnHole();
			}
			else {
				isTrap = false;
				tileSrc.makeTile(tileSprite);

				if (sRend) {
					if (sRend.sprite != spritesList[0]) {
						sRend.sprite = spritesList[0];
					}
				}
				else {
					sRend = gameObject.GetComponent<SpriteRenderer>();
				}
			}
		}
	}

	// check if there are any players on the hole
	void checkPlayerOnHole() {
		if (player != null) {
            if (plSource.row == row && plSource.col == col) {
            	// A grappling player survives. Otherwise HP drops to 0, a fall effect spawns on
            	// the cell and the player object is destroyed.
            	if (plSource.isGrappling == false) {
	            	plSource.HP = 0;
	                Instantiate(fallPrefab, gameObject.transform.position, Quaternion.identity);
	                Destroy(player);
	            }
            }
        }
	}

	// check if there are any enemies on the hole
	void checkEnemiesOnHole() {
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		
		foreach (GameObject enemy in enemies) {
			HeroSource enSource = enemy.GetComponent<HeroSource>();

			if (enSource.row == this.row && enSource.col == this.col) {

				// Flying enemies pass over the hole unharmed.
				if (enSource.isFlying == false) {
                    //call effect fall
                    Instantiate(fallPrefab, gameObject.transform.position, Quaternion.identity);
					Destroy(enemy);
                }
			}
		}
	}


	/// <summary>
	/// Empty; every change comes from checkMakeTrap calls.
	/// </summary>
	void Update () {
		
	}
}
