/*
 * Static helper that refreshes every tile-backed object from Board.tilesArray, rescans the level
 * and, when flagged, removes dead or fallen pieces. checkAllButtons runs the steps in order: find
 * the GameManager and MoveManager lazily, update button, trap, Tile and cable objects, pass the
 * board through the game manager's scan, then check for deaths and clear the flag.
 */
using UnityEngine;

public class InteractionManager : MonoBehaviour {
	/// <summary>
	/// Cell a piece falls from; -1 matches no array index until a caller sets it, and nothing here
	/// resets it.
	/// </summary>
	public static int checkTileRow = -1;
	public static int checkTileCol = -1;
	static GameObject gManager;
	static GameManagerSource gmSource;
	static GameObject moveManager;
	static MovementSource mmSource;
	static GameObject fallPrefab;
	public static bool checkSomeoneIsDead;

	void Start () {
		checkGameManager();
		checkMoveManager();
	}

	/// <summary>
	/// Lookups are cached in static fields. Unity's == treats a destroyed object as null, so a new
	/// scene's GameManager is found again.
	/// </summary>
	static void checkGameManager(){
		if(gManager==null){
		gManager = GameObject.Find("GameManager");
		gmSource = gManager.GetComponent<GameManagerSource>();
		}
	}

	static void checkMoveManager(){
		if(moveManager==null){
		moveManager = GameObject.Find("MoveManager");
		mmSource = moveManager.GetComponent<MovementSource>();
		fallPrefab = mmSource.fallPrefab;
		}
	}

	public static void checkAllButtons(){
		checkGameManager();
		checkMoveManager();
		objectInteraction("button");
		objectInteraction("trap");
		objectInteraction("Tile");
		objectInteraction("cable");
		scanTheLevel();
		//check orang mati
		if(checkSomeoneIsDead){
		checkPlayerDead();
		checkEnemyDead();
		}
		checkSomeoneIsDead = false;

	}

	public static void scanTheLevel(){
		//scan level
		gmSource.tilesArray = gmSource.cloneTiles(Board.tilesArray);
		gmSource.scanLevel();
		Board.tilesArray = Board.cloneTiles(gmSource.tilesArray);
	}

	static void checkPlayerDead(){
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		if(playerObject!=null){
		HeroSource hSource = playerObject.GetComponent<HeroSource>();
		if(hSource.HP <= 0){
		Destroy(playerObject);
		}else{
			// A living player on the marked cell falls: the fall effect spawns, HP is set to zero,
			// the object is destroyed, and the level is rescanned.
			if(hSource.row ==checkTileRow && hSource.col == checkTileCol){
			Instantiate(fallPrefab,hSource.transform.position,Quaternion.identity);
			hSource.HP = 0;
			Destroy(playerObject);
			scanTheLevel();
			}
		}
		}
	}

	static void checkEnemyDead(){
	GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
	int jumlah = enemies.Length;
	int jMati = 0;
	for(int i=0;i<jumlah;i++){
		GameObject eGo = enemies[i];
	HeroSource enemySource = eGo.GetComponent<HeroSource>();
		// jMati counts only enemies removed for zero HP; enemies that fell are not counted.
		if(enemySource.HP <= 0){
			Destroy(eGo);
			jMati +=1;
		}else{
			if(enemySource.row ==checkTileRow && enemySource.col == checkTileCol){
			Instantiate(fallPrefab,eGo.transform.position,Quaternion.identity);
			Destroy(eGo);
			scanTheLevel();
			}
		}
	}
	scanTheLevel();
	if(jMati>=jumlah){
	}
	
}

static void objectInteraction(string tag){
	GameObject[] tileObjects = GameObject.FindGameObjectsWithTag(tag);
	if(tag =="button"){
	
	}
	for(int i=0; i < tileObjects.Length;i++){
		GameObject tileObject = tileObjects[i];
		TileSource tSource = tileObject.GetComponent<TileSource>();
		// Each tagged object's TileSource row and col must be valid indexes into Board.tilesArray.
		Tile tile = Board.tilesArray[tSource.row][tSource.col];

			// An occupied cell (ob above 0) activates the object with the occupant's id, except
			// when the occupant is a flying enemy; empty cells deactivate it.
			if(tile.ob >0){
				if(tile.enemySpecialType == Tile.SPECIAL_FLYING){
					tSource.tileInteraction(false);
				}else{
				tSource.setObjID(tile.ob);
				tSource.tileInteraction(true);
				}
			}else{
				tSource.tileInteraction(false);
			}
	}
}

	// Update is called once per frame
	void Update () {
		
	}
}
