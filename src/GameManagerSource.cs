/*
 * Runs one puzzle level: it plays the opening gate, numbers the player and enemies, and turns the
 * positions of tagged scene objects into a 10x10 Tile grid that is copied into Board.tilesArray.
 * nextTurn moves the game through the player, trap and enemy phases. In the trap phase the traps
 * switch state and the turn moves on at once. In the enemy phase the enemies act one at a time:
 * for each one, moves and attacks are simulated with Board.applyMove and scored with
 * checkTileScore, and the best end tile is replayed through MovementSource. Every phase change
 * also starts two delayed checks for victory or loss, and either one can bring up the end board,
 * its buttons, the hero animation and one star per remaining HP.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DigitalRuby.Tween;
using Spine.Unity;

public class GameManagerSource : MonoBehaviour {

	/// <summary>
	/// Grid origin and cell size used to turn world positions into cells: row = |y - 12| / 2.4 and
	/// col = (x + 7.2) / 2.4, so x = 0, y = 7.2 maps to row 2, col 3.
	/// </summary>
	static public float startingTileX = -7.2f;
	static public float startingTileY = 12.0f;
	static public float snapX = 2.4f;
	static public float snapY = 2.4f;

	/// <summary>
	/// Holds "player", "trap" or "enemy", and nextTurn keeps Board.currentOrder set to the matching
	/// constant.
	/// </summary>
	public string order = "";
	public bool isOver = false;
	public bool isWin = false;
	public int turn = 0;
	public GameObject settingBoard;
	public GameObject gatePrefab;

	public GameObject endGameBackButton;
	public GameObject endGameTile;
	public GameObject endHeroAnimation;

	public GameObject starPrefab;
	public GameObject starBlankPrefab;

	public GameObject blackScreenPrefab;

	public AudioClip victorySFX;
	private GameObject endBoard;

	private GameObject player;
	private HeroSource playerSource;
	private GameObject move;
	private MovementSource moveSource;
	/// <summary>
	/// Set to 1 in Start. showEndScreen declares its own local of the same name, so this field is
	/// not changed there.
	/// </summary>
	public static int curLevel;


	/// <summary>
	/// Indexed [row][col]. Start replaces it with Board.makeEmptyArray, and each rescan replaces it
	/// with a clone of Board.tilesArray.
	/// </summary>
	public Tile[][] tilesArray = new Tile[10][];
	/// <summary>
	/// Reset to 0 when the enemy phase starts and raised once for each enemy that takes a non-bomb
	/// action.
	/// </summary>
	private int enemyHasMoveCount = 0;
	/// <summary>
	/// True for the whole enemy phase, and it makes nextTurn advance to the next enemy instead of
	/// changing the phase.
	/// </summary>
	private bool isEnemyMoving = false;
	/// <summary>
	/// Index into the array returned by FindGameObjectsWithTag("Enemy"). It starts at -1 and is
	/// raised before each use, so the first enemy handled is index 0.
	/// </summary>
	private int enemyMovingIdx;

	public static bool isPaused = false;

	/// <summary>
	/// Cleared before each attack is scored and set by checkTileScore when a fall during that
	/// attack lies between the enemy and the tile that was attacked.
	/// </summary>
	private bool moveThroughHole = false;

	private GameObject bgmObject;
	private AudioSource bgmAudio;

	public bool isTutorial;
	private TutorialManager tutSource;

	private GameObject stgObject;
	private Text stgText;

	/// <summary>
	/// These static mute flags are read in Update for the music and when end-screen and star sounds
	/// are played.
	/// </summary>
	public static bool isMusicMute = false;
	public static bool isSoundMute = false;

	public GameObject blackScreenLower;
	public GameObject blackScreenUpper;

	// Use this for initialization
	void Start () {
		// Runs before openGate so the stage label already exists and is hidden when the gate
		// tween's completion turns it on.
		changeStageText();
		openGate ();

		order = "player";
		Board.currentOrder = Board.ORDER_PLAYER;
		curLevel = 1;
		// Must come before scanLevel, because the occupant scans copy objID into each tile's ob
		// field.
		giveObjectID ();
		// Builds the grid from an empty array, then stores a clone in Board.tilesArray, which
		// later rescans start from.
		tilesArray = Board.makeEmptyArray ();
		scanLevel ();
		Board.tilesArray = Board.cloneTiles (tilesArray);

		// Find Background
		bgmObject = GameObject.Find ("BGM_object");
		// Kept so that Update can apply isMusicMute to the background music every frame.
		bgmAudio = bgmObject.GetComponent<AudioSource> ();

		Application.targetFrameRate = 60;

		// Black Screen
		createBlackScreens ();

		if (isTutorial) {
			tutSource = GetComponent<TutorialManager> ();
		}
	}

	/// <summary>
	/// Each overlay is created at (4, 4, 0), and only if its prefab is assigned.
	/// </summary>
	private void createBlackScreens () {
		if (blackScreenLower != null) {
			Vector3 pos = new Vector3 (4, 4, 0);
			Instantiate (blackScreenLower, pos, Quaternion.identity);
		}

		if (blackScreenUpper != null) {
			Vector3 pos = new Vector3 (4, 4, 0);
			Instantiate (blackScreenUpper, pos, Quaternion.identity);
		}
	}

	/// <summary>
	/// The stage number is the build index minus 2, so a scene at build index 5 shows "Stage 3".
	/// The label stays hidden until the gate has opened.
	/// </summary>
	private void changeStageText () {
		stgObject = GameObject.Find ("Stage");
		if (stgObject) {
			Scene curScene = SceneManager.GetActiveScene ();
			int theStage = curScene.buildIndex - 2;
			String text = "Stage " + theStage;
			stgText = stgObject.GetComponent<Text> ();
			stgText.text = text;
			stgText.enabled = false;
		}
	}

	/// <summary>
	/// The gate appears at (3.6, -1) at scale 1.8 and rises to y 45 over 0.5 s. On completion it
	/// reveals the stage label and destroys itself. Without a prefab the label stays hidden.
	/// </summary>
	private void openGate () {
		if (gatePrefab) {
			GameObject gate = Instantiate (gatePrefab, new Vector3 (3.6f, -1f, 0), Quaternion.identity);
			Vector3 scale = new Vector3 (1.8f, 1.8f, 0);
			gate.transform.localScale = scale;
			Vector3 toValue = new Vector3 (3.6f, 45, 0);
			float duration = 0.5f;

			gate.Tween ("gateOpen", gate.transform.position, toValue, duration, TweenScaleFunctions.Linear, t => {
							gate.transform.position = t.CurrentValue;
					}, t => {
						if (stgText) {
							stgText.enabled = true;
						}
						Destroy(gate);
					});
		}
	}


	/// <summary>
	/// Makes a 10x10 copy by calling clone on every tile. The source needs 10 non-null rows with 10
	/// non-null tiles each, or the clone call throws.
	/// </summary>
	public Tile[][] cloneTiles(Tile[][] tiles) {
		Tile[][] newTiles = new Tile[10][];

		for (int row = 0; row < 10; row++) {
			Tile[] newRow = new Tile[10];

			for (int col = 0; col < 10; col++) {
				Tile tile = tiles[row][col];
				newRow[col] = tile.clone();
			}
			newTiles[row] = newRow;
		}

		return newTiles;
	}

	/// <summary>
	/// The player gets objID 1 and the enemies get 2, 3, 4 and so on in the order
	/// FindGameObjectsWithTag returns them. A Player-tagged object with a HeroSource is required.
	/// </summary>
	void giveObjectID () {
		player = GameObject.FindGameObjectWithTag ("Player");
		playerSource = player.GetComponent<HeroSource> ();
		playerSource.objID = 1;

		GameObject[] enemyArray = GameObject.FindGameObjectsWithTag ("Enemy");
		for (int i = 0; i < enemyArray.Length; i++) {
			GameObject enemyObject = enemyArray[i];
			HeroSource eSource = enemyObject.GetComponent<HeroSource> ();
			eSource.objID = i + 2;
		}
	}

	/// <summary>
	/// Each object of the tag is placed on a cell from its position. With checkingTile the cell's
	/// terrain fields are written from TileSource, so every such object needs one. Without it, only
	/// the occupant id and enemy flags come from HeroSource or enemySource.
	/// </summary>
	void scanObjects (string tagName, Boolean checkingTile = true) {
		GameObject[] targetListArray = GameObject.FindGameObjectsWithTag (tagName);
		foreach (GameObject targetObject in targetListArray) {
			TileSource tSource = targetObject.GetComponent<TileSource> ();
			SpriteRenderer spRenderer = targetObject.GetComponent<SpriteRenderer> ();
			HeroSource pSource = targetObject.GetComponent<HeroSource> ();
			enemySource eSource = targetObject.GetComponent<enemySource> ();

			// Rounding absorbs small offsets: y = 2.5 gives |2.5 - 12| / 2.4 = 3.96, which becomes
			// row 4.
			float row = Mathf.Abs (targetObject.transform.position.y + (startingTileY * -1)) / snapY;
			float col = (targetObject.transform.position.x + (startingTileX * -1)) / snapX;

			if (tSource) {
				tSource.row = Mathf.RoundToInt (row);
				tSource.col = Mathf.RoundToInt (col);

				// Sorting by row makes tiles further down the grid draw over the ones above them.
				spRenderer.sortingOrder = tSource.row;
			}


			if (pSource) {
				pSource.row = Mathf.RoundToInt (row);
				pSource.col = Mathf.RoundToInt (col);
			}


			if (eSource) {
				eSource.row = Mathf.RoundToInt (row);
				eSource.col = Mathf.RoundToInt (col);
			}

			float posX = targetObject.transform.position.x;
			float posY = targetObject.transform.position.y;

			// Terrain writes clear ob and the special type. For this reason the occupant scans,
			// which pass false, must come after every terrain scan in scanLevel.
			if (checkingTile == true) {
			
				tilesArray[tSource.row][tSource.col].row = tSource.row;
				tilesArray[tSource.row][tSource.col].col = tSource.col;
				tilesArray[tSource.row][tSource.col].x = posX;
				tilesArray[tSource.row][tSource.col].y = posY;
				tilesArray[tSource.row][tSource.col].type = tSource.tileType;
				tilesArray[tSource.row][tSource.col].ob = 0;
				tilesArray[tSource.row][tSource.col].enemySpecialType = string.Empty;

				// Trap cables are recorded as holes here.
				if (tagName == "cable" && tSource.isTrap == true) {
					tilesArray[tSource.row][tSource.col].type = Board.TYPE_FLOOR_HOLE;
				}

			} else {
				
				if (pSource) {
					tilesArray[pSource.row][pSource.col].ob = pSource.objID;
				}

				// If an enemy is both flying and a deflector, the deflector value is written last
				// and stays.
				if (eSource) {
					tilesArray[eSource.row][eSource.col].ob = eSource.objID;
					tilesArray[eSource.row][eSource.col].enemySpecialType = string.Empty;
					if(eSource.isFlying == true){
						tilesArray[eSource.row][eSource.col].enemySpecialType = Tile.SPECIAL_FLYING;
					}
					if(eSource.isDeflect == true){
						tilesArray[eSource.row][eSource.col].enemySpecialType = Tile.SPECIAL_DEFLECTOR;
					}
				}
			}
		}
	}

	/// <summary>
	/// Walls at or below the top row go into the grid with only row, col and type, and are moved to
	/// z = 1 with a sorting order of row + 1. Walls above the grid only get row and col on their
	/// TileSource.
	/// </summary>
	void scanWalls () {
		GameObject[] wallListArray = GameObject.FindGameObjectsWithTag ("wall");
		foreach (GameObject wallObject in wallListArray) {
			TileSource tSource = wallObject.GetComponent<TileSource> ();
			SpriteRenderer spRenderer = wallObject.GetComponent<SpriteRenderer> ();

			float row = Mathf.Abs (wallObject.transform.position.y + (startingTileY * -1)) / snapY;
			float col = (wallObject.transform.position.x + (startingTileX * -1)) / snapX;

			tSource.row = Mathf.RoundToInt (row);
			tSource.col = Mathf.RoundToInt (col);

			if(wallObject.transform.position.y <= startingTileY) {
				float posX = wallObject.transform.position.x;
				float posY = wallObject.transform.position.y;
				float moveZ = 1;

				wallObject.transform.position = new Vector3(posX, posY, moveZ);
				spRenderer.sortingOrder = tSource.row + 1;

				tilesArray[tSource.row][tSource.col].row = tSource.row;
				tilesArray[tSource.row][tSource.col].col = tSource.col;
				tilesArray[tSource.row][tSource.col].type = tSource.tileType;
			}
		}
	}

	/// <summary>
	/// get trap cable, yang fungsinya untuk mengganti ground jadi trip cable
	/// </summary>
	public void scanCableTrap () {
		// Reads the row and col that scanObjects already stored on each cable's TileSource, so it
		// only gives correct cells after a scan. Trap cables that scanObjects recorded as holes
		// are changed to TYPE_CABLE.
		GameObject[] cableListArray = GameObject.FindGameObjectsWithTag ("cable");
		foreach (GameObject cableObject in cableListArray) {
			TileSource tSource = cableObject.GetComponent<TileSource>();
			int row = tSource.row;
			int col = tSource.col;

			if(tSource.isTrap == true) {
				tilesArray[row][col].type = Board.TYPE_CABLE;
			}
			
		}
	}

	/// <summary>
	/// Tags that share a cell overwrite each other in this order, so later terrain tags win.
	/// Occupants come last so they are not cleared.
	/// </summary>
	public void scanLevel () {
		scanObjects ("Tile");
		scanWalls ();
		scanObjects ("trap");
		scanObjects ("button");
		scanObjects ("cable");
		scanObjects ("teleporter");
		scanObjects ("grapling");
		scanObjects ("enemyBomb", false);
		scanObjects ("Player", false);
		scanObjects ("Enemy", false);
	}

	/// <summary>
	/// Phases cycle player, trap, enemy, player, with Board.currentOrder ORDER_PLAYER, ORDER_TRAP,
	/// ORDER_ENEMY. While enemies are still acting, each call moves the next enemy instead of
	/// changing phase.
	/// </summary>
	public void nextTurn () {
		if (order == "enemy" && isEnemyMoving == true) {
			moveNextEnemy ();
		} else {
			// Every phase change, including the change into the trap or enemy phase, removes the
			// player's markers and starts the end checks.
			playerSource.destroyMarker ();
			checkEndGame ();

			// Berubah order
			if (order == "player") {
				if (isTutorial) {
					tutSource.tutorialHandReappear ();
				}

				playerSource.isMoving = false;
				order = "trap";
				Board.currentOrder = Board.ORDER_TRAP;
			} else if (order == "trap") {
				order = "enemy";
				Board.currentOrder = Board.ORDER_ENEMY;
			} else if (order == "enemy") {
				order = "player";
				Board.currentOrder = Board.ORDER_PLAYER;
			}

			// The MoveManager object is looked up once, on the first phase change, and kept.
			if (!move) {
				move = GameObject.Find("MoveManager");
				moveSource = move.GetComponent<MovementSource>();
			}

			// With no enemies on the board, one call goes from trap to enemy and back to player:
			// processTrapTurn calls nextTurn, and moveNextEnemy finds index 0 >= 0 and calls
			// nextTurn again.
			if (order == "player") {
				rescanLevelOnTurn ();
			} else if (order == "enemy") {
				processEnemyTurn ();
			} else if (order == "trap") {
				processTrapTurn ();
			}
		}
	}

	/// <summary>
	/// Every trap object switches state, then the grid is rescanned and the turn moves straight on
	/// to the enemy phase.
	/// </summary>
	private void processTrapTurn () {
		GameObject[] trapArray = GameObject.FindGameObjectsWithTag("trap");
		foreach (GameObject trap in trapArray) {
			TrapSource trapSource = trap.GetComponent<TrapSource>();
			if (trapSource) {
				trapSource.changeOnState ();
			}
		}
		rescanLevelOnTurn ();
		nextTurn ();
	}

	/// <summary>
	/// Handles only the first bomb enemy that has not yet moved. When its countdown reaches 0,
	/// enemyMovingIdx is lowered so that the next moveNextEnemy ends up on the same index again.
	/// </summary>
	private void processEnemyBomb () {
		GameObject[] enemyArray = GameObject.FindGameObjectsWithTag ("Enemy");
		foreach (GameObject enemy in enemyArray) {
			EnemyBombSource ebSource = enemy.GetComponent<EnemyBombSource> ();
			if (ebSource && ebSource.isBomb && !ebSource.hasMove) {
				ebSource.bombCountDown--;
				if(ebSource.bombCountDown <= 0){
					enemyMovingIdx--;
				}
				ebSource.checkExplode ();
				ebSource.hasMove = true;
				break;
			}
		}
	}

	private void processEnemyTurn () {
		isEnemyMoving = true;
		enemyHasMoveCount = 0;
		enemyMovingIdx = -1;
		markEnemiesNotMove ();
		moveNextEnemy ();
	}

	/// <summary>
	/// The rebuild starts from Board's stored grid, lays the current scene positions over it, and
	/// stores a new clone back into Board.
	/// </summary>
	private void rescanLevelOnTurn () {
		tilesArray = cloneTiles (Board.tilesArray);
		scanLevel ();
		Board.tilesArray = Board.cloneTiles (tilesArray);
	}

	/// <summary>
	/// The rescan comes first so each enemy plans against the positions left by the enemy before
	/// it. The enemy array is fetched again on every call, so its length can change during the
	/// phase.
	/// </summary>
	private void moveNextEnemy () {
		rescanLevelOnTurn ();
		enemyMovingIdx++;

		GameObject[] enemyArray = GameObject.FindGameObjectsWithTag ("Enemy");
		if (enemyMovingIdx >= enemyArray.Length) {
			isEnemyMoving = false;
			nextTurn ();
		} else {
			moveEnemy ();
		}
	}

	List<Tile> checkAttackPos (int row, int col, EnemyActions actionSource) {
		Tile[][] allTiles = Board.tilesArray;
		return Board.getMoveList(allTiles, row, col, actionSource, (int)actionSource.attackType);
	}

	/// <summary>
	/// Scores each step of a simulated outcome. Later checks overwrite earlier ones, so for a placed
	/// bomb the final-step 0 is replaced by 300. A step is scored at its destination, except a
	/// teleport when attacking (its from tile) and a haul grab (one tile past the destination in the
	/// direction of travel).
	/// </summary>
	List<PointsData> checkTileScore (int i, int tileResultLength, List< List< Dictionary<string, int[]> > > tileResult, bool isAttack = false, Tile attackTile = null) {
		List<PointsData> result = new List<PointsData> ();
		for (int a = 0; a < tileResultLength; a++) {
			List< Dictionary<string, int[]> > innerTileResult = tileResult [a];

			for (int b = 0; b < innerTileResult.Count; b++) {
				Dictionary<string, int[]> data = innerTileResult [b];

				// Each step dictionary holds "action", "to", "from" and "target" arrays. Steps
				// that match none of the actions below keep the starting score of a new
				// PointsData.
				int attackType =  data ["action"][0];
				int toRow =  data ["to"][0];
				int toCol =  data ["to"][1];
				int fromRow =  data ["from"][0];
				int fromCol =  data ["from"][1];

				PointsData pointsData = new PointsData ();
				pointsData.row = toRow;
				pointsData.col = toCol;

				int obTarget =  data ["target"][0];

				// A fall scores -200. When an attack tile is given, it also sets moveThroughHole
				// if that tile lies beyond the destination on the same row or column.
				if (attackType == Board.ACTION_FALL) {
					if (attackTile != null) {
						if (fromRow == toRow) {
							if (fromCol < toCol && attackTile.col > toCol) {
								moveThroughHole = true;
							}
							
							if (fromCol > toCol && attackTile.col < toCol) {
								moveThroughHole = true;
							}
						}

						if (fromCol == toCol) {
							if (fromRow < toRow && attackTile.row > toRow) {
								moveThroughHole = true;
							}
							
							if (fromRow > toRow && attackTile.row < toRow) {
								moveThroughHole = true;
							}
						}
					}

					pointsData.points = -200;
				}

				if (isAttack == true) {
					if (a == tileResultLength - 1) {
						pointsData.points = 300;

						if (attackType == Board.ACTION_PLACE_BOMB || attackType == Board.ACTION_HAUL) {
							pointsData.points = 0;
						}
					}

					if (attackType == Board.ACTION_TELEPORT) {
						pointsData.row = fromRow;
						pointsData.col = fromCol;
						pointsData.points = 100;
					}
				}


				// A grab is scored one cell past its destination: going from (2,1) to (2,4)
				// records (2,5).
				if (attackType == Board.ACTION_HAUL_GRAB) {
					if (fromRow == toRow) {
						if (fromCol < toCol) {
							pointsData.col += 1;
						}
						if (fromCol > toCol) {
							pointsData.col -= 1;
						}
					}

					if (fromCol == toCol) {
						if (fromRow < toRow) {
							pointsData.row += 1;
						}
						if (fromRow > toRow) {
							pointsData.row -= 1;
						}
					}

					pointsData.points = 400;
				}


				if (attackType == Board.ACTION_FIREBALL_HIT_ENEMY) {
					pointsData.points = 400;
				}

				// Hurting the enemy that is being planned (Board.enemyObjectId) scores -100.
				// Hurting anyone else scores 300.
				if (attackType == Board.ACTION_HURT) {
					if(obTarget == Board.enemyObjectId){
						pointsData.points = -100;
					} else {
						pointsData.points = 300;
						Debug.Log("pemain terluka");
					}
				}

				if (attackType == Board.ACTION_FIREBALL_DISAPPEAR && obTarget != Board.enemyObjectId) {
					pointsData.points = 300;
				}

				if (attackType == Board.ACTION_TELEPORT) {
					pointsData.actionType = Board.ACTION_TELEPORT;
				}

				if (attackType == Board.ACTION_PLACE_BOMB) {
					pointsData.points = 300;
				}

				result.Add (pointsData);
			}
		}

		return result;
	}

	/// <summary>
	/// Only for pushers and pullers: this finds the farthest attack tile in each direction. Slot 0
	/// holds the largest column on the enemy's row and slot 2 the smallest. Slot 1 holds the
	/// largest row in the enemy's column and slot 3 the smallest. With attack tiles at columns 4, 5
	/// and 6 to the right, slot 0 becomes column 6. A direction with no tile keeps its seed tile.
	/// Other attack types get an empty list.
	/// </summary>
	List<Tile> getPusherMaxRange ( EnemyActions eActionSource, enemySource eSource, List<Tile> listAttack) {
		List<Tile> output = new List<Tile> ();

		if (eActionSource.attackType == EnemyAttack.pusher || eActionSource.attackType == EnemyAttack.puller) {
			Tile rightTile = new Tile ();
			Tile leftTile = new Tile ();
			Tile upTile = new Tile ();
			Tile downTile = new Tile ();

			rightTile.col = eSource.col;
			leftTile.col = eSource.col;
			upTile.row = eSource.row;
			downTile.row = eSource.row;

			output.Add (rightTile);
			output.Add (upTile);
			output.Add (leftTile);
			output.Add (downTile);


			for (int i = 0; i < listAttack.Count; i++) {
				Tile t = listAttack [i];
				if (t.row == eSource.row) {
					if (t.col > output [0].col) {
						output [0] = t; 
					}

					if (t.col < output [2].col) {
						output [2] = t; 
					}
				}

				if (t.col == eSource.col) {
					if (t.row < output [3].row) {
						output [3] = t; 
					}

					if (t.row > output [1].row) {
						output [1] = t; 
					}
				}
			}
		}

		return output;
	}

	/// <summary>
	/// Four attack types are mapped to their own marker type, and any other type is passed through
	/// as it is. Markers are made for every tile, then all of them except the one on targetTile are
	/// destroyed.
	/// </summary>
	private void createEnemyMarker (int type, List<Tile> posMoves, HeroSource eSource, Tile targetTile) {
		int markerType = type;
		switch (type) {
		case (int)EnemyAttack.pusher:
			markerType = 0;
			break;

		case (int)EnemyAttack.specialNoRange:
			markerType = 1;
			break;

		case (int)EnemyAttack.grapling:
			markerType = 5;
			break;

		case (int)EnemyAttack.soldier:
			markerType = 4;
			break;
		}

		List<GameObject> markers = eSource.createMarker (markerType, posMoves);
		
		for (int j = 0; j < markers.Count; j++) {
			GameObject marker = markers [j];
			PlayerMarkerSource pSource = marker.GetComponent<PlayerMarkerSource>();
			
			if (pSource.row != targetTile.row || pSource.col != targetTile.col) {
				Destroy(marker);
			}
		}
	}

	void moveEnemy () {
		GameObject[] enemyArray = GameObject.FindGameObjectsWithTag ("Enemy");
		GameObject enemy = enemyArray[enemyMovingIdx];
		enemySource eSource = enemy.GetComponent<enemySource> ();
		EnemyActions actionSource = enemy.GetComponent<EnemyActions> ();
		// Set before scoring so a hurt and a fireball's end can tell a hit on this enemy itself
		// from a hit on someone else.
		Board.enemyObjectId = eSource.objID;

		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		// Stays at -1 when there is no player, so no attack tile matches.
		int playerRow = -1, playerCol = -1;

		if (player) {
			HeroSource pSource = player.GetComponent<HeroSource>();
			playerRow = pSource.row;
			playerCol = pSource.col;
		}

		// An enemy that has already moved or has no HP left is skipped.
		if (!eSource.hasMove && eSource.HP > 0) {

			// positions
			Tile[][] positions = Board.tilesArray;
			Vector2 startingEnemy = new Vector2 ();
			startingEnemy.x = eSource.col;
			startingEnemy.y = eSource.row;

			// Action properties
			bool isPlayerAttacked = false;
			Vector2 pusherMaxRange = new Vector2 ();

			List<Tile> posAttacks = checkAttackPos (eSource.row, eSource.col, actionSource);
			List<Tile> posMoves = searchPosMove (eSource.col, eSource.row, Board.ACTION_MOVE, actionSource);

			List<PointsData> allPointsData = new List<PointsData> ();
			List<PointsData> tempPointsData = new List<PointsData> ();

			// move
			for (int j = 0; j < posMoves.Count; j++) {
				Tile moveTile = posMoves [j];
				Vector2 moveTileV = new Vector2 (moveTile.col, moveTile.row);

				List< List< Dictionary<string, int[]> > > tileResult = Board.applyMove (positions, Board.ACTION_MOVE, startingEnemy, moveTileV);
				int tileResultLength = tileResult.Count;
				tempPointsData = checkTileScore (j, tileResultLength, tileResult);
				allPointsData.AddRange(tempPointsData.ToArray());
			}

			List<Tile> pusherMaxTiles = getPusherMaxRange (actionSource, eSource, posAttacks);


			// attack
			for (int j = 0; j < posAttacks.Count; j++) {
				Tile tile = posAttacks [j];

				if (tile.row == playerRow && tile.col == playerCol) {
					Tile oldTile = tile;
					isPlayerAttacked = true;


					// synchronize target player
					if (actionSource.attackType == EnemyAttack.pusher || actionSource.attackType == EnemyAttack.puller) {
						if (tile.row == eSource.row) {
							if (tile.col > eSource.col) {
								// Right
								tile = pusherMaxTiles[0];
							}
							
							if (tile.col < eSource.col) {
								// Left
								tile = pusherMaxTiles[2];
							}
						}
						
						if(tile.col == eSource.col) {
							if (tile.row < eSource.row) {
								// Down
								tile = pusherMaxTiles[3];
							}
							
							if (tile.row > eSource.row) {
								// Up
								tile = pusherMaxTiles[1];
							}
						}

						pusherMaxRange.x = tile.col;
						pusherMaxRange.y = tile.row;
					}


					Vector2 attackTile = new Vector2 (tile.col, tile.row);
					List< List< Dictionary<string, int[]> > > tileResult = Board.applyMove (positions, (int)actionSource.attackType, startingEnemy, attackTile);
					int tileResultLength = tileResult.Count;

					moveThroughHole = false;
					tempPointsData = checkTileScore (j, tileResultLength, tileResult, isPlayerAttacked, oldTile);
					// If a push carries the player over a hole, its score and marker are dropped.
					// isPlayerAttacked stays true, so the attack type is still used below.
					if (actionSource.attackType == EnemyAttack.pusher && moveThroughHole == true) {
						break;
					}
					createEnemyMarker ((int)actionSource.attackType, posAttacks, eSource, tile);

					allPointsData.AddRange (tempPointsData.ToArray ());
					break;
				}
			}


			// right the best decision
			int moveActionType = Board.ACTION_MOVE;
			PointsData bestPoint = new PointsData ();
			List<PointsData> bestChoice = new List<PointsData> ();
			for (int n = 0; n < allPointsData.Count; n++) {
				PointsData pointsData = allPointsData [n];
				// The first entry sets the starting position. When a score is higher than the
				// stored one, it is stored with its index added: -200 at n = 0 and then 300 at n =
				// 3 stores 303, so a later 300 does not count as a tie.
				if (n == 0) {
					bestPoint.row = pointsData.row;
					bestPoint.col = pointsData.col;
				}

				if (pointsData.points > bestPoint.points) {
					bestPoint.points = pointsData.points + n;
					bestPoint.row = pointsData.row;
					bestPoint.col = pointsData.col;
				} else if (pointsData.points == bestPoint.points) {
					bestChoice.Add (pointsData);
					int randomIdx = UnityEngine.Random.Range (0, bestChoice.Count);
					PointsData choosenBestChoice = bestChoice[randomIdx];

					bestPoint.points = choosenBestChoice.points;
					bestPoint.row = choosenBestChoice.row;
					bestPoint.col = choosenBestChoice.col;
					moveActionType = choosenBestChoice.actionType;
				}
			}

			int endTileRow = bestPoint.row;
			int endTileCol = bestPoint.col;

			// Once the player is attacked, the action is the attack type no matter which tile was
			// chosen.
			if (isPlayerAttacked == true) {
				moveActionType = (int)actionSource.attackType;
					
			}

			// For a strike the end point becomes the farthest tile found, unless the push passes the
			// hole. The action is then carried out as a move.
			if (moveActionType == Board.ACTION_STRIKE) {
				if(moveThroughHole == false) {
					endTileRow = (int)pusherMaxRange.y;
					endTileCol = (int)pusherMaxRange.x;
				}
				moveActionType = Board.ACTION_MOVE;
			}
			
			// These attack types are carried out as the actions they stand for in Board.applyMove.
			if (moveActionType == Board.ACTION_EXPLODER) {
				moveActionType = Board.ACTION_THROW_BOMB;
			}

			if (moveActionType == Board.ACTION_ENEMY_TELEPORTER) {
				moveActionType = Board.ACTION_ENEMY_TELEPORT_2;
			}

			// no choice
			if(posMoves.Count == 0){
				endTileRow = eSource.row;
				endTileCol = eSource.col;
			}

			// ignore kalo bomb
			if (actionSource.attackType != EnemyAttack.specialBomb) {
				Debug.Log ("awal posisi musuh (" + eSource.row + ", " + eSource.col + "). tujuan musuh (" + endTileRow + ", " + endTileCol + "). actionType = " + moveActionType + ", objID = " + eSource.objID);
				Vector2 endTile = new Vector2 (endTileCol, endTileRow);
				// The chosen action is applied to the Board grid and then animated. An empty
				// result calls nextTurn, which goes straight to the next enemy because
				// isEnemyMoving is still set.
				List< List< Dictionary<string, int[]> > > tileResult = Board.applyMove (positions, moveActionType, startingEnemy, endTile);
				eSource.hasMove = true;
				enemyHasMoveCount++;

				if (tileResult.Count > 0) {
					moveSource.moveCharacter (tileResult, enemy);	
				} else {
					nextTurn();
				}
			} else {
				// Bomb enemies never move: their countdown is handled and the loop goes on to the
				// next enemy.
				processEnemyBomb ();
				moveNextEnemy ();
			}
		} else {
			moveNextEnemy ();
		}
	}

	/// <summary>
	/// Bomb enemies get an empty list, which leads moveEnemy into its no-choice case.
	/// </summary>
	private List<Tile> searchPosMove (int eCol, int eRow, int eAction, EnemyActions eActions) {
		Tile[][] allTiles = Board.tilesArray;
		Vector2 vStartPos = new Vector2 (eCol, eRow);
		List<Tile> posMoves = new List<Tile>();

		if (eActions.attackType != EnemyAttack.specialBomb) {
			posMoves = Board.getMovementList(allTiles, eAction, vStartPos, eActions);
		}

		return posMoves;
	}

	private void markEnemiesNotMove () {
		GameObject[] enemyArray = GameObject.FindGameObjectsWithTag ("Enemy");
		foreach (GameObject enemy in enemyArray) {
			enemySource eSource = enemy.GetComponent<enemySource> ();
			eSource.hasMove = false;
		}
	}

	/// <summary>
	/// Both checks are started by name and wait 0.4 s. The first one to find an end sets isOver,
	/// which stops the other from ending the game a second time.
	/// </summary>
	public void checkEndGame () {
		StartCoroutine ("checkVictoryCondition");
		StartCoroutine ("checkLoseCondition");
	}

	/// <summary>
	/// Plays the player's Jump animation once, and looks up its SkeletonAnimation the first time it
	/// is needed.
	/// </summary>
	private void playerEndGameJump () {
		if (player == null) { //for debug scene only
			return;
		}
		if (playerSource.spineAnimation == null) {
			playerSource.spineAnimation = player.GetComponent<SkeletonAnimation> ();
		}
		playerSource.spineAnimation.loop = false;
		playerSource.spineAnimation.AnimationName = "Jump";
	}

	IEnumerator checkVictoryCondition () {
		yield return new WaitForSeconds (0.4f);
		GameObject[] enemyList = GameObject.FindGameObjectsWithTag ("Enemy");
		if (enemyList.Length == 0 && isOver == false) {
			endGame (true);
		}
	}

	/// <summary>
	/// Loss happens when there is no Player-tagged object or the first one found has HP 0 or less.
	/// </summary>
	IEnumerator checkLoseCondition () {
		yield return new WaitForSeconds (0.4f);
		if (isOver == false) {
			GameObject[] playerList = GameObject.FindGameObjectsWithTag ("Player");
			if (playerList.Length == 0) {
				endGame (false);
			} else {
				GameObject playerObject = playerList [0];
				HeroSource pSource = playerObject.GetComponent<HeroSource> ();
				if (pSource.HP <= 0) {
					endGame (false);
				}
			}
		}
	}

	void endGame (bool playerWin) {
		isOver = true;
		isWin = playerWin;

		if (playerWin) {
			playerEndGameJump ();
		}

		showEndScreen (isWin);
	}

	/// <summary>
	/// Moves the named label to z = 0 and shows it. Nothing happens if the label is not found.
	/// </summary>
	private void showEndText (string name) {
		GameObject textObject = GameObject.Find (name);
		if (textObject) {
			Vector3 currentPos = textObject.transform.position;
			textObject.transform.position = new Vector3 (currentPos.x, currentPos.y, 0f);
			Text text = textObject.GetComponent<Text> ();
			text.enabled = true;
		}
	}

	/// <summary>
	/// A win is saved under the build index minus 3, so build index 3 (shown as Stage 1) is saved
	/// as level 0. Scenes below that save nothing.
	/// </summary>
	private void showEndScreen (bool isWin) {
		if (isWin) {
			Scene curScene = SceneManager.GetActiveScene ();
			int curLevel = curScene.buildIndex - 3;
			if (curLevel >= 0) {
				Data.recordWinData (curLevel, playerSource.HP);
			}
		}


		// turun labelnya
		if (stgObject) {
			stgText.enabled = false;
		}

		// The board drops from y 30 to y 8 over 0.8 s. It then creates back and replay buttons,
		// plus a next button on a win, which start at y -21 and stop at y -11.
		endBoard = Instantiate (settingBoard, new Vector3 (3.7f, 30, 0), Quaternion.identity);
		Vector3 toValue = new Vector3 (3.8f, 8f, 0);
		float duration = 0.8f;

		Vector3 posBack = new Vector3 (2f, 0, 0);
		Vector3 backScale = new Vector3 (1.8f, 1.8f, 0);
		GameObject endScreen = Instantiate (blackScreenPrefab, posBack, Quaternion.identity);
		endScreen.transform.localScale = backScale;

		endBoard.Tween ("endBoard", endBoard.transform.position, toValue, duration, TweenScaleFunctions.QuarticEaseOut, t => {
			endBoard.transform.position = t.CurrentValue;
		}, t => {
			GameObject backButton = Instantiate (endGameBackButton, new Vector3 (-3.15f, -21, 0), Quaternion.identity);
			EndGameButton backSource = backButton.GetComponent<EndGameButton>();
			backSource.stopPosition = new Vector3 (-3.15f, -11, 0);
			backSource.ID = 1;
			backSource.buttonType = EndGameButton.TYPE_BACK;

			GameObject replayButton = Instantiate (endGameBackButton, new Vector3 (3.15f, -21, 0), Quaternion.identity);
			EndGameButton replaySource = replayButton.GetComponent<EndGameButton>();
			replaySource.stopPosition = new Vector3 (3.15f, -11, 0);
			replaySource.ID = 2;
			replaySource.buttonType = EndGameButton.TYPE_REPLAY;

			if (isWin) {
				GameObject nextButton = Instantiate (endGameBackButton, new Vector3 (9.5f, -21, 0), Quaternion.identity);
				EndGameButton nextSource = nextButton.GetComponent<EndGameButton>();
				nextSource.stopPosition = new Vector3 (9.5f, -11, 0);
				nextSource.ID = 3;
				nextSource.buttonType = EndGameButton.TYPE_NEXT;
			}
		});

		// The end tile falls from y 22.5 to y -5 over the same 0.8 s. On landing it spawns the
		// hero animation, picks Fail or Success, and plays the tile's sound.
		GameObject endTile = Instantiate (endGameTile, new Vector3 (3.7f, 22.5f, 0), Quaternion.identity);
		Vector3 endScale = new Vector3 (1.8f, 1.8f, 1.8f);
		Vector3 endToValue = new Vector3 (3.8f, -5f, 0);
		endTile.transform.localScale = endScale;
		endTile.Tween ("endTile", endTile.transform.position, endToValue, duration, TweenScaleFunctions.Linear, t => {
			endTile.transform.position = t.CurrentValue;
		}, t => {
			GameObject heroAnimation = Instantiate (endHeroAnimation, endTile.transform.position, Quaternion.identity);
			SkeletonAnimation spineAnimation = heroAnimation.GetComponent<SkeletonAnimation> ();
			AudioSource sound = endTile.GetComponent<AudioSource> ();

			if (isWin == false) {
				spineAnimation.loop = true;
				spineAnimation.AnimationName = "Fail";
			} else {
				sound.clip = victorySFX;
				showEndText ("Success1");
				showEndText ("Success2");
				spineAnimation.state.AddAnimation (0, "Success", true, 0f);
			}

			sound.mute = isSoundMute;
			sound.Play ();

			// Star
			float[] starListX = new float[3] { -1.18f, 3.8f, 8.85f };
			// Stars with index below the player's HP are filled: HP 2 gives two filled stars and
			// one blank. Each star grows from scale 0 over 0.8, 1.0 and 1.2 s in turn. Blank stars
			// grow to scale 4 instead of 1.8.
			for (int i = 0; i < 3; i++) {
				Vector3 starPos = new Vector3 (starListX[i], 0, 0);
				GameObject starObj = new GameObject ();
				Vector3 starScale = new Vector3 (1.8f, 1.8f, 1.8f);
				bool isStarChange = false;
				if (i < playerSource.HP) {
					starObj = Instantiate (starPrefab, starPos, Quaternion.identity);
					isStarChange = true;
				} else {
					starObj = Instantiate (starBlankPrefab, starPos, Quaternion.identity);
					starScale = new Vector3 (4f, 4f, 4f);
				}

				starObj.Tween ("star_" + i, new Vector3 (0, 0, 0), starScale, duration + (0.2f * i), TweenScaleFunctions.Linear, s => {
					starObj.transform.localScale = s.CurrentValue;
				}, s => {
					// Filled stars switch to their second sprite and play their sound when the
					// growth ends.
					if (isStarChange == true) {
						StarSource starSource = starObj.GetComponent<StarSource> ();
						SpriteRenderer spr = starObj.GetComponent<SpriteRenderer>();
						AudioSource audio = starObj.GetComponent<AudioSource>();
						spr.sprite = starSource.spriteToChangeTo;
						audio.mute = isSoundMute;
						audio.Play();
					}
				});
			}
		});
	}

	/// <summary>
	/// Applies the music mute every frame. Escape opens the quit gate through InPauseButtonSource.
	/// </summary>
	void Update () {
		if (bgmAudio) {
			bgmAudio.mute = isMusicMute;
		}

		if (Input.GetKeyDown(KeyCode.Escape)){
			InPauseButtonSource.showGate("quit", gatePrefab);
		}
	}
}
