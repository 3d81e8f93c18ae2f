/*
 * Plays back a turn's precomputed board moves as tweens, effects, sounds and Spine animations, and
 * applies their results to HP, board positions and tiles. moveCharacter takes a list of steps,
 * each a list of actions that map string keys to int arrays. processMoveList walks the steps,
 * processCurrentMove starts every action of a step in the same frame, and processAction picks the
 * moving object, copies the action's optional values into fields and starts its tween. Each
 * finished tween calls actionCompleted, which applies that action's effects and counts it; the
 * last action of a step to finish starts the next step, and after the last step
 * GameManagerSource.nextTurn takes over. The current target and the per-action fields are shared
 * by every action of a step, so completions that arrive after the loop see the values left by the
 * step's last action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DigitalRuby.Tween;

/// <summary>
/// The fields carry state from one action to the next and across calls; prevObjID and justQuake are
/// reset when a turn ends, while bombCount keeps counting across turns.
/// </summary>
public class MovementSource : MonoBehaviour {

	/// <summary>
	/// totalMove and moveCount count the actions of moveResult[0] for moveObject and
	/// checkAdditionalAction; processMoveList tracks its progress with currentMoveIndex instead.
	/// </summary>
	private int totalMove;
	private int moveCount;
	/// <summary>
	/// Tween duration in seconds for the current action: 0.25 by default, or the haul length times
	/// 0.25 as set in processAction; checkAdditionalAction also scales its haul time by it.
	/// </summary>
	private float moveSpeed = 0.25f;
	/// <summary>
	/// Last landing point of a jump or quake, reused by ACTION_START_JUMP to put the object back
	/// there.
	/// </summary>
	private Vector2 jumpDest = new Vector2();
	/// <summary>
	/// The outer list holds the turn's steps in order and the inner list the actions of one step
	/// that run together; each action maps keys such as target, from, to and action to int arrays,
	/// with from and to holding row then column.
	/// </summary>
	private List<List<Dictionary<string, int[]>>> moveResult;
	/// <summary>
	/// The current moving object and its component, replaced by checkChangeTarget for each action;
	/// FireballSource, HaulHandSource and PullerHandSource are stored in objSource as well, so
	/// those types derive from HeroSource.
	/// </summary>
	private GameObject objToMove;
	private HeroSource objSource;
	private GameObject gManager;
	private GameManagerSource gmSource;
	/// <summary>
	/// Counts the bombs this component has spawned and is never reset, so bomb IDs keep rising
	/// across turns.
	/// </summary>
	private int bombCount = 1;

	/// <summary>
	/// Prefabs spawned as action effects; the hand and line prefabs come in pairs for the player's
	/// and the enemies' order and for side and vertical directions.
	/// </summary>
	public GameObject fireballPrefab;
	public GameObject enemyBulletPrefab;
	public GameObject heroHandPrefab;
	public GameObject heroHandUpPrefab;
	public GameObject enemyBombPrefab;
	public GameObject enemyHandPrefab;
	public GameObject haulOriginPrefab;
	public GameObject haulOriginDownPrefab;
	public GameObject haulLinePrefab;
	public GameObject haulLineUpPrefab;
	public GameObject dashPrefab;
	public GameObject defeatedPrefab;
	public GameObject fallPrefab;
	public GameObject blueTeleportPrefab;
	public GameObject shieldPrefab;
	public GameObject pullerArmSidePrefab;

	/// <summary>
	/// Only the latest quake effect is held here, and eraseQuake removes it after 0.34 seconds.
	/// </summary>
	private GameObject quakeInstance;
	/// <summary>
	/// Spike damage and the cracked-tile position are read from the next step in
	/// checkAdditionalAction and consumed once by actionCompleted for an ACTION_ENEMY_HAULED.
	/// </summary>
	private int totalSpikeInPath;
	private bool crackedInPath;
	private int crackedRow;
	private int crackedCol;
	/// <summary>
	/// Set for a haul in processAction and cleared right after it sets moveSpeed, so it never
	/// carries into the next action.
	/// </summary>
	private float enemyHauledDuration;

	/// <summary>
	/// The running step and the number of its actions that have finished; the step ends when that
	/// number equals currentMove.Count.
	/// </summary>
	private List<Dictionary<string,int[]>> currentMove;
	private int currentMoveIndex;
	private int currentMoveCompletedAction;
	/// <summary>
	/// Set when a quake fires so that the end of that player turn skips the quake countdown;
	/// cleared at turn end.
	/// </summary>
	private bool justQuake;
	/// <summary>
	/// Per-action values copied from optional keys in processAction, falling back to 0 when the key
	/// is absent, except enemyPullerID, which keeps its value until a hand return clears it.
	/// Tweened actions reach actionCompleted only after the whole step was started, so they see the
	/// values of the step's last action.
	/// </summary>
	private int blastDir;
	private int handBack;
	/// <summary>
	/// Records the first animated object in a turn whose action keeps it in its row; used later to
	/// turn the hero or a striker toward its target, and cleared at turn end.
	/// </summary>
	private int prevObjID;
	private int strikeTarget;
	private int specialDeflector;
	private int deflectorID;
	private int enemyPullerID;
	private int isGrappling;

	/// <summary>
	/// Sound manager parts found in Start; SMClip holds the clip chosen by the latest playSFX call.
	/// </summary>
	private GameObject soundManager;
	private AudioSource SMAudio;
	private AudioClip SMClip;
	private SoundManagerSource SMSource;

	// Use this for initialization
	void Start () {
		// Both objects are looked up by name once, and the later calls through gmSource and
		// SMSource depend on both being present in the scene.
		gManager = GameObject.Find("GameManager");
		gmSource = gManager.GetComponent<GameManagerSource>();
		soundManager = GameObject.Find("SoundManager");
		SMAudio = soundManager.GetComponent<AudioSource>();
		SMSource = soundManager.GetComponent<SoundManagerSource>();
	}

	public void moveCharacter(List<List<Dictionary<string,int[]>>> moves, GameObject obj){
		// totalMove counts only the actions of the first step. currentMoveIndex starts at -1
		// because processMoveList increments before reading, so the first step played is index 0.
		moveResult = moves;
		totalMove = moveResult[0].Count;
		moveCount = 0;
		currentMoveIndex = -1;
		processMoveList();
	}

	private void checkMove(){
	}

	private void checkAdditionalAction(int moreAction, int moreTarget){
		// The player is the fallback target: moreTarget 1 picks it explicitly, and an enemy ID
		// that matches no enemy leaves it in place.
		GameObject targetObjectTemp = GameObject.FindGameObjectWithTag("Player");
		HeroSource targetSourceTemp = targetObjectTemp.GetComponent<HeroSource>();
		if(moreTarget == 1){
			targetObjectTemp = GameObject.FindGameObjectWithTag("Player");
			targetSourceTemp = targetObjectTemp.GetComponent<HeroSource>();
		} else {
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			foreach(GameObject enemyObject in enemies){
				HeroSource curEnemySource = enemyObject.GetComponent<HeroSource>();
				if(curEnemySource.objID == moreTarget){
					targetObjectTemp = enemyObject;
					targetSourceTemp = curEnemySource;
					break;
				}
			}
		}

		// A hurt here removes one HP and destroys the target at zero, without spawning any defeat
		// effect.
		if(moreAction == Board.ACTION_HURT){
			Debug.Log("Lukai obyek tambahan");
			targetSourceTemp.HP--;
			targetSourceTemp.showHeartsLeft();

			if(targetSourceTemp.HP <= 0){
				Debug.Log("HP habis");
				Destroy(targetObjectTemp);
			}
		} else if(moreAction == Board.ACTION_ENEMY_HAULED){

			// Reads the step after moveCount in moveResult, so that step must exist and its first
			// action must carry from and to; a holeInPath entry redirects the destination to
			// holePos and turns the landing into a fall.
			int nextStep = moveCount+1;
			float fromRow = moveResult[nextStep][0]["from"][0];
			float fromCol = moveResult[nextStep][0]["from"][1];
			float toRow = moveResult[nextStep][0]["to"][0];
			float toCol = moveResult[nextStep][0]["to"][1];
			int jumpTempAction = Board.ACTION_ENEMY_HAULED;
			if(moveResult[nextStep][0].ContainsKey("holeInPath")){
				toRow = moveResult[nextStep][0]["holePos"][0];
				toCol = moveResult[nextStep][0]["holePos"][1];
				jumpTempAction = Board.ACTION_FALL;
			}

			if(moveResult[nextStep][0].ContainsKey("spikeInPath")){
				totalSpikeInPath = moveResult[nextStep][0]["totalSpike"][0];
				Debug.Log("ada spike sebanyak " + totalSpikeInPath);
			}

			if(moveResult[nextStep][0].ContainsKey("crackedInPath")){
				crackedInPath = true;
				crackedRow = moveResult[nextStep][0]["crackedPos"][0];
				crackedCol = moveResult[nextStep][0]["crackedPos"][1];
			}

			// Offsets are in world units, one snapX or snapY per cell; the row offset is
			// sign-flipped further down because board rows count downward.
			float offsetY = (toRow - fromRow) * GameManagerSource.snapY;
			float offsetX = (toCol - fromCol) * GameManagerSource.snapX;

			// From the third action on, each nonzero offset is pushed one more cell away from
			// zero. Example: fromCol 2 and toCol 4 give offsetX = 2 × snapX, which becomes 3 ×
			// snapX; a zero offset stays zero.
			if(moveCount > 1){
				
				if(offsetY < 0){
					offsetY -= GameManagerSource.snapY;
				} else if(offsetY > 0){
					offsetY += GameManagerSource.snapY;
				} 

				if(offsetX < 0){
					offsetX -= GameManagerSource.snapX;
				} else if(offsetX > 0){
					offsetX += GameManagerSource.snapX;
				}
			}

			// For a straight line, totalStepTemp counts the cells including the start: row 3 to
			// row 1 in one column gives 2 + 1 = 3, and the tween then lasts 3 × moveSpeed. A
			// diagonal leaves it at 0, and a move of no cells gives 1.
			float jarakPerpindahanRow = Mathf.Abs(toRow - fromRow);
			float jarakPerpindahanCol = Mathf.Abs(toCol - fromCol);
			float totalStepTemp = 0;
			
			if(jarakPerpindahanRow == 0){
				totalStepTemp = jarakPerpindahanCol + 1;
			}

			if(jarakPerpindahanCol == 0){
				totalStepTemp = jarakPerpindahanRow + 1;
			}

			offsetY *= -1;
			Vector3 moveToPointTemp = new Vector3(offsetX, offsetY);
			// The destination is taken relative to objToMove's position, while the tween below
			// moves targetObjectTemp.
			Vector3 destinationMove = objToMove.transform.position + moveToPointTemp;
			Debug.Log("gerakin obyek yg kena hauled. moveCount = " + moveCount + " totalStep = " + nextStep + " . moveTo point = " + moveToPointTemp.ToString() 
			+ ". dest point = " + destinationMove.ToString() + " posisi obyek = " + objToMove.transform.position);
			float moveSpeedHauled = totalStepTemp * moveSpeed;
			// Its completion runs through actionCompleted like any other action, so it is counted
			// toward currentMove.
			animateTween(toRow, toCol, jumpTempAction, destinationMove, targetObjectTemp, targetSourceTemp, "moveHauled", moveSpeedHauled);
		}
	}

	/// <summary>
	/// Target ID_BOMB leaves the previous object selected; other IDs not found among enemies also
	/// leave objToMove unchanged.
	/// </summary>
	private void checkChangeTarget(int nextTarget){
		// Target 1 is the player; the fireball and the haul hand are found by tag, so only the
		// first object carrying that tag is ever used.
		if(nextTarget == 1){
			objToMove = GameObject.FindGameObjectWithTag("Player");
			// When no object has the tag, objToMove becomes null and objSource keeps the old
			// component; processAction checks objToMove and skips the action.
			if(objToMove != null){
				objSource = objToMove.GetComponent<HeroSource>();
			}
		} else if (nextTarget == Board.ID_FIREBALL){
			objToMove = GameObject.FindGameObjectWithTag("playerFireball");
			if(objToMove != null){
				objSource = objToMove.GetComponent<FireballSource>();
			}
		} else if (nextTarget == Board.ID_HAND_HAUL){
			objToMove = GameObject.FindGameObjectWithTag("haulHand");
			if(objToMove != null){
				// Which hand component is used depends on the current order: HaulHandSource on the
				// player's turn, PullerHandSource on the enemies'.
				if(Board.currentOrder == Board.ORDER_PLAYER){
					objSource = objToMove.GetComponent<HaulHandSource>();
				} else if(Board.currentOrder == Board.ORDER_ENEMY){
					objSource = objToMove.GetComponent<PullerHandSource>();
				}
			}
		} else if(nextTarget != Board.ID_BOMB){
			// Any other ID except ID_BOMB is looked up among the enemies by objID, and the first
			// match wins.
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			foreach(GameObject enemyObject in enemies){
				HeroSource curEnemySource = enemyObject.GetComponent<HeroSource>();
				if(curEnemySource.objID == nextTarget){
					objToMove = enemyObject;
					objSource = curEnemySource;
					break;
				}
			}
		}
	}

	private void moveObject(){
		// Reads the moveCount-th action of the first step and advances moveCount only for the
		// listed actions; any other action leaves moveCount and the object as they are.
		float fromRow = moveResult[0][moveCount]["from"][0];
		float fromCol = moveResult[0][moveCount]["from"][1];
		float toRow = moveResult[0][moveCount]["to"][0];
		float toCol = moveResult[0][moveCount]["to"][1];
		float offsetY = (toRow - fromRow) * GameManagerSource.snapY;
		float offsetX = (toCol - fromCol) * GameManagerSource.snapX;
		int curAction = moveResult[0][moveCount]["action"][0];

		// Board rows grow downward while world Y grows upward, so the row offset is negated: going
		// from row 1 to row 3 gives offsetY = -2 × snapY.
		offsetY *= -1;
		Vector3 moveToPoint = new Vector3(offsetX, offsetY);
		Vector3 destination = objToMove.transform.position + moveToPoint;
		Debug.Log("from (" + fromRow + ", " + fromCol + "), to (" + toRow + ", " + toCol + "), action = " + curAction);

		if(curAction == Board.ACTION_MOVE || curAction == Board.ACTION_STRIKE || curAction == Board.ACTION_FALL || curAction == Board.ACTION_HURT || curAction == Board.ACTION_FIREBALL_DISAPPEAR || curAction == Board.ACTION_FIREBALL_HIT_ENEMY || curAction == Board.ACTION_HAUL_HAND_DISAPPEAR || curAction == Board.ACTION_HAUL_GRAB || curAction == Board.ACTION_ENEMY_HAULED || curAction == Board.ACTION_END_GRAPLING || curAction == 201 || curAction == 202){
			animateTween(toRow, toCol, curAction, destination, objToMove, objSource, "move", 0.25f);
			moveCount++;
		} else if(curAction == Board.ACTION_TELEPORT){
			//teleport
			objToMove.transform.position = destination;
			objSource.row = (int)toRow;
			objSource.col = (int)toCol;
			moveCount++;
			if(moveCount < totalMove){
				checkMove();
			}
		}
	}

	private IEnumerator eraseQuake(){
		// Destroys whatever quakeInstance holds when the wait ends, and does nothing if that
		// object is already gone.
		yield return new WaitForSeconds(0.34f);
		if(quakeInstance != null){
			Destroy(quakeInstance);
		}
	}

	private void animateTween(float destRow, float destCol, int curAction, Vector3 dest,
		GameObject obj, HeroSource source, string tweenKey = "move", float duration = 0.25f){

		// The tween runs linearly from the current position for duration seconds; the progress
		// callback writes each value to the transform, and the completion callback hands the
		// action and the cell it reached to actionCompleted.
		obj.Tween(tweenKey, obj.transform.position, dest, duration, TweenScaleFunctions.Linear, (t) =>{
			// A destroyed Unity object compares equal to null; the tween is then stopped where it
			// stands and the action is counted as done through skipAction, so the step can still
			// end.
			if(obj != null){
				obj.transform.position = t.CurrentValue;
			} else {
				t.Stop(TweenStopBehavior.DoNotModify);
				skipAction();
			}
		}, (t) => {
			actionCompleted(curAction, destRow, destCol, obj, source, dest);
		});

	}

	private void endTurn(){
		// Hands control to GameManagerSource.nextTurn once every step of the list has been played.
		gmSource.nextTurn();
	}

	private void checkCrackedDestroy(){
		// Searches trap-tagged tiles for crackedRow and crackedCol, reloads the tile's object ID
		// from Board.tilesArray and triggers its interaction; every trap at that cell is handled,
		// not only the first.
		GameObject[] traps = GameObject.FindGameObjectsWithTag("trap");
		foreach(GameObject tileObj in traps){
			TileSource tileSource = tileObj.GetComponent<TileSource>();
			if(tileSource.row == crackedRow && tileSource.col == crackedCol){
				
				Tile currentTile = Board.tilesArray[tileSource.row][tileSource.col];
				tileSource.setObjID(currentTile.ob);
				tileSource.tileInteraction(true);

			}
		}
	}

	private void processMoveList(){

		// Called once per finished step and once more after the last step; the index moves first,
		// so a call past the end closes the turn.
		currentMoveIndex++;
		if(currentMoveIndex >= moveResult.Count){
			//End Turn
			prevObjID = 0;

			// The hero's quake counter drops by one at the end of each player turn, except in the
			// turn a quake fired, because actionCompleted has already reset it to 3.
			if(Board.currentOrder == Board.ORDER_PLAYER && !justQuake){
				processQuakeCountDown();
			}

			justQuake = false;
			// objSource is the target of the last action played, and only that object gets its
			// Stand animation queued.
			backToStand(objSource);
			endTurn();
			return;
		}

		// The completion counter is reset before any action starts, because a teleport completes
		// inside processCurrentMove.
		currentMove = moveResult[currentMoveIndex];
		currentMoveCompletedAction = 0;
		processCurrentMove();
	}

	private void processCurrentMove(){
		// Every action of a step starts in the same frame, so their tweens run side by side; each
		// one later calls actionCompleted independently. An action that completes at once (a
		// teleport) may move the list on, so the loop keeps to the step it started.
		List<Dictionary<string,int[]>> step = currentMove;
		for(int i=0; i<step.Count; i++){
			Dictionary<string,int[]> action = step[i];
			processAction(action, i);
		}

		// A step with no actions would never receive a completion, so the list moves on here.
		if(step.Count == 0){
			processMoveList();
		}
	}

	/// <summary>
	/// Counts an action whose object is gone as done, so the step ends once its other actions have.
	/// </summary>
	private void skipAction(){
		currentMoveCompletedAction++;
		if(currentMoveCompletedAction == currentMove.Count){
			processMoveList();
		}
	}

	private void processQuakeCountDown(){
		// Nothing happens when the hero is already gone.
		GameObject targetPlayer = GameObject.FindGameObjectWithTag("Player");
		if(targetPlayer != null){
			HeroSource heroSourceNow = targetPlayer.GetComponent<HeroSource>();
			heroSourceNow.quakeCountDown--;
		}
	}

	private void checkAttackBomb(HeroSource source, GameObject obj){
		// Hitting a bomb sets its countdown to zero and asks it to explode at once, instead of
		// counting down.
		if(source.isBomb){
			EnemyBombSource enemyBombSource = obj.GetComponent<EnemyBombSource>();
			enemyBombSource.bombCountDown = 0;	
			enemyBombSource.checkExplode();
		}
	}

	private void destroyHaulEffects(){
		// Removes every object tagged haulEffect in the scene, whichever action spawned it.
		GameObject[] hauledEffects = GameObject.FindGameObjectsWithTag("haulEffect");
		foreach(GameObject effect in hauledEffects){
			Destroy(effect);
		}
	}

	/// <summary>
	/// Runs once per finished tween (or directly for a teleport) and applies that action's board
	/// effects, then counts it toward currentMove; the counter must be bumped last so
	/// processMoveList is not reached while effects are still being applied.
	/// </summary>
	private void actionCompleted(int curAction, float destRow, float destCol, GameObject obj,
			HeroSource source, Vector3 dest){

		// The mover's board cell is updated before the tile data is refreshed.
		source.row = (int)destRow;
		source.col = (int)destCol;

		// Copies Board.tilesArray into the game manager, rescans the level, then copies the result
		// back, so the tile read below reflects the rescan after this move.
		gmSource.tilesArray = gmSource.cloneTiles(Board.tilesArray);
		gmSource.scanLevel();
		Board.tilesArray = Board.cloneTiles(gmSource.tilesArray);

		Tile currentTile = Board.tilesArray[(int)destRow][(int)destCol];
		int curType = currentTile.type;

		// A fall kills only when the landing tile is a floor hole; a fall onto any other tile type
		// leaves HP alone.
		if(curAction == Board.ACTION_FALL && curType == Board.TYPE_FLOOR_HOLE){
			source.HP = 0;
			Instantiate(fallPrefab, dest, Quaternion.identity);
		}

		if(curAction == Board.ACTION_HURT){

			if(!source.isDeflect){		//kalau deflect, hp gak - karena bakalan dimatiin kalau hp habis
				source.HP--;
				source.showHeartsLeft();
			}
			
			if(obj != null){
				checkAttackBomb(source, obj);
			}

			if(source.HP <= 0){
				Instantiate(defeatedPrefab, dest, Quaternion.identity);
			}

			// objID 1 is the hero, so the device vibrates only when the hero is hurt.
			if(source.objID == 1){
				Handheld.Vibrate();
			}

		}

		// An instant kill takes three HP at once and always spawns the defeated effect unless the
		// source is deflecting.
		if(curAction == Board.ACTION_INSTANT_KILL){
			if(!source.isDeflect){
				source.HP -= 3;
				Instantiate(defeatedPrefab, dest, Quaternion.identity);
			}

			if(obj != null){
				checkAttackBomb(source, obj);
			}
		}

		// These branches use objToMove and objSource rather than obj and source, so they act on
		// the step's current target.
		if(curAction == Board.ACTION_JUMP || curAction == Board.ACTION_QUAKE){
			objToMove.transform.position = dest;
			objSource.row = (int)destRow;
			objSource.col = (int)destCol;
			jumpDest.x = dest.x;
			jumpDest.y = dest.y;

			// Grid cell to world point: X moves right by snapX per column from startingTileX, and
			// Y moves down by snapY per row from startingTileY; row 2, column 3 gives
			// (startingTileX + 3 × snapX, startingTileY - 2 × snapY).
			float X = GameManagerSource.startingTileX + GameManagerSource.snapX * destCol;
		    float Y = GameManagerSource.startingTileY - GameManagerSource.snapY * destRow ;

			// Only an armed quake spawns the effect; the flag is cleared, so the next landing
			// comes without one unless it is armed again.
			if(objSource.isQuakeActive){
				quakeInstance = Instantiate(objSource.quakePrefab, new Vector3(X, Y), Quaternion.identity);
				// The quake plays its own AudioSource with the global mute setting applied.
				AudioSource quakeAudio = quakeInstance.GetComponent<AudioSource>();
				if(quakeAudio != null){
					quakeAudio.mute = GameManagerSource.isSoundMute;
					quakeAudio.Play();
				}
				StartCoroutine("eraseQuake");
				objSource.isQuakeActive = false;
				objSource.quakeCountDown = 3;
				justQuake = true;
				Debug.Log("quake count down direset jadi " + objSource.quakeCountDown + ", curAction = " + curAction);
			}

		}

		// A jump's start puts the object back on the last position stored by a jump or quake, so it
		// relies on one of those having run earlier.
		if(curAction == Board.ACTION_START_JUMP){

			Vector3 tempDest = new Vector3(jumpDest.x, jumpDest.y);
			objToMove.transform.position = tempDest;

		}

		if(curAction == Board.ACTION_ENEMY_HAULED){
			//hauled tapi destination itu spike, -- HP

			if(totalSpikeInPath > 0){
				source.HP -= totalSpikeInPath;
				totalSpikeInPath = 0;
				source.showHeartsLeft();
			}

			// The cracked tile is handled once and the flag cleared.
			if(crackedInPath){
				checkCrackedDestroy();
				crackedInPath = false;
			}
		}

		// In this branch objSource is the hand with ID_HAND_HAUL; handBack 0 lays a line segment at
		// each tile the hand reaches, and handBack 1 removes the segment at that tile on the way
		// back.
		if(curAction == Board.ACTION_MOVE && objSource.objID == Board.ID_HAND_HAUL){
			if(handBack == 0){
				GameObject templateHandLine = null;
				if(Board.currentOrder == Board.ORDER_PLAYER){
					templateHandLine = haulLinePrefab;
					if(blastDir == 2 || blastDir == 3){
						templateHandLine = haulLineUpPrefab;
					}
				} else if(Board.currentOrder == Board.ORDER_ENEMY){
					// In the enemies' order the sprite is set on the prefab itself before
					// Instantiate, so the new segment copies it: handDown for blastDir 2, handUp
					// for 3, handSide otherwise.
					SpriteRenderer haulSpriteTemp = pullerArmSidePrefab.GetComponent<SpriteRenderer>();
					PullerHandSource pullerHandSource = pullerArmSidePrefab.GetComponent<PullerHandSource>();
					if(blastDir == 2){
						haulSpriteTemp.sprite = pullerHandSource.handDown;
					} else if (blastDir == 3){
						haulSpriteTemp.sprite = pullerHandSource.handUp;
					} else {
						haulSpriteTemp.sprite = pullerHandSource.handSide;
					}
					templateHandLine = pullerArmSidePrefab;
				}
				GameObject hauledEffect = Instantiate(templateHandLine, dest, Quaternion.identity);
				// Only the player's line segment is rotated, by -90 degrees for blastDir 2 and 90
				// for 3; the enemy's segment takes its direction from the sprite alone.
				if(Board.currentOrder == Board.ORDER_PLAYER){
					Quaternion newRotTemp = new Quaternion();
					if(blastDir == 2){
						newRotTemp = Quaternion.Euler(0,0,-90f);
					} else if (blastDir == 3){
						newRotTemp = Quaternion.Euler(0,0,90f);
					}
					hauledEffect.transform.rotation = newRotTemp;
				}

			} else if (handBack == 1){ //ini kondisi kalau hand mundur kena contact hauled obj
				//cuma kena tag haulEffect
				destroyHaulLine(dest);
			}
		}

		if(curAction == Board.ACTION_MOVE || curAction == Board.ACTION_END_GRAPLING){
			// While grappling, the line segment under the mover's current position is removed as
			// it passes.
			if(isGrappling == 1){
				destroyHaulLine(objToMove.transform.position);
			}
		}

		if(curAction == Board.ACTION_END_GRAPLING && isGrappling == 1){ 
			destroyHaulEffects();
		}

		if(curAction == Board.ACTION_PLAYER_START_HAUL){

			GameObject templateHand = null;
			if(Board.currentOrder == Board.ORDER_PLAYER){
				templateHand = heroHandPrefab;
				if(blastDir == 2 || blastDir == 3){
					templateHand = heroHandUpPrefab;
				}
			} else if(Board.currentOrder == Board.ORDER_ENEMY){
				templateHand = enemyHandPrefab;
			}
			float X = GameManagerSource.startingTileX + GameManagerSource.snapX * destCol;
		    float Y = GameManagerSource.startingTileY - GameManagerSource.snapY * destRow ;
			GameObject objEffect = Instantiate(templateHand, new Vector3(X, Y), Quaternion.identity);
			HeroSource objSourceEffect = objEffect.GetComponent<HeroSource>();
			// The new hand is given ID_HAND_HAUL so that checkChangeTarget and
			// changeSpineAnimation treat it as the hand in later actions.
			objSourceEffect.objID = Board.ID_HAND_HAUL;
			SpriteRenderer newObjSprite = objEffect.GetComponent<SpriteRenderer>();
			Quaternion newRot = new Quaternion();

			// The player's hand spawns an origin effect at the same cell, using the down variant
			// for blastDir 2; blastDir -1 mirrors both sprites, 2 and 3 rotate the hand by -90 and
			// 90 degrees, and 3 also mirrors the origin.
			if(Board.currentOrder == Board.ORDER_PLAYER){
				//efek untuk yg roda
				GameObject hauledOrigin = null;
				if(blastDir == 2){
					hauledOrigin = Instantiate(haulOriginDownPrefab, new Vector3(X, Y), Quaternion.identity);
				} else {
					hauledOrigin = Instantiate(haulOriginPrefab, new Vector3(X, Y), Quaternion.identity);
				}
				SpriteRenderer arrowOriginSprite = hauledOrigin.GetComponent<SpriteRenderer>();

				if(blastDir == -1){
					newObjSprite.flipX = true;
					arrowOriginSprite.flipX = true;
				} else if (blastDir == 2){
					newRot = Quaternion.Euler(0,0,-90f);
				} else if (blastDir == 3){
					newRot = Quaternion.Euler(0,0,90f);
					arrowOriginSprite.flipX = true;
				}

			} else if(Board.currentOrder == Board.ORDER_ENEMY){
				// The enemy's hand is not rotated; it swaps to its down or up sprite for 2 and 3,
				// or mirrors for -1.
				PullerHandSource pullerHandSourceTemp = objEffect.GetComponent<PullerHandSource>();
				if(blastDir == -1){
					newObjSprite.flipX = true;
				} else if (blastDir == 2){
					newObjSprite.sprite = pullerHandSourceTemp.handDown;
				} else if (blastDir == 3){
					newObjSprite.sprite = pullerHandSourceTemp.handUp;
				}
			}

			objEffect.transform.rotation = newRot;
		}

		if(curAction == Board.ACTION_HAUL_HAND_DISAPPEAR){
			//terkena deflector hauled
			Destroy(obj);
		}

		if(curAction == Board.ACTION_HAUL_HAND_RETURN){
			//pulled
			Destroy(objToMove);
			destroyHaulEffects();
			//yg tag haulEffect harus dihapus juga, karena kalau objek dipull, dia jadiin reset haul atau lakuin push, jadi yg tag lain harus dihapus
		}

		if(curAction == Board.ACTION_HAUL_GRAB){
			//close the hand back again
			HaulHandSource haulHandTemp = objToMove.GetComponent<HaulHandSource>();
			// Only a hand that has HaulHandSource gets the closed sprite; a hand without it is
			// left as it is.
			if(haulHandTemp != null){
				SpriteRenderer haulHandTempSprite = objToMove.GetComponent<SpriteRenderer>();
				haulHandTempSprite.sprite = haulHandTemp.closedSprite;
			}
		}

		if(curAction == Board.ACTION_END_GRAPLING){
			//destroy hand source
			destroyHaulHand();
		}

		if(curAction == Board.ACTION_PLAYER_ANIMATE_BLAST){
			//buat pelurunya
			float X = GameManagerSource.startingTileX + GameManagerSource.snapX * destCol;
		    float Y = GameManagerSource.startingTileY - GameManagerSource.snapY * destRow ;

			GameObject templateBullet = null;
			if(Board.currentOrder == Board.ORDER_PLAYER){
				templateBullet = fireballPrefab;
			} else if(Board.currentOrder == Board.ORDER_ENEMY){
				templateBullet = enemyBulletPrefab;
			}


			GameObject objEffect = Instantiate(templateBullet, new Vector3(X, Y), Quaternion.identity);
			FireballSource objSourceEffect = objEffect.GetComponent<FireballSource>();
			// The projectile is given ID_FIREBALL, so later actions aimed at ID_FIREBALL treat it
			// as the projectile.
			objSourceEffect.objID = Board.ID_FIREBALL;
		}

		if(curAction == Board.ACTION_FIREBALL_DISAPPEAR || curAction == Board.ACTION_FIREBALL_HIT_ENEMY || curAction == Board.ACTION_FIREBALL_HIT_PLAYER){
			//enemy bullet collided to target, and dies

			if(curAction == Board.ACTION_FIREBALL_HIT_ENEMY){
				// The action is looked up by currentMoveCompletedAction, which before the
				// increment below counts the actions already finished; it matches this hit when
				// the hit sits at that position in the step, as in a one-action step where both
				// are 0.
				int targetFireball = moveResult[currentMoveIndex][currentMoveCompletedAction]["targetFireball"][0];
				fireballDamageEnemy(targetFireball);
			}

			if(curAction == Board.ACTION_FIREBALL_HIT_PLAYER){
				fireballDamagePlayer();
			}

			// obj is the projectile in all three cases and is removed after any damage has been
			// applied.
			Destroy(obj);
		}

		if(curAction == Board.ACTION_PLACE_BOMB){
			//enemy bomb gets blasted out to targeted location
			StartCoroutine(waitCreateBomb(destCol, destRow));
		}

		if(curAction == Board.ACTION_ENEMY_TELEPORT_PLAYER || curAction == Board.ACTION_ENEMY_TELEPORT_ENEMY){
			float X = GameManagerSource.startingTileX + GameManagerSource.snapX * destCol;
		    float Y = GameManagerSource.startingTileY - GameManagerSource.snapY * destRow ;
			// Teleport entrances snap the object to the grid point of its destination cell,
			// computed from the starting tile and the cell sizes rather than taken from the
			// tween's end point.
			obj.transform.position = new Vector3(X, Y);
		}

		if (source.HP <= 0){
            Debug.Log("ID = " + source.objID + ", HP habis, aksi yg barusan adalah " + curAction);
            if(source.objID == 1){		//Hero
            	// For the hero, a fall, a teleport entrance and a move remove the object outright;
            	// other causes play the Defeat animation and leave the hero in the scene.
            	if(curAction == Board.ACTION_FALL || curAction == Board.ACTION_ENEMY_TELEPORT_PLAYER || curAction == Board.ACTION_MOVE){ //hauled jatuh || teleport entrance || hauled ke spike
            		Destroy(obj);
            	} else {
            		if(objSource.spineAnimation){
            			objSource.spineAnimation.state.SetAnimation(0, "Defeat" , false);
            		}
            	}
                
            } else{
                Destroy(obj);
            }
            // Destroy only takes effect at the end of the frame, so clearing objID keeps the ID
            // lookups made meanwhile, such as checkChangeTarget's enemy search, from matching this
            // object.
            source.objID = 0;
        }

		//cek interaction
		if(curAction != Board.ACTION_START_JUMP){
			// Buttons are checked after every action except the start of a jump.
			InteractionManager.checkAllButtons();
		}

		currentMoveCompletedAction++;
		// A step ends only when every action in it has reported completion, so the last tween to
		// finish is the one that advances the list; on the enemies' turn a moving object with an ID
		// below ID_FIREBALL gets a 0.3 second pause before the next step unless the action was a
		// move.
		if(currentMoveCompletedAction == currentMove.Count){
			if(Board.currentOrder == Board.ORDER_PLAYER){
				processMoveList();
			} else if(Board.currentOrder == Board.ORDER_ENEMY){
				if(objSource.objID < Board.ID_FIREBALL){							//'object' yg bergerak adalah enemy
					if(curAction == Board.ACTION_MOVE){
						processMoveList();
					} else {
						StartCoroutine(waitForAnimationDuration(0.3f));
					}
				} else {
					processMoveList();
				}
			}
		}
	}

	private void destroyHaulLine(Vector3 dest){
		GameObject[] hauledEffects = GameObject.FindGameObjectsWithTag("haulEffect");
		foreach(GameObject effect in hauledEffects){
			if(effect.transform.position == dest){
				Destroy(effect);
			}
		}
	}

	private IEnumerator waitCreateBomb(float destCol, float destRow){
		// The bomb appears 0.45 seconds after the throw completes, starting with a countdown of 3.
		yield return new WaitForSeconds(0.45f);

		float bombX = GameManagerSource.startingTileX + GameManagerSource.snapX * destCol;
	    float bombY = GameManagerSource.startingTileY - GameManagerSource.snapY * destRow ;
		GameObject eBomb = Instantiate(enemyBombPrefab, new Vector3(bombX, bombY), Quaternion.identity);
		EnemyBombSource bombSource = eBomb.GetComponent<EnemyBombSource>();
		bombSource.bombCountDown = 3;
		// Bomb IDs start at ID_BOMB + 1 and increase by one per bomb created by this component,
		// keeping them above the ranges used for enemies, ID_FIREBALL and ID_HAND_HAUL.
		bombSource.objID = Board.ID_BOMB + bombCount;		//diusahain gak ada yg sama. bakalan dicek total bomb dulu
		bombCount++;

	}

	private IEnumerator waitForAnimationDuration(float duration){
		// Pause between enemy steps, after which the list continues.
		yield return new WaitForSeconds(duration);
		processMoveList();
	}

	private void processAction(Dictionary<string,int[]> action, int actionIndex){
		// Every action must carry target, from, to and action; a missing key throws
		// KeyNotFoundException.
		int targetID = action["target"][0];
		float fromRow = action["from"][0];
		float fromCol = action["from"][1];
		float toRow = action["to"][0];
		float toCol = action["to"][1];
		int curAction = action["action"][0];

		float offsetY = (toRow - fromRow) * GameManagerSource.snapY;
		float offsetX = (toCol - fromCol) * GameManagerSource.snapX;

		if(action.ContainsKey("blastDirection")){
			blastDir = action["blastDirection"][0];
		} else {
			blastDir = 0;
		}

		if(action.ContainsKey("handBack")){
			// handBack is read from index 1 of its array, while the other optional keys use index
			// 0.
			handBack = action["handBack"][1];
		} else {
			handBack = 0;
		}

		if(action.ContainsKey("strikeTarget")){
			strikeTarget = action["strikeTarget"][0];
		} else {
			strikeTarget = 0;
		}

		if(action.ContainsKey("specialDeflector")){
			specialDeflector = action["specialDeflector"][0];
			// An action with specialDeflector must also carry deflectorID.
			deflectorID = action["deflectorID"][0];
		} else {
			specialDeflector = 0;
			deflectorID = 0;
		}

		if(action.ContainsKey("isGrappling")){
			isGrappling = action["isGrappling"][0];
		} else {
			isGrappling = 0;
		}

		if(action.ContainsKey("enemyPullerID")){
			enemyPullerID = action["enemyPullerID"][0];
		}

		offsetY *= -1;

		// checkChangeTarget may leave objToMove unchanged, as for ID_BOMB, and the previous
		// action's object is then the one moved.
		checkChangeTarget(targetID);

		Vector3 moveToPoint = new Vector3(offsetX, offsetY);

		// A target that no longer exists is skipped; the remaining actions of this step go on.
		if(objToMove == null){
			skipAction();
			return;
		}
		// The destination is the object's current world position plus the cell offset, not a point
		// computed from the grid.
		Vector3 destination = objToMove.transform.position + moveToPoint;

		if(curAction == Board.ACTION_MOVE){
			if(isGrappling == 1){
				//pastiin haul hand udh destroy
				destroyHaulLine(objToMove.transform.position);
			}
		}

		//temporarily to handle play sfx respective to actions
		playSFX(curAction, targetID);

		// Hauling spans several tiles, so the duration scales with the distance in cells. Example:
		// a move from column 2 to column 5 gives offsetX = 3 after dividing by snapX, so the
		// duration is 3 × 0.25 = 0.75 seconds.
		if(curAction == Board.ACTION_ENEMY_HAULED || curAction == Board.ACTION_ENEMY_END_HAULED){
			Vector3 originalObjPosition = objToMove.transform.position;
			// offsetY and offsetX were scaled to world units above; dividing restores cell counts,
			// with offsetY already sign-flipped, which Mathf.Abs removes.
			offsetY /= GameManagerSource.snapY;
			offsetX /= GameManagerSource.snapX;

			int totalStepTemp = 0;
			if(offsetY == 0){
				totalStepTemp = Mathf.Abs((int)offsetX);
			}

			if(offsetX == 0){
				totalStepTemp = Mathf.Abs((int)offsetY);
			}

			// An end of a haul is carried out as the hand's return for the moved object while
			// haulSwitchPosition tweens the other object into the vacated spot.
			if(curAction == Board.ACTION_ENEMY_END_HAULED){
				curAction = Board.ACTION_HAUL_HAND_RETURN;
				haulSwitchPosition(toRow, toCol);
			}

			enemyHauledDuration = totalStepTemp * 0.25f;
		}

		// moveSpeed is 0.25 unless a haul set a longer time; a haul of zero cells, diagonal ones
		// included, also falls back to 0.25.
		if(enemyHauledDuration > 0){
			moveSpeed = enemyHauledDuration;
		} else {
			moveSpeed = 0.25f;
		}
		enemyHauledDuration = 0;

		// Animations and effects are chosen before the tween starts, from the from and to cells
		// rather than from world points.
		changeSpineAnimation(curAction, new Vector2(fromRow, fromCol), new Vector2(toRow, toCol), destination);

		if(curAction != Board.ACTION_TELEPORT){
			// Each tween key joins the action code and its index, so two actions of one step never
			// share a key.
			animateTween(toRow, toCol, curAction, destination, objToMove, objSource, "action_" + curAction + "_" + actionIndex, moveSpeed);
		}
		// A teleport completes within this call, so its actionCompleted can run before the step's
		// later actions have started.
		if(curAction == Board.ACTION_TELEPORT){
			//teleport
			objToMove.transform.position = destination;
			objSource.row = (int)toRow;
			objSource.col = (int)toCol;
			actionCompleted(curAction, toRow, toCol, objToMove, objSource, destination);
		}
	}

	/// <summary>
	/// Only hauls by objects with IDs below ID_FIREBALL play a sound for a move or a strike;
	/// actions with no listed clip stay silent.
	/// </summary>
	private void playSFX(int curAction, int targetID){
		SMClip = null;
		switch (curAction){
			case Board.ACTION_MOVE: case Board.ACTION_STRIKE:	//hauled, rolled
				if(targetID < Board.ID_FIREBALL){	//hauled by enemy
					SMClip = SMSource.sfxList[0];
				}
				break;
			case Board.ACTION_PLAYER_ANIMATE_BLAST:	//blast - hero roll
				SMClip = SMSource.sfxList[1];
				break;
			case Board.ACTION_FIREBALL_DISAPPEAR:	//bullet collide
				SMClip = SMSource.sfxList[2];
				break;
			case Board.ACTION_FIREBALL_HIT_ENEMY: case Board.ACTION_FIREBALL_HIT_PLAYER:	//hero damaged
				SMClip = SMSource.sfxList[3];
				break;
			case Board.ACTION_JUMP: case Board.ACTION_QUAKE:	//quake, quake in hole
				SMClip = SMSource.sfxList[4];
				break;
			case Board.ACTION_FALL:	//fall in hole
				SMClip = SMSource.sfxList[5];
				break;
		}

		// The sound manager's single AudioSource is reused, so a new clip restarts it and cuts off
		// the clip playing before.
		if(SMClip != null){
			SMAudio.clip = SMClip;
			SMAudio.Play();
		}
	}

	/// <summary>
	/// The shield is placed from the first tile by snapX and snapY a cell, the row added upward, and
	/// is pinned to the enemy whose objID matches deflectorID.
	/// </summary>
	private IEnumerator createDeflectorShield(float destRow, float destCol, int deflectorID){
		// The shield appears 0.24 seconds after the action starts.
		yield return new WaitForSeconds(0.24f);
		float startTileX = GameManagerSource.startingTileX;
		float startTileY = GameManagerSource.startingTileY;
		float shieldX = destCol * GameManagerSource.snapX;
		float shieldY = destRow * GameManagerSource.snapY;
		Vector3 shieldPos = new Vector3(startTileX + shieldX, startTileY + shieldY, 0);
		GameObject shield = Instantiate(shieldPrefab, shieldPos, Quaternion.identity);

		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		// Every enemy is checked without a break, so when several share the ID, the last match is
		// the one followed.
		foreach(GameObject enemy in enemies){
			HeroSource curEnemySource = enemy.GetComponent<HeroSource>();
			if(curEnemySource.objID == deflectorID){
				PinSource shieldPinSource = shield.GetComponent<PinSource>();
				shieldPinSource.objToFollow = enemy;
			}
		}
		Debug.Log("special deflector, posisi (" + destRow + ", " + destCol + "), deflectorID = " + deflectorID);
	}

	private void changeSpineAnimation(int curAction, Vector2 curPos, Vector2 destPos, Vector3 dest){
		// curPos and destPos pack the row in x and the column in y.
		float curRow = curPos.x;
		float curCol = curPos.y;
		float destRow = destPos.x;
		float destCol = destPos.y;

		// A projectile is mirrored when its column decreases and rotated to 270 degrees when it
		// moves to a higher row or 90 to a lower one; a move within the row keeps rotation 0.
		if(objSource.objID == Board.ID_FIREBALL){
			SpriteRenderer fireSaurRend = objToMove.GetComponent<SpriteRenderer>();
			float rotateZ = 0f;
			if(curCol < destCol){
				fireSaurRend.flipX = false;
			} else if(curCol > destCol){
				fireSaurRend.flipX = true;
			}

			if(curRow < destRow){
				rotateZ = 270f;
			} 

			if(curRow > destRow){
				rotateZ = 90f;
			} 
			Quaternion newRot = Quaternion.Euler(0, 0, rotateZ);
			objToMove.transform.rotation = newRot;

			// The blast effect on a hit is spawned only on the player's turn.
			if(curAction == Board.ACTION_FIREBALL_HIT_ENEMY || curAction == Board.ACTION_FIREBALL_HIT_PLAYER){
				if(Board.currentOrder == Board.ORDER_PLAYER){
					FireballSource fireballSource = objToMove.GetComponent<FireballSource>();
					GameObject blastEffect = fireballSource.blastPrefab;
					Instantiate(blastEffect, dest, Quaternion.identity);
				}
			}
		} 

		if(objSource.objID == Board.ID_HAND_HAUL){
			if(curAction == Board.ACTION_HAUL_HAND_RETURN){ //hauled
				if(Board.currentOrder == Board.ORDER_PLAYER){
					GameObject targetPlayer = GameObject.FindGameObjectWithTag("Player");
					HeroSource heroSourceNow = targetPlayer.GetComponent<HeroSource>();
					heroSourceNow.spineAnimation.state.SetAnimation(0, "Stand" , false);
				} else if(Board.currentOrder == Board.ORDER_ENEMY){
					GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
					foreach(GameObject enemyObject in enemies){
						HeroSource curEnemySource = enemyObject.GetComponent<HeroSource>();
						// Only the enemy whose objID matches enemyPullerID goes back to Stand, and
						// enemyPullerID is cleared afterwards.
						if(curEnemySource.objID == enemyPullerID){
							curEnemySource.spineAnimation.state.SetAnimation(0, "Stand", true); //dia mesti kaya gini, kalau non array, dia gak ada animasi
							break;
						}
					}
					enemyPullerID = 0;
				}
			}
		}

		if(specialDeflector == 1){
			StartCoroutine(createDeflectorShield(destRow, destCol, deflectorID));
		}

		// Projectiles, hands and bombs have no Spine animation, so nothing below applies to them.
		if (objSource.objID == Board.ID_FIREBALL || objSource.objID == Board.ID_HAND_HAUL || objSource.isBomb){		//fireball, hand
			return;
		}

		// The SkeletonAnimation is fetched the first time it is needed and then kept on the
		// source.
		if(objSource.spineAnimation == null){
			objSource.spineAnimation = objToMove.GetComponent<SkeletonAnimation>();
		}

		AudioSource objAudio = objToMove.GetComponent<AudioSource>();
		// Facing follows the row change: a higher destination row clears FlipX and a lower one
		// sets it; a move within the row keeps the facing and records this object as prevObjID if
		// none is set yet this turn.
		if(curRow < destRow){
			objSource.spineAnimation.skeleton.FlipX = false;                    
		}
		else if(curRow > destRow){
			objSource.spineAnimation.skeleton.FlipX = true;
		} else {
			if(prevObjID == 0){
				prevObjID = objSource.objID;
			}
		}

		objSource.spineAnimation.loop = false;
		if(Board.currentOrder == Board.ORDER_PLAYER){
			// objID 1 is the hero, whose actions play named Spine animations, most of them
			// followed by a looping Stand.
			if(objSource.objID == 1){
				switch (curAction){
					case Board.ACTION_MOVE:
						objSource.spineAnimation.state.SetAnimation(0, "Strike_Move" , false).TimeScale = 0.4f;
						// The dash effect takes the hero's current facing.
						GameObject dash = Instantiate(dashPrefab, objToMove.transform.position, Quaternion.identity);
						SpriteRenderer dashRend = dash.GetComponent<SpriteRenderer>();
						dashRend.flipX = objSource.spineAnimation.skeleton.FlipX;
						break;
					case Board.ACTION_STRIKE:
						objSource.spineAnimation.state.SetAnimation(0, "Strike_Attack" , false);
						objSource.spineAnimation.state.AddAnimation(0, "Stand", true, 0);
						// The strike effect is spawned later by createStrikeExplosion, aimed using
						// strikeTarget.
						StartCoroutine(createStrikeExplosion(curAction, curPos, destPos, dest, prevObjID, strikeTarget));
						break;
					case Board.ACTION_PLAYER_ANIMATE_BLAST:
						//blast
						objSource.spineAnimation.state.SetAnimation(0, "Blast" , false);
						objSource.spineAnimation.state.AddAnimation(0, "Stand", true, 0);
						
						if(blastDir == 1){
							objSource.spineAnimation.skeleton.FlipX = false;
						} else if(blastDir == -1){
							objSource.spineAnimation.skeleton.FlipX = true;
						}
						break;	
					case Board.ACTION_PLAYER_START_HAUL:
						//shoot hand out
						objSource.spineAnimation.state.SetAnimation(0, "Grapple" , false);
						// For the grapple, blastDir 1 and 2 clear FlipX and -1 and 3 set it.
						if(blastDir == 1 || blastDir == 2){
							objSource.spineAnimation.skeleton.FlipX = false;
						} else if(blastDir == -1 || blastDir == 3) {
							objSource.spineAnimation.skeleton.FlipX = true;
						}
						break;
					case Board.ACTION_JUMP: case Board.ACTION_QUAKE:
						objSource.spineAnimation.state.AddAnimation(0, "Land" , false, 0.1f);
						break;
					case Board.ACTION_START_JUMP:
						objSource.spineAnimation.state.SetAnimation(0, "Jump" , false);
						break;
				default:
					break;
				}
			} else {
				switch (curAction){
					case Board.ACTION_HURT:
						objSource.spineAnimation.AnimationName = "Hitted";
						if(objAudio != null){
							objAudio.Play();
						}
						break;
				default:
					break;
				}

				// Once prevObjID is set, the hero turns toward the column of the object acting
				// now.
				if(prevObjID > 0){
					GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
					if(playerObject){
						HeroSource playerSource = playerObject.GetComponent<HeroSource>();

						if(playerSource.col < objSource.col){
							playerSource.spineAnimation.skeleton.FlipX = false;
						} else if(playerSource.col > objSource.col){
							playerSource.spineAnimation.skeleton.FlipX = true;
						}
					}
				}
			}
		} else if(Board.currentOrder == Board.ORDER_ENEMY){
			// On the enemies' turn only objects with IDs below ID_FIREBALL animate, and nothing
			// happens once the hero is gone.
			if(objSource.objID < Board.ID_FIREBALL){
				GameObject targetPlayer = GameObject.FindGameObjectWithTag("Player");
				if(targetPlayer == null){
					return;
				}
				HeroSource heroSourceNow = targetPlayer.GetComponent<HeroSource>();
				switch (curAction){
					case Board.ACTION_MOVE:
						if(!objSource.isDeflect){
							// Enemies with IDs above 1 play Move and the rest play Strike_Move,
							// both at double speed; a deflecting object plays neither.
							if(objSource.objID > 1){
								objSource.spineAnimation.state.SetAnimation(0, "Move" , false).TimeScale = 2f;
							} else {
								objSource.spineAnimation.state.SetAnimation(0, "Strike_Move" , false).TimeScale = 2f;
							}
						}
						break;
					case Board.ACTION_STRIKE:
						if(!objSource.isDeflect && !objSource.isBomb){

							if(objSource.objID <= 1){
								objSource.spineAnimation.state.SetAnimation(0, "Strike_Attack" , false);
							}
						}

						objSource.spineAnimation.state.AddAnimation(0, "Stand", true, 0);

						if(prevObjID > 0){
							if(heroSourceNow.col > objSource.col){
								objSource.spineAnimation.skeleton.FlipX = false;
							} else if(heroSourceNow.col < objSource.col){
								objSource.spineAnimation.skeleton.FlipX = true;
							}
						}
						// The hero's hit reaction follows 0.2 seconds later through
						// playerDelayHit.
						StartCoroutine(playerDelayHit(heroSourceNow, objSource));
						
						break;	
					case Board.ACTION_PLAYER_ANIMATE_BLAST:
						//enemyblast
						objSource.spineAnimation.state.SetAnimation(0, "Attack" , false);
						objSource.spineAnimation.state.AddAnimation(0, "Stand", true, 0);

						// FlipX is cleared when the hero has a higher column or row than this
						// object, and otherwise set when either one is lower.
						if(heroSourceNow.col > objSource.col || heroSourceNow.row > objSource.row){
							objSource.spineAnimation.skeleton.FlipX = false;
						} else if(heroSourceNow.col < objSource.col || heroSourceNow.row < objSource.row){
							objSource.spineAnimation.skeleton.FlipX = true;
						}
						
						break;
					case Board.ACTION_PLACE_BOMB:
						objSource.spineAnimation.state.SetAnimation(0, "Trow" , false);
						objSource.spineAnimation.state.AddAnimation(0, "Stand", true, 0);

						if(heroSourceNow.col > objSource.col || heroSourceNow.row > objSource.row){
							objSource.spineAnimation.skeleton.FlipX = false;
						} else if(heroSourceNow.col < objSource.col || heroSourceNow.row < objSource.row){
							objSource.spineAnimation.skeleton.FlipX = true;
						}

						break;
					case Board.ACTION_START_ANIMATE_TELEPORT:
						//ini enemy teleporter
						Debug.Log("ini enemy teleporter");
						objSource.spineAnimation.state.SetAnimation(0, "Attack" , false);
						objSource.spineAnimation.state.AddAnimation(0, "Stand", true, 0);
						break;
					case Board.ACTION_ENEMY_TELEPORT_PLAYER: case Board.ACTION_ENEMY_TELEPORT_ENEMY:
						//door xx
						Instantiate(blueTeleportPrefab, dest, Quaternion.identity);
						break;
					case Board.ACTION_PLAYER_START_HAUL:
						//grapple - aim it
						//intinya kaya Puller, dia langsung berubah ke posisi muncul aja
						if(heroSourceNow.col > objSource.col){
							objSource.spineAnimation.skeleton.FlipX = false;
							objSource.spineAnimation.state.SetAnimation(0, "Attack_Side" , false);
						} else if(heroSourceNow.col < objSource.col){
							objSource.spineAnimation.skeleton.FlipX = true;
							objSource.spineAnimation.state.SetAnimation(0, "Attack_Side" , false);
						} else if(heroSourceNow.row > objSource.row){
							objSource.spineAnimation.state.SetAnimation(0, "Attack_Down" , false);
						} else if(heroSourceNow.row < objSource.row){
							objSource.spineAnimation.state.SetAnimation(0, "Attack_Up" , false);
						}
						break;
				default:
					break;
				}
			}
		}
	}

	private IEnumerator playerDelayHit(HeroSource plSource, HeroSource objSource){
		yield return new WaitForSeconds(0.2f);
		// FlipX is set when the hero's column is higher than the attacker's and cleared when it is
		// lower; then Hitted plays once.
		if(plSource.col > objSource.col){
			plSource.spineAnimation.skeleton.FlipX = true;
		} else if(plSource.col < objSource.col){
			plSource.spineAnimation.skeleton.FlipX = false;
		}
		plSource.spineAnimation.state.SetAnimation(0, "Hitted", false);
	}

	private IEnumerator createStrikeExplosion(int curAction, Vector2 curPos, Vector2 destPos, Vector3 dest, int prevID, int strikeTarget){
		// The striker's effect is read now: the step's other actions change objSource during the wait.
		GameObject strikeAnimation = objSource.strikeAnimation;
		yield return new WaitForSeconds(0.25f);
		float curRow = curPos.x;
		float curCol = curPos.y;
		float destRow = destPos.x;
		float destCol = destPos.y;
		bool isFlipX = false;
		float rotateZ = 0f;

		// The effect lands one cell past dest in the direction of travel, and a row change
		// overrides a column change. Example: row 2 to row 4 puts it snapY below dest and rotates
		// it 270 degrees.
		Vector3 strikeDest = dest;
		if(curCol < destCol){
			strikeDest = new Vector3(dest.x + GameManagerSource.snapX, dest.y, dest.z);
		}

		if(curCol > destCol){
			strikeDest = new Vector3(dest.x - GameManagerSource.snapX, dest.y, dest.z);
			isFlipX = true;
		}

		if(curRow < destRow){
			strikeDest = new Vector3(dest.x, dest.y - GameManagerSource.snapY, dest.z);
			rotateZ = 270f;
		} 

		if(curRow > destRow){
			strikeDest = new Vector3(dest.x, dest.y + GameManagerSource.snapY, dest.z);
			rotateZ = 90f;
		} 

		GameObject strikeExplosion = Instantiate(strikeAnimation, strikeDest, Quaternion.identity);
		SpriteRenderer strikeRend = strikeExplosion.GetComponent<SpriteRenderer>();
		AudioSource strikeAudio = strikeExplosion.GetComponent<AudioSource>();
		if(strikeAudio != null){
			strikeAudio.mute = GameManagerSource.isSoundMute;
			strikeAudio.Play();
		}

		// When the hero is the recorded prevObjID, the effect moves to the side of dest that faces
		// the struck enemy, judged by the enemy's column against the starting column.
		if(prevID == 1){
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			foreach(GameObject enemyObject in enemies){
				HeroSource curEnemySource = enemyObject.GetComponent<HeroSource>();
				if(curEnemySource.objID == strikeTarget){
					if(curEnemySource.col > curCol){
						isFlipX = false;
						strikeDest = new Vector3(dest.x + GameManagerSource.snapX, dest.y, dest.z);
					} else if(curEnemySource.col < curCol){
						isFlipX = true;
						strikeDest = new Vector3(dest.x - GameManagerSource.snapX, dest.y, dest.z);
					}

					strikeExplosion.transform.position = strikeDest;
				}
			}
		}

		strikeRend.flipX = isFlipX;
		Quaternion newRot = Quaternion.Euler(0, 0, rotateZ);
		strikeExplosion.transform.rotation = newRot;
	}

	private void backToStand(HeroSource objSource){
		// Forces a garbage collection at each turn end, before the animation checks.
		System.GC.Collect();

		if (objSource.objID == Board.ID_FIREBALL || objSource.objID == Board.ID_HAND_HAUL || objSource.isBomb){		//fireball, hand
			return;
		}

		if(objSource.HP <= 0){
			return;
		}

		// Speed goes back to normal and Stand is queued to loop after the current animation.
		objSource.spineAnimation.timeScale = 1f;
		objSource.spineAnimation.state.AddAnimation(0, "Stand" , true, 0);
	}

	private void haulSwitchPosition(float destRow, float destCol){
		Vector3 position = objToMove.transform.position;
		// The switch tween below also calls actionCompleted, giving one action two completions;
		// lowering the counter first keeps the step's total equal to currentMove.Count. The
		// balance holds only when exactly one tween is started here.
		currentMoveCompletedAction--;
		if(Board.currentOrder == Board.ORDER_PLAYER){
			GameObject heroObject = GameObject.FindGameObjectWithTag("Player");
			HeroSource heroSource = heroObject.GetComponent<HeroSource>();
			// The hero on the player's turn, or the enemy matching Board.enemyObjectId on the
			// enemies' turn, is tweened to where the hand now is, at the haul's speed.
			animateTween(destRow, destCol, Board.ACTION_MOVE, position, heroObject, heroSource, "switch", moveSpeed);

		} else if(Board.currentOrder == Board.ORDER_ENEMY){
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			foreach(GameObject enemyObject in enemies){
				HeroSource curEnemySource = enemyObject.GetComponent<HeroSource>();
				if(curEnemySource.objID == Board.enemyObjectId){
					animateTween(destRow, destCol, Board.ACTION_MOVE, position, enemyObject, curEnemySource, "switch", moveSpeed);
				}
			}
		}
	}

	private void destroyHaulHand(){
		// Only the first object tagged haulHand is removed.
		GameObject targetObject = GameObject.FindGameObjectWithTag("haulHand");
		if(targetObject != null){
			Destroy(targetObject);
		}
	}

	private void fireballDamagePlayer(){
		// Each hit costs one HP; at zero the hero is removed and a defeat effect is spawned.
		GameObject targetPlayer = GameObject.FindGameObjectWithTag("Player");
		HeroSource heroSourceNow = targetPlayer.GetComponent<HeroSource>();
		if(heroSourceNow != null){
			heroSourceNow.HP--;
			heroSourceNow.spineAnimation.state.SetAnimation(0, "Hitted", false);

			if(heroSourceNow.HP <= 0){
				Instantiate(defeatedPrefab, targetPlayer.transform.position, Quaternion.identity);
				Destroy(targetPlayer);
				Debug.Log("player mati kena deflect");
			}
		}
	}

	private void fireballDamageEnemy(int targetFireball){
		GameObject targetObject = null;
		HeroSource objectHeroSource = null;
		// Only the first enemy whose objID matches is hit.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

		foreach(GameObject enemyObject in enemies){
			HeroSource curEnemySource = enemyObject.GetComponent<HeroSource>();
			if(curEnemySource.objID == targetFireball){
				targetObject = enemyObject;
				objectHeroSource = curEnemySource;
				break;
			}
		}

		if(objectHeroSource != null){
			objectHeroSource.HP--;
			objectHeroSource.showHeartsLeft();
			if(objectHeroSource.HP <= 0){
				Instantiate(defeatedPrefab, targetObject.transform.position, Quaternion.identity);
				Destroy(targetObject);
				// Pushes moveCount past totalMove once the target is defeated.
				moveCount = totalMove + 1;
			}

			// Destroy is deferred to the end of the frame, so targetObject is still non-null here
			// and a defeated bomb still explodes.
			if(targetObject != null){
				checkAttackBomb(objectHeroSource, targetObject);
			}
		}
	}

	void Update(){
		// Applies the global mute setting every frame, so a toggle takes effect on the next frame,
		// even in the middle of a clip.
		if(SMAudio != null){
			SMAudio.mute = GameManagerSource.isSoundMute;
		}
	}
}
