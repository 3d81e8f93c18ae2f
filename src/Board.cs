/*
 * Works out, on a 10x10 grid of Tile indexed [row][col], which tiles a unit can target and what
 * script of steps an action produces. getMovementList picks targets, either fixed jump offsets or
 * straight rays. applyMove then walks from source to destination and returns a list of steps, each
 * a list of string-keyed int[2] records (target id, from, to, action and extras). applyMove calls
 * itself for deflector pushes, haul pulls and the three haul phases, and it and haul2Actions share
 * private static flags that are cleared after each walk or by the haul code. Callers set
 * currentOrder, and enemyObjectId on enemy turns, before calling applyMove; getMoveList's
 * teleporter flag also carries over into applyMove.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static board logic on a MonoBehaviour; every member with a body is static except the empty Start
/// and Update.
/// </summary>
public class Board : MonoBehaviour {
	
	/// <summary>
	/// Action codes, stored in index 0 of a record's "action" entry. ACTION_NOTHING is
	/// getMoveList's default actionType, which takes the attack-range branch when enemy data is
	/// given.
	/// </summary>
	public const int ACTION_CHANGE_TURN = -2;
	public const int ACTION_NOTHING = -1;
	public const int ACTION_MOVE = 0;
	public const int ACTION_STRIKE = 1;
	public const int ACTION_HAUL = 2;
	public const int ACTION_BLAST = 3;
	public const int ACTION_JUMP = 4;
	public const int ACTION_QUAKE = 5;
	public const int ACTION_FALL = 6;
	public const int ACTION_HURT = 7;
	public const int ACTION_PLAYER_ANIMATE_BLAST = 8;
	public const int ACTION_FIREBALL_HIT_ENEMY = 9;
	public const int ACTION_FIREBALL_DISAPPEAR = 10;
	public const int ACTION_PLAYER_START_HAUL = 11;
	public const int ACTION_HAUL_GRAB = 12;
	public const int ACTION_HAUL_HAND_DISAPPEAR = 13;
	public const int ACTION_ENEMY_HAULED = 14;
	public const int ACTION_HAUL_HAND_RETURN = 15;
	public const int ACTION_END_GRAPLING = 16;
	public const int ACTION_ENEMY_END_HAULED = 17;
	public const int ACTION_TELEPORT = 18;
	public const int ACTION_HAUL_SPECIAL_1 = 19;
	public const int ACTION_HAUL_SPECIAL_2 = 20;
	public const int ACTION_HAUL_SPECIAL_3 = 21;
	public const int ACTION_CLAWER = 22;
	public const int ACTION_EXPLODER = 23;
	public const int ACTION_PLACE_BOMB = 24;
	public const int ACTION_THROW_BOMB = 25;
	public const int ACTION_ENEMY_TELEPORTER = 26;
	public const int ACTION_ENEMY_TELEPORT_ATTACK = 27;
	public const int ACTION_ENEMY_TELEPORT_2 = 28;
	public const int ACTION_ENEMY_TELEPORT_PLAYER = 29;
	public const int ACTION_ENEMY_TELEPORT_ENEMY = 30;
	public const int ACTION_ENEMY_DEFLECTOR = 31;
	public const int ACTION_FIREBALL_DEFLECTED = 32;
	public const int ACTION_FIREBALL_HIT_PLAYER = 33;
	public const int ACTION_INSTANT_KILL = 34;
	public const int ACTION_SPECIAL_BOMB = 35;
	public const int ACTION_SPAWN_BULLET = 36;
	public const int ACTION_START_JUMP = 37;
	public const int ACTION_START_ANIMATE_TELEPORT = 38;
	/// <summary>
	/// Tile.type values. Walls, holes, grapple points and enemy bombs block jumps. Walls and enemy
	/// bombs stop movement rays and the walk in applyMove, and the four arrows redirect that walk.
	/// </summary>
	public const int TYPE_NORMAL = 0;
	public const int TYPE_SPIKE_FLOOR = 1;
	public const int TYPE_FLOOR_HOLE = 2;
	public const int TYPE_WALL = 3;
	public const int TYPE_ARROW_RIGHT = 4;
	public const int TYPE_ARROW_DOWN = 5;
	public const int TYPE_ARROW_LEFT = 6;
	public const int TYPE_ARROW_UP = 7;
	public const int TYPE_EYE_BUTTON = 8;
	public const int TYPE_CABLE = 9;
	public const int TYPE_GRAPLING = 10;
	public const int TYPE_TELEPORTER_BLUE = 11;
	public const int TYPE_TELEPORTER_ORANGE = 12;
	public const int TYPE_TELEPORTER_GREEN = 13;
	public const int TYPE_CRACKED_FLOOR = 14;
	public const int TYPE_SPIKE_WALL_BACK = 15;
	public const int TYPE_SPIKE_WALL_FRONT = 16;
	public const int TYPE_SPIKE_WALL_LEFT = 17;
	public const int TYPE_SPIKE_WALL_RIGHT = 18;
	public const int TYPE_ENEMY_BOMB = 19;
	
	/// <summary>
	/// Values of currentOrder. ORDER_PLAYER makes applyMove act with id 1 and ORDER_ENEMY with
	/// enemyObjectId. Any other value, ORDER_TRAP included, leaves the acting id at 0 unless a
	/// custom id is passed.
	/// </summary>
	public const int ORDER_PLAYER = 200;
	public const int ORDER_ENEMY = 201;
	public const int ORDER_TRAP = 202;
	
	/// <summary>
	/// Signed row and column deltas: up and left are -1, down and right are +1, so one step adds
	/// them to the current row or column.
	/// </summary>
	const int MOVE_UP = -1;
	const int MOVE_DOWN = 1;
	const int MOVE_NONE = 0;
	const int MOVE_RIGHT = 1;
	const int MOVE_LEFT = -1;

	/// <summary>
	/// Object ids used as record targets for things that are not board units: the fireball of a
	/// blast and the hand of a haul.
	/// </summary>
	public const int ID_FIREBALL = 100;
	public const int ID_HAND_HAUL = 101;
	public const int ID_BOMB = 300;
	
	/// <summary>
	/// Id of the unit that started a haul. It is set on the hand's first pass, carried in each grab
	/// record and cleared after the walk.
	/// </summary>
	static int enemyPullerID = 0;
	/// <summary>
	/// Id of the unit a haul grabbed, held while phase three runs. A nonzero value makes
	/// haul2Actions choose its end-of-haul actions, and the haul driver resets it to 0 afterwards.
	/// </summary>
	static int enemyHaul3ID = 0;
	/// <summary>
	/// Whose turn applyMove is building for; it is compared against the ORDER_ constants.
	/// </summary>
	public static int currentOrder = 0;
	/// <summary>
	/// Acting enemy's object id on enemy turns. applyMove zeroes it on player turns, and a strike
	/// only produces a hurt record when the struck id differs from it.
	/// </summary>
	public static int enemyObjectId = 0;
	/// <summary>
	/// True once a unit has been struck, hit or pushed in the current walk, or when a custom id was
	/// passed. While it is set, a spike wall whose spiked side the push meets kills instantly, and
	/// a spike wall ends a fireball with a hurt record.
	/// </summary>
	static bool justAttacked = false;
	/// <summary>
	/// Last floor hole crossed by a haul hand, together with holeInPath. The hand phase writes
	/// these and this class never clears them.
	/// </summary>
	public static int holeRow = 0;
	public static int holeCol = 0;
	public static bool holeInPath = false;
	public static int totalSpikeInPath = 0;
	/// <summary>
	/// Set while the player is being dragged to a grapple point. Holes and spike floors become
	/// plain moves, and the grapple tile ends the walk with ACTION_END_GRAPLING.
	/// </summary>
	static bool isGrappling = false;
	/// <summary>
	/// Set when the moving unit flies, taken from the tile being left or from the struck or grabbed
	/// unit. Holes and spike floors then become plain moves for the rest of the walk.
	/// </summary>
	static bool isFlying = false;
	/// <summary>
	/// Set once a fireball bounces off a deflector, so that its final pass hits the player instead
	/// of vanishing.
	/// </summary>
	static bool isFireballDeflected = false;
	/// <summary>
	/// Phase-three haul flags: the grabbed unit flies, it fell into a hole, or its push met the
	/// acting unit's own id. haul2Actions reads the last two, and the haul driver clears all three.
	/// </summary>
	static bool haulHand3_isFlying = false;
	static bool haulHand3_fall = false;
	static bool haulHand3_switch = false;
	/// <summary>
	/// Set by getMoveList when the enemy's attack type is teleporter, and kept until the next
	/// getMoveList call. While it is set, applyMove treats a floor hole as a plain move.
	/// </summary>
	static bool isTeleporter = false;
	/// <summary>
	/// The eight neighbours as (row, col) offsets; a quake hits these around its landing tile.
	/// </summary>
	public static int[][] quakeDirrArr = new int[][]{
		new int[]{ 0, 1 },
		new int[]{ 1, 0 },
		new int[]{ 0, -1 },
		new int[]{ -1, 0 },
		new int[]{ 1, 1 },
		new int[]{ -1, 1 },
		new int[]{ -1, -1 },
		new int[]{ 1, -1 }
	};
	
	
	/// <summary>
	/// Four straight steps as (row, col): right, down, left, up. getMoveList relies on even indices
	/// changing the column and odd ones changing the row.
	/// </summary>
	public static int[][] dirArr = new int[][]{
		new int[]{ 0, 1 },
		new int[]{ 1, 0 },
		new int[]{ 0, -1 },
		new int[]{ -1, 0 }
	};
	
	/// <summary>
	/// Jump offsets as (row, col): the four diagonals first, then two-tile hops in the four
	/// straight directions.
	/// </summary>
	public static int[][] jumpDirArr = new int[][]{
		new int[]{ 1, 1 },
		new int[]{ 1, -1 },
		new int[]{ -1, -1 },
		new int[]{ -1, 1 },
		new int[]{ 0, 2 },
		new int[]{ 2, 0 },
		new int[]{ 0, -2 },
		new int[]{ -2, 0 }
	};

	/// <summary>
	/// Copy of the phase-two hand steps. Phase three reads its count to build the same number of
	/// hand records.
	/// </summary>
	static List<List<Dictionary<string, int[]>>> haul2DataForHaul3;
	
	/// <summary>
	/// Board that haul2Actions reads to see whether the grabbed unit's end tile is a hole; indexed
	/// [row][col].
	/// </summary>
	public static Tile[][] tilesArray;
	
	static GameObject move;
	static MovementSource moveSource;
	/// <summary>
	/// GameManager object and component. They are found on the first applyMove call and used only
	/// when a walk crosses an eye button.
	/// </summary>
	static GameObject gManager;
	static GameManagerSource gmSource;
	
	/// <summary>
	/// Builds a 10x10 grid of default tiles indexed [row][col]. Every method here assumes those
	/// bounds, 0 to 9 on each axis.
	/// </summary>
	public static Tile[][] makeEmptyArray(){
		Tile[][] newArr = new Tile[10][];
		
		for(int i = 0; i < 10; ++i){
			Tile[] newRow = new Tile[10];
			for(int j = 0; j < 10; ++j){
				Tile newTile = new Tile();
				newRow[j] = newTile;
			}
			newArr[i] = newRow;
		}
		return newArr;
	}
	
	/// <summary>
	/// Joins each tile's text with "|" placed before each piece; an empty list gives an empty
	/// string.
	/// </summary>
	public static string logTiles(List<Tile> tiles){
		string str = string.Empty;
		for(int i = 0; i < tiles.Count; ++i){
			str += "|"+ tiles[i].ToString();
		}
		return str;
	}
	
	/// <summary>
	/// Picks target tiles for an action: jumps and quakes use the fixed jump offsets, and every
	/// other action casts straight rays. Vector2 holds x as column and y as row, so source.y is
	/// passed as the row.
	/// </summary>
	public static List<Tile> getMovementList(Tile[][] tiles, int actionType, Vector2 source, EnemyActions eActions = null){
		List<Tile> listOfMoveTarget = new List<Tile>();
		
		if(actionType == Board.ACTION_JUMP || actionType == Board.ACTION_QUAKE){
			List<Tile> jumpPos = getJumpPos(tiles, source.y, source.x);
			listOfMoveTarget.AddRange(jumpPos.ToArray());
		}else{
			List<Tile> moveList = getMoveList(tiles, source.y, source.x, eActions, actionType);
			listOfMoveTarget.AddRange(moveList.ToArray());
		}
		
		return listOfMoveTarget;
	}
	
	/// <summary>
	/// Returns copies of up to eight jump tiles that are on the board, hold no object other than id
	/// 1, and are not wall, hole, grapple point or enemy bomb. Example: from row 0, col 0 only
	/// (1,1), (0,2) and (2,0) survive the bounds check.
	/// </summary>
	public static List<Tile> getJumpPos(Tile[][] tiles, float row, float col){
		List<Tile> tilePos = new List<Tile>();
		
		for(int i = 0; i < 8; ++i){
			int r = (int)row;
			int c = (int)col;
			
			r += jumpDirArr[i][0];
			c += jumpDirArr[i][1];
			
			if(r > 9 || r < 0 || c > 9 || c < 0){
				continue;
			}
			
			// A new Tile is filled instead of returning the board's own entry, so editing the
			// returned tiles does not edit the board array.
			Tile dest = new Tile();
			int tileType = tiles[r][c].type;
			int objOnThis = tiles[r][c].ob;
			float tX = tiles[r][c].x, tY = tiles[r][c].y;
			
			// Id 1 passes, so a tile holding it stays a target; any larger id rules the tile out.
			if(objOnThis > 1){
				continue;
			}
			
			switch(tileType){
				case TYPE_WALL:
				case TYPE_FLOOR_HOLE:
				case TYPE_GRAPLING:
				case Board.TYPE_ENEMY_BOMB:
					continue;
			}
			
			dest.row = r;
			dest.col = c;
			dest.type = tileType;
			dest.ob = objOnThis;
			dest.x = tX;
			dest.y = tY;
			
			tilePos.Add(dest);
		}
		
		return tilePos;
	}
	
	/// <summary>
	/// Casts up to four straight rays and returns a copy of each tile reached. Without enemy data
	/// the range is 10, so a ray runs to the edge. With enemy data, ACTION_MOVE uses moveRange and
	/// any other action uses attackRange. Occupied tiles are listed and do not stop a ray, while
	/// walls and enemy bombs stop it before being listed.
	/// </summary>
	public static List<Tile> getMoveList(Tile[][] tiles, float row, float col, EnemyActions eActions = null, int actionType = ACTION_NOTHING){
		int mRange = 10, aRange = 0, moveRange = 0;
		if(eActions != null){
			mRange = eActions.moveRange;
			aRange = eActions.attackRange;
			if(actionType == ACTION_MOVE){
				moveRange = mRange;
			}else{
				moveRange = aRange;
			}
			
			// This static flag outlives the call; applyMove reads it later at floor holes.
			if(eActions.attackType == EnemyAttack.teleporter){
				isTeleporter = true;
			}else{
				isTeleporter = false;
			}
		}else{
			moveRange = mRange;
			isTeleporter = false;
		}
		List<Tile> tilePos = new List<Tile>();
		
		for(int dirIdx = 0; dirIdx < 4; ++dirIdx){
			if(eActions != null){
				// Even dirArr indices step along a row (the column changes); odd ones step between
				// rows.
				if(!eActions.canMoveHorizontal){
					if(dirIdx == 0 || dirIdx == 2){
						continue;
					}
				}
				
				if(!eActions.canMoveVertical){
					if(dirIdx == 1 || dirIdx == 3){
						continue;
					}
				}
			}
			int r = (int)row;
			int c = (int)col;
			// r and c carry over from step to step, so each step extends the same ray from the
			// previous tile.
			for(int idxMove = 0; idxMove < moveRange; ++idxMove){
				r += dirArr[dirIdx][0];
				c += dirArr[dirIdx][1];
				
				if(r > 9 || r < 0 || c > 9 || c < 0){
					break;
				}
				
				Tile dest = new Tile();
				int tileType = tiles[r][c].type;
				int objOnThis = tiles[r][c].ob;
				float tX = tiles[r][c].x, tY = tiles[r][c].y;
				
				if(tileType == Board.TYPE_WALL || tileType == Board.TYPE_ENEMY_BOMB){
					break;
				}else if(tileType == Board.TYPE_GRAPLING){
					if((actionType == ACTION_MOVE || actionType == ACTION_BLAST || actionType == ACTION_ENEMY_TELEPORTER || actionType == ACTION_STRIKE)){ //jangan pernah bisa bergeser ke grapling, walau normal
						break;
					}
					if(eActions != null && eActions.attackType == EnemyAttack.puller){ //kalo puller, gak bisa banget
						break;
					}else if(actionType == ACTION_HAUL){ //kalo hauling, bisa nyebrang
						continue;
					}
				}
				
				dest.row = r;
				dest.col = c;
				dest.type = tileType;
				dest.ob = objOnThis;
				dest.x = tX;
				dest.y = tY;
				
				tilePos.Add(dest);
			}
		}
		return tilePos;
	}
	
	/// <summary>
	/// This returns a tile of checkType other than the one at otherPos: the first of the last row
	/// that holds one. If there is none, it returns (0,0).
	/// </summary>
	static Vector2 findOtherTeleporter(Vector2 otherPos, int checkType, Tile[][] tiles){
		// otherPos is (x = column, y = row), the same order the returned vector uses.
		int r = (int)otherPos.y;
		int c = (int)otherPos.x;
		Vector2 getTele = new Vector2();
		
		for(int i = 0; i < 10; ++i){
			for(int j = 0; j < 10; ++j){
				if(i == r && j == c){
					continue;
				}
				Tile tile = tiles[i][j];
				int tileType = tile.type;
				if(tileType == checkType){
					getTele.x = j;
					getTele.y = i;
					break;
				}
			}
		}
		return getTele;
	}
	
	/// <summary>
	/// Builds the hand's record for pass i of a haul return from (curRow, curCol) to (rowCheck,
	/// colCheck). Passes before the last are plain hand moves. The last pass also records originPos
	/// (dest as row, col) and picks how the haul ends, and it may add a second record that makes id
	/// 1 fall.
	/// </summary>
	static List<Dictionary<string, int[]>> haul2Actions(int i, float tilesToMove, int curRow, int curCol, int rowCheck, int colCheck, Vector2 dest){
		List<Dictionary<string, int[]>> listOfDict = new List<Dictionary<string, int[]>>();
		Dictionary<string, int[]> newDict = new Dictionary<string, int[]>();
		Dictionary<string, int[]> othDict = new Dictionary<string, int[]>();
		
		newDict.Add("target", new int[]{ ID_HAND_HAUL, 0 });
		newDict.Add("from", new int[]{ curRow, curCol });
		newDict.Add("to", new int[]{ rowCheck, colCheck });
		newDict.Add("handBack", new int[]{ 1, 1 });
		
		// tilesToMove is the number of hand passes, so i == tilesToMove - 1 is the last one; with
		// 3 passes that is i = 2.
		if(i < tilesToMove-1){
			
			newDict.Add("action", new int[]{ ACTION_MOVE, 0 });
		}else{
			
			newDict.Add("originPos", new int[]{(int)dest.y, (int)dest.x });
			// enemyHaul3ID is nonzero only during phase three of a haul that grabbed something.
			if(enemyHaul3ID > 0){
				
				if(haulHand3_fall){
					newDict.Add("action", new int[]{ Board.ACTION_HAUL_HAND_RETURN, 0 });
				}
				
				// Both branches require haulHand3_switch, so enemyMoved always equals that flag
				// whatever haulHand3_fall is.
				bool enemyMoved = false;
				if(!haulHand3_fall && haulHand3_switch){
					enemyMoved = true;
				}else if(haulHand3_fall && haulHand3_switch){
					enemyMoved = true;
				}
				
				if(enemyMoved){
					// Dictionary.Add throws on an existing key, so the earlier action is removed
					// first; Remove on a missing key just returns false.
					newDict.Remove("action");
					newDict.Add("action", new int[]{ ACTION_ENEMY_END_HAULED, 0 });
					Tile[][] tiles = tilesArray;
					Tile destTile = tiles[curRow][curCol];
					int tileType = destTile.type;
					// The tile checked is this pass's starting tile in the static tilesArray, not
					// the board passed to applyMove.
					if(tileType == Board.TYPE_FLOOR_HOLE){
						othDict.Add("target", new int[]{ 1, 0 });
						othDict.Add("from", new int[]{rowCheck, colCheck});
						othDict.Add("to", new int[]{ curRow, curCol });
						othDict.Add("action", new int[]{ Board.ACTION_FALL, 0 });
					}
				}else{
					newDict.Remove("action");
					newDict.Add("action", new int[]{ Board.ACTION_HAUL_HAND_RETURN, 0 });
				}
			}else{
				newDict.Add("action", new int[]{ Board.ACTION_HAUL_HAND_RETURN, 0 });
			}
		}
		
		listOfDict.Add(newDict);
		// The fall record is added only when it was filled, and it comes after the hand record.
		if(othDict.ContainsKey("target")){
			listOfDict.Add(othDict);
		}

		return listOfDict;
	}
	
	/// <summary>
	/// Walks from src to dest one tile per pass and returns a list of steps. Each step is a list of
	/// records keyed "target", "from", "to", "action" plus extras, every value an int[2] holding
	/// either a (row, col) pair or a value in index 0. The loop body can rewrite i, moveLength,
	/// position and direction, and some actions break, return early or call this method again.
	/// </summary>
	public static List<List<Dictionary<string, int[]>>> applyMove(Tile[][] tiles, int actionType, Vector2 src, Vector2 dest, int customTargetID = -1){
		// Found once and cached in statics; only the eye-button case uses it.
		if(gManager == null){
			gManager = GameObject.Find("GameManager");
			gmSource = gManager.GetComponent<GameManagerSource>();
		}
		List<List<Dictionary<string, int[]>>> moves = new List<List<Dictionary<string, int[]>>>();
		float r1 = src.y, c1 = src.x;
		bool isCustomTarget = false;
		
		// Acting id: 1 on the player's turn (which also zeroes enemyObjectId), enemyObjectId on
		// the enemy's turn, otherwise 0.
		int targetId = 0;
		if(currentOrder == Board.ORDER_PLAYER){
			targetId = 1;
			enemyObjectId = 0;
		}else if(currentOrder == ORDER_ENEMY){
			targetId = enemyObjectId;
		}
		// Recursive push calls move another unit through a custom id. That id also counts as an
		// attack, so spike walls ahead can kill the unit.
		if(customTargetID > -1){
			targetId = customTargetID;
			isCustomTarget = true;
			justAttacked = true;
		}
		
		// moveLength is the distance along one axis, and when both axes change the column distance
		// wins. Example: src (x 2, y 5) to dest (x 2, y 1) gives MOVE_UP and a length of 4.
		float totalMoveRow = dest.y - src.y;
		float totalMoveCol = dest.x - src.x;
		
		int moveRowDir = MOVE_NONE, moveColDir = MOVE_NONE;
		float moveLength = 0;
		if(totalMoveRow < 0){
			moveRowDir = MOVE_UP;
			moveLength = totalMoveRow * -1;
		}else if(totalMoveRow > 0){
			moveRowDir = MOVE_DOWN;
			moveLength = totalMoveRow;
		}
		
		if(totalMoveCol < 0){
			moveColDir = MOVE_LEFT;
			moveLength = totalMoveCol * -1;
		}else if(totalMoveCol > 0){
			moveColDir = MOVE_RIGHT;
			moveLength = totalMoveCol;
		}
		
		int grabbedRow = -1, grabbedCol = -1;
		
		// Push steps of a deflector hit by a fireball. They are merged into the fireball's
		// remaining steps, one per pass.
		List<List<Dictionary<string, int[]>>> removeDeflectorFx = new List<List<Dictionary<string, int[]>>>();
		int deflectorFxIdx = 0;
		bool deflectorActive = false;
		
		// moveLength is a float and can grow inside the loop, as blast and haul do on their first
		// pass.
		for(int i = 0; i < moveLength; ++i){
			int r2 = (int)r1 + moveRowDir, c2 = (int)c1 + moveColDir;
			int r1_i = (int)r1, c1_i = (int)c1;
			if(grabbedRow > -1){
				Debug.Log("perbarui grabbedRow dan grabbedCol");
				grabbedRow += moveRowDir;
				grabbedCol += moveColDir;
			}
			
			// continue also skips the advance at the loop's end. Once the next tile is off the
			// board, every remaining pass lands here and nothing more is added.
			if(r2 > 9 || r2 < 0 || c2 > 9 || c2 < 0){
				continue;
			}
			
			Tile nextTile = tiles[r2][c2];
			Tile t1 = tiles[r1_i][c1_i];
			int tileOB = nextTile.ob;
			int tileType = nextTile.type;
			// enemySpecialType of the tile ahead and of the tile being left, compared with Tile's
			// flying and deflector constants.
			string tileSpecialType = nextTile.enemySpecialType;
			string t1SpecialType = t1.enemySpecialType;
			
			List<Dictionary<string, int[]>> move = new List<Dictionary<string, int[]>>();
			Dictionary<string, int[]> newDict = new Dictionary<string, int[]>();
			// A clawer makes two records per tile: the actor strikes it, and id 1 is hurt on it.
			// The loop keeps going, giving one step per tile up to dest.
			if(actionType == Board.ACTION_CLAWER){
				Dictionary<string, int[]> clawer1 = new Dictionary<string, int[]>();
				clawer1.Add("target", new int[]{ targetId, 0 });
				clawer1.Add("from", new int[]{ r2, c2 });
				clawer1.Add("to", new int[]{ r2, c2 });
				clawer1.Add("action", new int[]{ ACTION_STRIKE, 0 });
				move.Add(clawer1);
				
				Dictionary<string, int[]> clawer2 = new Dictionary<string, int[]>();
				clawer2.Add("target", new int[]{ 1, 0 });
				clawer2.Add("from", new int[]{ r2, c2 });
				clawer2.Add("to", new int[]{ r2, c2 });
				clawer2.Add("action", new int[]{ ACTION_HURT, 0 });
				move.Add(clawer2);
				
				moves.Add(move);
			}
			// One step moving id 1 from src to dest, after which the walk ends.
			if(actionType == Board.ACTION_ENEMY_TELEPORTER){
				Dictionary<string, int[]> teleport = new Dictionary<string, int[]>();
				teleport.Add("target", new int[]{1, 0});
				teleport.Add("from", new int[]{ (int)src.y, (int)src.x });
				teleport.Add("to", new int[]{ (int)dest.y, (int)dest.x });
				teleport.Add("action", new int[]{ACTION_ENEMY_TELEPORT_ATTACK, 0});
				move.Add(teleport);
				moves.Add(move);
				break;
			}
			// Teleport swap. At distance one everything fits in one step, with any hole or spike
			// reaction of id 1 at src listed before the teleports. Longer distances take two
			// steps: pass 0 only starts the actor's teleport animation, and pass 1 teleports id 1
			// and then lists the reaction.
			if(actionType == Board.ACTION_ENEMY_TELEPORT_2){
				if(moveLength == 1){
					Tile tileOnSrc = tiles[(int)src.y][(int)src.x];
					int otherDestType = tileOnSrc.type;
					if(otherDestType == TYPE_FLOOR_HOLE){
						Dictionary<string, int[]> playerFall = new Dictionary<string, int[]>();
						playerFall.Add("target", new int[]{1, 0});
						playerFall.Add("from", new int[]{ (int)src.y, (int)src.x });
						playerFall.Add("to", new int[]{ (int)src.y, (int)src.x });
						playerFall.Add("action", new int[]{ACTION_FALL, 0});
						move.Add(playerFall);
					}
					if(otherDestType == TYPE_SPIKE_FLOOR){
						Dictionary<string, int[]> playerHurt = new Dictionary<string, int[]>();
						playerHurt.Add("target", new int[]{1, 0});
						playerHurt.Add("from", new int[]{ (int)src.y, (int)src.x });
						playerHurt.Add("to", new int[]{ (int)src.y, (int)src.x });
						playerHurt.Add("action", new int[]{ACTION_HURT, 0});
						move.Add(playerHurt);
					}
					Dictionary<string, int[]> enemyTeleported = new Dictionary<string, int[]>();
					enemyTeleported.Add("target", new int[]{targetId, 0});
					enemyTeleported.Add("from", new int[]{ (int)dest.y, (int)dest.x });
					enemyTeleported.Add("to", new int[]{ (int)dest.y, (int)dest.x });
					enemyTeleported.Add("action", new int[]{ACTION_ENEMY_TELEPORT_ENEMY, 0});
					move.Add(enemyTeleported);
					Dictionary<string, int[]> teleport = new Dictionary<string, int[]>();
					teleport.Add("target", new int[]{1, 0});
					teleport.Add("from", new int[]{ (int)src.y, (int)src.x });
					teleport.Add("to", new int[]{ (int)src.y, (int)src.x });
					teleport.Add("action", new int[]{ACTION_ENEMY_TELEPORT_PLAYER, 0});
					move.Add(teleport);
					Dictionary<string, int[]> animate = new Dictionary<string, int[]>();
					animate.Add("target", new int[]{targetId, 0});
					animate.Add("from", new int[]{ (int)dest.y, (int)dest.x });
					animate.Add("to", new int[]{ (int)dest.y, (int)dest.x });
					animate.Add("action", new int[]{ACTION_START_ANIMATE_TELEPORT, 0});
					move.Add(animate);
					moves.Add(move);
					break;
				}else{
					if(i == 0){
						Dictionary<string, int[]> animate = new Dictionary<string, int[]>();
						animate.Add("target", new int[]{targetId, 0});
						animate.Add("from", new int[]{ (int)dest.y, (int)dest.x });
						animate.Add("to", new int[]{ (int)dest.y, (int)dest.x });
						animate.Add("action", new int[]{ACTION_START_ANIMATE_TELEPORT, 0});
						move.Add(animate);
						moves.Add(move);
						// continue skips the position advance; the next pass reads only src and
						// dest, so the position is not needed.
						continue;
					}else{
						Dictionary<string, int[]> teleport = new Dictionary<string, int[]>();
						teleport.Add("target", new int[]{1, 0});
						teleport.Add("from", new int[]{ (int)src.y, (int)src.x });
						teleport.Add("to", new int[]{ (int)src.y, (int)src.x });
						teleport.Add("action", new int[]{ACTION_ENEMY_TELEPORT_PLAYER, 0});
						move.Add(teleport);
						
						Tile tileOnSrc = tiles[(int)src.y][(int)src.x];
						int otherDestType = tileOnSrc.type;
						if(otherDestType == TYPE_FLOOR_HOLE){
							Dictionary<string, int[]> playerFall = new Dictionary<string, int[]>();
							playerFall.Add("target", new int[]{1, 0});
							playerFall.Add("from", new int[]{ (int)src.y, (int)src.x });
							playerFall.Add("to", new int[]{ (int)src.y, (int)src.x });
							playerFall.Add("action", new int[]{ACTION_FALL, 0});
							move.Add(playerFall);
						}
						if(otherDestType == TYPE_SPIKE_FLOOR){
							Dictionary<string, int[]> playerHurt = new Dictionary<string, int[]>();
							playerHurt.Add("target", new int[]{1, 0});
							playerHurt.Add("from", new int[]{ (int)src.y, (int)src.x });
							playerHurt.Add("to", new int[]{ (int)src.y, (int)src.x });
							playerHurt.Add("action", new int[]{ACTION_HURT, 0});
							move.Add(playerHurt);
						}
						Dictionary<string, int[]> enemyTeleported = new Dictionary<string, int[]>();
						enemyTeleported.Add("target", new int[]{targetId, 0});
						enemyTeleported.Add("from", new int[]{ (int)dest.y, (int)dest.x });
						enemyTeleported.Add("to", new int[]{ (int)dest.y, (int)dest.x });
						enemyTeleported.Add("action", new int[]{ACTION_ENEMY_TELEPORT_ENEMY, 0});
						move.Add(enemyTeleported);
						moves.Add(move);
						break;
					}
				}
			}
			// Places bombs on the four tiles next to dest, then returns at once. Coordinates are
			// clamped to 0..9, so at an edge a neighbour can fold back onto dest itself; for
			// example, with dest x 0 the left neighbour x -1 becomes 0.
			if(actionType == Board.ACTION_EXPLODER){
				Debug.Log("target exploder ("+ dest.y +", "+ dest.x +")");
				for(int i2dir = 0; i2dir < 4; ++i2dir){
					Vector2 explode = new Vector2(dest.x, dest.y);
					explode.x += dirArr[i2dir][1];
					explode.y += dirArr[i2dir][0];
					
					if(explode.x > 9){
						explode.x = 9;
					}
					if(explode.x < 0){
						explode.x = 0;
					}
					if(explode.y > 9){
						explode.y = 9;
					}
					if(explode.y < 0){
						explode.y = 0;
					}
					
					Tile destTile = tiles[(int)explode.y][(int)explode.x];
					int destTileOb = destTile.ob;
					int destTileType = destTile.type;
					// Blocked tiles and occupied tiles get no bomb.
					if(destTileType == Board.TYPE_WALL || destTileType == Board.TYPE_FLOOR_HOLE || destTileType == Board.TYPE_GRAPLING || destTileType == Board.TYPE_CABLE){
						continue;
					}
					if(destTileOb > 0){
						continue;
					}
					
					int bombCount = i+1;
					if(tileOB == 1 && i > 0){
						bombCount+=10;
						Debug.Log("tambahan khusus = "+ bombCount);
					}
					
					// Each bomb is its own step, targeted at id 1, with its count in
					// placeBombValue.
					Dictionary<string, int[]> trap = new Dictionary<string, int[]>();
					List< Dictionary<string, int[]> > trapElement = new List< Dictionary<string, int[]> >();
					trap.Add("target", new int[]{ 1, 0 });
					trap.Add("from", new int[]{ (int)explode.y, (int)explode.x });
					trap.Add("to", new int[]{ (int)explode.y, (int)explode.x });
					trap.Add("action", new int[]{ ACTION_PLACE_BOMB, 0 });
					trap.Add("placeBombValue", new int[]{ bombCount, 0 });
					trapElement.Add(trap);
					moves.Add(trapElement);
				}
				return moves;
			}else if(actionType == Board.ACTION_THROW_BOMB){
				Dictionary<string, int[]> trap = new Dictionary<string, int[]>();
				trap.Add("target", new int[]{ targetId, 0 });
				trap.Add("from", new int[]{ (int)dest.y, (int)dest.x });
				trap.Add("to", new int[]{ (int)dest.y, (int)dest.x });
				trap.Add("action", new int[]{ ACTION_PLACE_BOMB, 0 });
				move.Add(trap);
				moves.Add(move);
				break;
			}else  if(actionType == Board.ACTION_TELEPORT && currentOrder == Board.ORDER_ENEMY){
				Vector2 telepA = new Vector2(c1, r1);
				Vector2 telepB = findOtherTeleporter(telepA, Board.TYPE_TELEPORTER_BLUE, tiles);
				r1 = telepB.y;
				c1 = telepB.x;
				r2 = (int)r1;
				c2 = (int)c1;
				newDict.Add("target", new int[]{targetId, 0});
				newDict.Add("action", new int[]{ACTION_TELEPORT, 0});
				newDict.Add("from", new int[]{r1_i, c1_i});
				newDict.Add("to", new int[]{(int)r1, (int)c1});
				move.Add(newDict);
				
				Tile telepDest = tiles[(int)r1][(int)c1];
				int ob = telepDest.ob;
				if(ob > 0){
					Dictionary<string, int[]> move2 = new Dictionary<string, int[]>();
					move2.Add("target", new int[]{ob, 0});
					move2.Add("action", new int[]{ACTION_TELEPORT, 0});
					move2.Add("from", new int[]{(int)r1, (int)c1});
					move2.Add("to", new int[]{(int)telepA.y, (int)telepA.x});
					move.Add(move2);
				}
				moves.Add(move);
				i = (int)moveLength;
			}
			
			// Move or strike. The record's target stays the actor. On an occupied tile the action
			// becomes a strike and targetId becomes the struck unit, so the later passes move that
			// unit instead, pushing it along the rest of the path.
			if(actionType == Board.ACTION_MOVE || actionType == Board.ACTION_STRIKE){
				newDict.Add("target", new int[]{targetId, 0});
				switch(tileType){
					case Board.TYPE_NORMAL: case Board.TYPE_EYE_BUTTON: case Board.TYPE_CABLE: case Board.TYPE_CRACKED_FLOOR://normal
						if(tileOB == 0){
							newDict.Add("action", new int[]{actionType, 0});
						}else{
							// With a custom id, a pushed unit that meets the actor's own id just
							// moves and sets haulHand3_switch; any other occupant is struck.
							if(!isCustomTarget){
								newDict.Add("action", new int[]{ACTION_STRIKE, 0});
								newDict.Add("strikeTarget", new int[]{tileOB, 0});
								actionType = ACTION_STRIKE;
								targetId = nextTile.ob;
							}else{
								int playerTarget = 0;
								if(currentOrder == Board.ORDER_PLAYER){
									playerTarget = 1;
								}else if(currentOrder == ORDER_ENEMY){
									playerTarget = enemyObjectId;
								}
								if(tileOB == playerTarget){
									newDict.Add("action", new int[]{ACTION_MOVE, 0});
									haulHand3_switch = true;
								}else{
									newDict.Add("action", new int[]{ACTION_STRIKE, 0});
									newDict.Add("strikeTarget", new int[]{tileOB, 0});
									actionType = ACTION_STRIKE;
									targetId = nextTile.ob;
								}
							}
						}
						// On an eye button the board is handed to GameManager and rescanned, and a
						// fresh clone replaces tiles so that later passes see the changed layout.
						if(tileType == TYPE_EYE_BUTTON){
							Debug.Log("kondisi khusus waktu di eye button");
							gmSource.tilesArray = gmSource.cloneTiles(tiles);
							gmSource.scanLevel();
							gmSource.scanCableTrap();
							tiles = cloneTiles(gmSource.tilesArray);
						}
						break;
					// Spike walls kill a unit being pushed into their spiked side, for example a
					// SPIKE_WALL_RIGHT tile while moving left. Setting i past moveLength ends the
					// walk, and the break here leaves only the switch. Otherwise the tile acts
					// like floor.
					case Board.TYPE_SPIKE_WALL_RIGHT:
						if(justAttacked && moveColDir == MOVE_LEFT){
							newDict.Add("action", new int[]{ACTION_INSTANT_KILL, 0});
							i = (int)moveLength + 1;
							break;
						}
						if(tileOB == 0){
							newDict.Add("action", new int[]{ actionType, 0 });
						}else{
							if(!isCustomTarget){
								newDict.Add("action", new int[]{ ACTION_STRIKE, 0 });
								actionType = ACTION_STRIKE;
								targetId = nextTile.ob;
							}else{
								newDict.Add("action", new int[]{ ACTION_MOVE, 0 });
								haulHand3_switch = true;
							}
						}
						break;
					case Board.TYPE_SPIKE_WALL_LEFT:
						if(justAttacked && moveColDir == MOVE_RIGHT){
							newDict.Add("action", new int[]{ACTION_INSTANT_KILL, 0});
							i = (int)moveLength + 1;
							break;
						}
						if(tileOB == 0){
							newDict.Add("action", new int[]{ actionType, 0 });
						}else{
							if(!isCustomTarget){
								newDict.Add("action", new int[]{ ACTION_STRIKE, 0 });
								actionType = ACTION_STRIKE;
								targetId = nextTile.ob;
							}else{
								newDict.Add("action", new int[]{ ACTION_MOVE, 0 });
								haulHand3_switch = true;
							}
						}
						break;
					case Board.TYPE_SPIKE_WALL_FRONT:
						if(justAttacked && moveRowDir == MOVE_UP){
							newDict.Add("action", new int[]{ACTION_INSTANT_KILL, 0});
							i = (int)moveLength + 1;
							break;
						}
						if(tileOB == 0){
							newDict.Add("action", new int[]{ actionType, 0 });
						}else{
							if(!isCustomTarget){
								newDict.Add("action", new int[]{ ACTION_STRIKE, 0 });
								actionType = ACTION_STRIKE;
								targetId = nextTile.ob;
							}else{
								newDict.Add("action", new int[]{ ACTION_MOVE, 0 });
								haulHand3_switch = true;
							}
						}
						break;
					case Board.TYPE_SPIKE_WALL_BACK:
						if(justAttacked && moveRowDir == MOVE_DOWN){
							newDict.Add("action", new int[]{ACTION_INSTANT_KILL, 0});
							i = (int)moveLength + 1;
							break;
						}
						if(tileOB == 0){
							newDict.Add("action", new int[]{ actionType, 0 });
						}else{
							if(!isCustomTarget){
								newDict.Add("action", new int[]{ ACTION_STRIKE, 0 });
								actionType = ACTION_STRIKE;
								targetId = nextTile.ob;
							}else{
								newDict.Add("action", new int[]{ ACTION_MOVE, 0 });
								haulHand3_switch = true;
							}
						}
						break;
					// Arrows redirect the rest of the walk. r1 and c1 are set one tile behind the
					// arrow along the new direction, so the advance at the loop's end starts the
					// next pass on the arrow. Example: moving right onto an up arrow at (5,4) sets
					// r1 to 6 and c1 to 4, and the advance gives (5,4).
					case Board.TYPE_ARROW_UP:
						deflectorActive = true;
						if(tileOB == 0){
							newDict.Add("action", new int[]{actionType, 0});
						}else{
							if(!isCustomTarget){
								newDict.Add("action", new int[]{ACTION_STRIKE, 0});
								actionType = ACTION_STRIKE;
								targetId = nextTile.ob;
							}else{
								newDict.Add("action", new int[]{ACTION_MOVE, 0});
								haulHand3_switch = true;
								Debug.Log("haulHand3 switch jadi = "+ haulHand3_switch);
							}
						}
						if(moveRowDir != MOVE_UP){
							moveRowDir = MOVE_UP;
							moveColDir = MOVE_NONE;
							r1++;
							c1 = c2;
						}
						break;
					case Board.TYPE_ARROW_RIGHT:
						deflectorActive = true;
						if(tileOB == 0){
							newDict.Add("action", new int[]{actionType, 0});
						}else{
							if(!isCustomTarget){
								newDict.Add("action", new int[]{ACTION_STRIKE, 0});
								actionType = ACTION_STRIKE;
								targetId = nextTile.ob;
							}else{
								newDict.Add("action", new int[]{ACTION_MOVE, 0});
								haulHand3_switch = true;
								Debug.Log("haulHand3 switch jadi = "+ haulHand3_switch);
							}
						}
						if(moveColDir != MOVE_RIGHT){
							moveRowDir = MOVE_NONE;
							moveColDir = MOVE_RIGHT;
							r1 = r2;
							c1--;
						}
						break;
					case Board.TYPE_ARROW_DOWN:
						deflectorActive = true;
						if(tileOB == 0){
							newDict.Add("action", new int[]{actionType, 0});
						}else{
							if(!isCustomTarget){
								newDict.Add("action", new int[]{ACTION_STRIKE, 0});
								actionType = ACTION_STRIKE;
								targetId = nextTile.ob;
							}else{
								newDict.Add("action", new int[]{ACTION_MOVE, 0});
								haulHand3_switch = true;
								Debug.Log("haulHand3 switch jadi = "+ haulHand3_switch);
							}
						}
						if(moveRowDir != MOVE_DOWN){
							moveRowDir = MOVE_DOWN;
							moveColDir = MOVE_NONE;
							r1--;
							c1 = c2;
						}
						break;
					case Board.TYPE_ARROW_LEFT:
						deflectorActive = true;
						if(tileOB == 0){
							newDict.Add("action", new int[]{actionType, 0});
						}else{
							if(!isCustomTarget){
								newDict.Add("action", new int[]{ACTION_STRIKE, 0});
								actionType = ACTION_STRIKE;
								targetId = nextTile.ob;
							}else{
								newDict.Add("action", new int[]{ACTION_MOVE, 0});
								haulHand3_switch = true;
								Debug.Log("haulHand3 switch jadi = "+ haulHand3_switch);
							}
						}
						if(moveColDir != MOVE_LEFT){
							moveRowDir = MOVE_NONE;
							moveColDir = MOVE_LEFT;
							r1 = r2;
							c1++;
						}
						break;
					// A hole is crossed safely while grappling, flying or after a teleporter
					// getMoveList call. Otherwise the unit falls, and i = moveLength - 1 makes
					// this the last pass.
					case Board.TYPE_FLOOR_HOLE:
						if(isGrappling || isFlying || isTeleporter){
							newDict.Add("action", new int[]{ACTION_MOVE, 0});
						}else{
							if(isCustomTarget){
								haulHand3_fall = true;
							}
							newDict.Add("action", new int[]{ACTION_FALL, 0});
							Debug.Log("ID = "+ targetId +" jatuh, posisi tujuannya ("+ dest.y +", "+ dest.x +")");
							i = (int)moveLength - 1;
						}
						break;
					// A spike floor hurts unless the unit is grappling or flies. A flying unit on
					// the tile being left sets isFlying for the rest of the walk.
					case Board.TYPE_SPIKE_FLOOR:
						if(!isGrappling){
							if(t1SpecialType == Tile.SPECIAL_FLYING){
								isFlying = true;
							}
							if(!isFlying){
								newDict.Add("action", new int[]{ACTION_HURT, 0});
							}else{
								newDict.Add("action", new int[]{ACTION_MOVE, 0});
							}
						}else{
							newDict.Add("action", new int[]{ACTION_MOVE, 0});
						}
						break;
					// Blocked tile: the record keeps the unit on its current tile and the walk
					// ends.
					case Board.TYPE_WALL: case Board.TYPE_ENEMY_BOMB:
						newDict.Add("action", new int[]{ACTION_MOVE, 0});
						r2 = r1_i;
						c2 = c1_i;
						i = (int)moveLength;
						break;
					case Board.TYPE_TELEPORTER_BLUE:
						newDict.Add("action", new int[]{ACTION_TELEPORT, 0});
						
						// The unit lands on the other blue pad, in line with this one or not.
						Vector2 telepA = new Vector2(c2, r2);
						// r1 and c1 take the other pad's position, and the loop's advance steps on
						// from there. A unit standing on that pad is sent back to this pad.
						Vector2 telepB = findOtherTeleporter(telepA, Board.TYPE_TELEPORTER_BLUE, tiles);
						r1 = telepB.y;
						c1 = telepB.x;
						r2 = (int)r1;
						c2 = (int)c1;
						
						Tile telepDest = tiles[(int)r1][(int)c1];
						int ob = telepDest.ob;
						if(ob > 0){
							Dictionary<string, int[]> move2 = new Dictionary<string, int[]>();
							move2.Add("target", new int[]{ob, 0});
							move2.Add("action", new int[]{ACTION_TELEPORT, 0});
							move2.Add("from", new int[]{(int)r1, (int)c1});
							move2.Add("to", new int[]{(int)telepA.y, (int)telepA.x});
							move.Add(move2);
						}
						
						break;
					// A grapple point ends the walk: while grappling the unit lands on it with
					// ACTION_END_GRAPLING; otherwise it stays where it is.
					case Board.TYPE_GRAPLING:
						if(isGrappling){
							newDict.Add("action", new int[]{ACTION_END_GRAPLING, 0});
						}else{
							newDict.Add("action", new int[]{ACTION_MOVE, 0});
							r2 = r1_i;
							c2 = c1_i;
						}
						i = (int)moveLength;
						break;
				}
				// from is the tile being left and to is the tile reached, or the same tile when
				// blocked; grappling steps carry an extra flag.
				if(isGrappling){
					newDict.Add("from", new int[]{r1_i, c1_i});
					newDict.Add("to", new int[]{r2, c2});
					newDict.Add("isGrappling", new int[]{1, 0});
				}else{
					newDict.Add("from", new int[]{r1_i, c1_i});
					newDict.Add("to", new int[]{r2, c2});
				}
				move.Add(newDict);
				// Strike follow-up. On the last pass the actor's record stops on its own tile,
				// because the struck unit holds the next one. The struck unit gets a hurt record,
				// or an instant kill when pushed into a spiked side. A deflector turns the hurt
				// back on the actor (enemyObjectId, or 1 when that is 0).
				if(actionType == Board.ACTION_STRIKE && targetId != enemyObjectId){
					if(i == moveLength-1){
						newDict.Remove("to");
						newDict.Add("to", new int[]{r1_i, c1_i});
					}
					Dictionary<string, int[]> strikedTarget = new Dictionary<string, int[]>();
					if(tileSpecialType == Tile.SPECIAL_DEFLECTOR){
						int hurtTargetId = enemyObjectId;
						if(hurtTargetId == 0){
							hurtTargetId = 1;
						}
						strikedTarget.Add("target", new int[]{hurtTargetId, 0});
						strikedTarget.Add("specialDeflector", new int[]{1, 0});
						strikedTarget.Add("deflectorID", new int[]{targetId, 0});
					}else{
						strikedTarget.Add("target", new int[]{targetId, 0});
					}
					// This break leaves the whole for loop, so the step built so far is not added
					// to moves.
					if(justAttacked && deflectorActive){
						i = (int)moveLength;
						break;
					}
					strikedTarget.Add("from", new int[]{r2, c2});
					strikedTarget.Add("to", new int[]{r2, c2});
					bool pullTarget = false;
					if(tileType == Board.TYPE_SPIKE_WALL_RIGHT && moveColDir == MOVE_LEFT || tileType == Board.TYPE_SPIKE_WALL_LEFT && moveColDir == MOVE_RIGHT || tileType == Board.TYPE_SPIKE_WALL_BACK && moveRowDir == MOVE_DOWN || tileType == Board.TYPE_SPIKE_WALL_FRONT && moveRowDir == MOVE_UP){
						pullTarget = true;
					}
					if(pullTarget){
						strikedTarget.Add("action", new int[]{ACTION_INSTANT_KILL, 0});
					}else{
						strikedTarget.Add("action", new int[]{ACTION_HURT, 0});
					}
					move.Add(strikedTarget);
					// The remaining passes then push the struck unit as a plain move.
					actionType = Board.ACTION_MOVE;
					if(tileSpecialType == Tile.SPECIAL_FLYING){
						isFlying = true;
					}
					justAttacked = true;
				}
				moves.Add(move);
			}
			
			// Blast: pass 0 is the actor's cast animation, and the following passes move the
			// fireball (ID_FIREBALL).
			if(actionType == Board.ACTION_BLAST){
				newDict.Add("target", new int[]{targetId, 0});
				if(i == 0){
					newDict.Add("action", new int[]{ACTION_PLAYER_ANIMATE_BLAST, 0});
					targetId = Board.ID_FIREBALL;
					if(c1 < c2){
						newDict.Add("blastDirection", new int[]{1, 0});
					}else if(c1 > c2){
						newDict.Add("blastDirection", new int[]{-1, 0});
					}
					// Stepping back one tile and adding one pass lets the fireball start on the
					// actor's tile and still cover the full distance. Example: a distance of 3
					// becomes 4 passes, the first being the animation.
					r1 -= moveRowDir;
					c1 -= moveColDir;
					r2 -= moveRowDir;
					c2 -= moveColDir;
					moveLength++;
				}else if(i < moveLength-1){
					if(tileType == Board.TYPE_WALL){
						newDict.Add("action", new int[]{ ACTION_FIREBALL_DISAPPEAR, 0 });
						i = (int)moveLength-1;
					}else{
						if(tileType == Board.TYPE_SPIKE_WALL_BACK || tileType == Board.TYPE_SPIKE_WALL_FRONT || tileType == Board.TYPE_SPIKE_WALL_LEFT || tileType == Board.TYPE_SPIKE_WALL_RIGHT){
							if(justAttacked){
								newDict.Add("action", new int[]{ACTION_HURT, 0});
								i = (int)moveLength;
								
								if(tileType == Board.TYPE_SPIKE_WALL_FRONT){
									c2++;
								}
							}else if(tileOB == 0){
								newDict.Add("action", new int[]{ACTION_MOVE, 0});
							}else{
								// The deflector is pushed toward dest by a recursive call using
								// its id as custom target, and the fireball reverses. i =
								// moveLength - i + 1 sets how many passes remain: with moveLength
								// 10 and a hit at i 4, i becomes 7, this pass is a move, and
								// passes 8 and 9 follow, the last ending on the player.
								if(tileSpecialType == Tile.SPECIAL_DEFLECTOR){
									int deflectorId = nextTile.ob;
									Vector2 deflector = new Vector2(nextTile.col, nextTile.row);
									removeDeflectorFx = applyMove(tiles, ACTION_MOVE, deflector, dest, deflectorId);
									isFireballDeflected = true;
									moveRowDir *= -1;
									moveColDir *= -1;
									r2 = r1_i + moveRowDir;
									c2 = c1_i + moveColDir;
									i = (int)moveLength - i + 1;
									if(i < moveLength-1){
										newDict.Add("action", new int[]{ACTION_MOVE, 0});
									}else{
										if(isFireballDeflected){
											r2=r1_i;
											c2=c1_i;
											newDict.Add("action", new int[]{ACTION_FIREBALL_HIT_PLAYER, 0});
										}else{
											newDict.Add("action", new int[]{ACTION_FIREBALL_DISAPPEAR, 0});
										}
									}
								}else{
									// The hit enemy becomes targetId and the action turns into a
									// move, so the later passes push it through the move case.
									newDict.Add("action", new int[]{ACTION_FIREBALL_HIT_ENEMY, 0}); //animasi hit
									targetId = nextTile.ob;
									justAttacked = true;
									actionType = ACTION_MOVE;
								}
								newDict.Add("targetFireball", new int[]{ targetId, 0 });
							}
						}else{ //ini buat tipe padet, bukan spike.
							if(tileOB == 0){
								newDict.Add("action", new int[]{ACTION_MOVE, 0});
							}else{
								if(tileSpecialType == Tile.SPECIAL_DEFLECTOR){
									int deflectorId = nextTile.ob;
									Vector2 deflector = new Vector2(nextTile.col, nextTile.row);
									removeDeflectorFx = applyMove(tiles, ACTION_MOVE, deflector, dest, deflectorId);
									isFireballDeflected = true;
									moveRowDir *= -1;
									moveColDir *= -1;
									r2 = r1_i + moveRowDir;
									c2 = c1_i + moveColDir;
									i = (int)moveLength - i + 1;
									if(i < moveLength-1){
										newDict.Add("action", new int[]{ACTION_MOVE, 0});
									}else{
										if(isFireballDeflected){
											r2=r1_i;
											c2=c1_i;
											newDict.Add("action", new int[]{ACTION_FIREBALL_HIT_PLAYER, 0});
										}else{
											newDict.Add("action", new int[]{ACTION_FIREBALL_DISAPPEAR, 0});
										}
									}
								}else{
									newDict.Add("action", new int[]{ACTION_FIREBALL_HIT_ENEMY, 0}); //animasi hit
									targetId = nextTile.ob;
									justAttacked = true;
									actionType = ACTION_MOVE;
								}
								if(tileSpecialType == Tile.SPECIAL_FLYING){
									isFlying = true;
								}
								newDict.Add("targetFireball", new int[]{ targetId, 0 });
							}
						}
					}
				}else{
					if(tileSpecialType == Tile.SPECIAL_DEFLECTOR){
						int deflectorId = nextTile.ob;
						Vector2 deflector = new Vector2(nextTile.col, nextTile.row);
						removeDeflectorFx = applyMove(tiles, ACTION_MOVE, deflector, dest, deflectorId);
						isFireballDeflected = true;
						moveRowDir *= -1;
						moveColDir *= -1;
						r2 = r1_i + moveRowDir;
						c2 = c1_i + moveColDir;
						i = (int)moveLength - i + 1;
						if(i < moveLength-1){
							newDict.Add("action", new int[]{ACTION_MOVE, 0});
						}else{
							if(isFireballDeflected){
								r2=r1_i;
								c2=c1_i;
								newDict.Add("action", new int[]{ACTION_FIREBALL_HIT_PLAYER, 0});
							}else{
								newDict.Add("action", new int[]{ACTION_FIREBALL_DISAPPEAR, 0});
							}
						}
						continue;
					}
					if(isFireballDeflected){
						newDict.Add("action", new int[]{ACTION_FIREBALL_HIT_PLAYER, 0});
					}else{
						newDict.Add("action", new int[]{ACTION_FIREBALL_DISAPPEAR, 0});
					}
					// On enemy turns a fireball reaching id 1 counts as a player hit even without
					// a deflection.
					if(currentOrder != Board.ORDER_PLAYER){
						if(tileOB == 1){
							newDict.Remove("action");
							newDict.Add("action", new int[]{ACTION_FIREBALL_HIT_PLAYER, 0});
						}
					}
					// Any other unit on the last tile is hurt, or killed outright when the flight
					// direction meets a spiked side.
					if(tileOB > 1){
						Dictionary<string, int[]> targetFinal = new Dictionary<string, int[]>();
						targetFinal.Add("target", new int[]{tileOB, 0});
						targetFinal.Add("from", new int[]{r2, c2});
						targetFinal.Add("to", new int[]{r2, c2});
						bool pullTarget = false;
						if(tileType == Board.TYPE_SPIKE_WALL_RIGHT && moveColDir == MOVE_LEFT || tileType == Board.TYPE_SPIKE_WALL_LEFT && moveColDir == MOVE_RIGHT || tileType == Board.TYPE_SPIKE_WALL_BACK && moveRowDir == MOVE_DOWN || tileType == Board.TYPE_SPIKE_WALL_FRONT && moveRowDir == MOVE_UP){
							pullTarget = true;
						}
						if(pullTarget){
							targetFinal.Add("action", new int[]{ACTION_INSTANT_KILL, 0});
						}else{
							targetFinal.Add("action", new int[]{ACTION_HURT, 0});
						}
						move.Add(targetFinal);
					}
				}
				newDict.Add("from", new int[]{r1_i, c1_i});
				newDict.Add("to", new int[]{r2, c2});
				move.Add(newDict);
				// Deflector push steps are merged into the fireball's steps one per pass, and the
				// first merged step also flags the deflector. Any left over when the last pass is
				// reached are appended as steps of their own.
				if(removeDeflectorFx.Count > 0 && deflectorFxIdx < removeDeflectorFx.Count){
					if(deflectorFxIdx == 0){
						newDict.Add("specialDeflector", new int[]{ 1, 0 });
						newDict.Add("deflectorID", new int[]{ tileOB, 0 });
					}
					move.AddRange(removeDeflectorFx[deflectorFxIdx].ToArray());
					deflectorFxIdx++;
				}
				moves.Add(move);
				if(i == moveLength-1 && deflectorFxIdx < removeDeflectorFx.Count){
					for(int j = deflectorFxIdx; j < removeDeflectorFx.Count; ++j){
						List<Dictionary<string, int[]>> move2 = new List<Dictionary<string, int[]>>();
						move2.AddRange(removeDeflectorFx[j].ToArray());
						moves.Add(move2);
					}
				}
			}
			
			// Haul phase one: the hand (ID_HAND_HAUL) flies out. blastDirection is ±1
			// horizontally, 2 for down and 3 for up.
			if(actionType == Board.ACTION_HAUL_SPECIAL_1){
				newDict.Add("target", new int[]{targetId, 0});
				if(c1 < c2){
					newDict.Add("blastDirection", new int[]{1, 0});
				}else if(c1 > c2){
					newDict.Add("blastDirection", new int[]{-1, 0});
				}
				if(r1 < r2){
					newDict.Add("blastDirection", new int[]{2, 0});
				}else if(r1 > r2){
					newDict.Add("blastDirection", new int[]{3, 0});
				}
				// Pass 0 is the actor's start animation, with the same step back and extra pass as
				// a blast.
				if(i == 0){
					enemyPullerID = targetId;
					newDict.Add("action", new int[]{ACTION_PLAYER_START_HAUL, 0});
					targetId = Board.ID_HAND_HAUL;
					r1 -= moveRowDir;
					c1 -= moveColDir;
					r2 -= moveRowDir;
					c2 -= moveColDir;
					moveLength++;
				}else{
					// The first occupied tile is grabbed. The grab record is the first record of
					// the final step, and the ACTION_HAUL case reads it for the hand's end tile
					// and grabbedID.
					if(tileOB < 1){
						newDict.Add("action", new int[]{ACTION_MOVE, 0});
					}else{
						Dictionary<string, int[]> pulling = new Dictionary<string, int[]>();
						pulling.Add("grabbedID", new int[]{ nextTile.ob, 0 });
						pulling.Add("target", new int[]{ targetId, 0 });
						pulling.Add("enemyPullerID", new int[]{ enemyPullerID, 0 });
						pulling.Add("from", new int[]{ r1_i, c1_i });
						pulling.Add("to", new int[]{ r2, c2 });
						pulling.Add("action", new int[]{ Board.ACTION_HAUL_GRAB, 0 });
						move.Add(pulling);
						moves.Add(move);
						break;
					}
					
					// When the hand meets a grapple point more than one tile away, the player is
					// pulled along instead: i is set to -1 so the loop starts again from the
					// source as a grappling move, one tile back to meet the step at the loop's
					// end. A grapple point right next to the player only ends the hand's path.
					if(tileType == Board.TYPE_GRAPLING){
						if(i > 1){
							newDict.Remove("action");
							newDict.Add("action", new int[]{ACTION_HAUL_GRAB, 0});
							targetId = 1;
							i = -1;
							actionType = Board.ACTION_MOVE;
							r1 = src.y - moveRowDir;
							c1 = src.x - moveColDir;
							isGrappling = true;
						}else if(i == 1){
							i = (int)moveLength-1;
						}
					}
				}
				newDict.Add("from", new int[]{r1_i, c1_i});
				newDict.Add("to", new int[]{r2, c2});
				// The hand's last record is marked to return.
				if(i == moveLength-1){
					newDict.Add("handBack", new int[]{ 1, 1 });
				}
				move.Add(newDict);

				// A hole under the hand's path is stored in the public hole fields.
				if(tileType == Board.TYPE_FLOOR_HOLE){
					Board.holeRow = r2;
					Board.holeCol = c2;
					Board.holeInPath = true;
				}
				moves.Add(move);
			}

			// Haul phase two: each pass adds the hand's return records for its tile.
			if(actionType == Board.ACTION_HAUL_SPECIAL_2){
				List< Dictionary<string, int[]> > haul2 = haul2Actions(i, moveLength, r1_i, c1_i, r2, c2, dest);
				for(int j = 0; j < haul2.Count; ++j){
					Dictionary<string, int[]> newElm = haul2[j];
					move.Add(newElm);
				}
				
				moves.Add(move);
			}
			
			// Haul phase three: the grabbed unit (enemyHaul3ID) is moved by a recursive walk from
			// src to dest, and that walk's step for pass i is merged with the hand records.
			// isFlying is set again on every pass because the recursive call clears it when it
			// ends.
			if(actionType == Board.ACTION_HAUL_SPECIAL_3){
				if(haulHand3_isFlying){
					isFlying = true;
				}
				List<List<Dictionary<string, int[]>>> fxRetract = applyMove(tiles, ACTION_MOVE, src, dest, enemyHaul3ID);
				if(i < fxRetract.Count){
					List<Dictionary<string, int[]>> fxAnimate = fxRetract[i];
					for(int j = 0; j < fxAnimate.Count; ++j){
						Dictionary<string, int[]> newElm = fxAnimate[j];
						move.Add(newElm);
					}
				}
				
				// Hand records are made only for as many passes as phase two had.
				int xtraMove = haul2DataForHaul3.Count;
				if(i < xtraMove){
					List< Dictionary<string, int[]> > haul3 = haul2Actions(i, xtraMove, r1_i, c1_i, r2, c2, dest);
					for(int j = 0; j < haul3.Count; ++j){
						Dictionary<string, int[]> newElm = haul3[j];
						move.Add(newElm);
					}
				}
				
				moves.Add(move);
			}
			
			// Haul driver. It runs in pass 0 and returns from there, so the resets after the loop
			// do not run in this call. Phase one sends the hand from src to dest, and phase two
			// brings it back from where it stopped. Phase one must produce at least one step,
			// since the first record of its last step is read for "to" and for an optional
			// grabbedID.
			if(actionType == Board.ACTION_HAUL){
				List<List<Dictionary<string, int[]>>> haul1 = applyMove(tiles, Board.ACTION_HAUL_SPECIAL_1, src, dest);
				int i_haul1 = haul1.Count-1;
				Dictionary<string, int[]> haul1Final = haul1[i_haul1][0];
				int r2_haul1 = haul1Final["to"][0];
				int c2_haul1 = haul1Final["to"][1];
				Vector2 dest_haul1 = new Vector2(c2_haul1, r2_haul1);
				Vector2 src_haul1 = new Vector2(src.x, src.y);
				List<List<Dictionary<string, int[]>>> haul2 = applyMove(tiles, Board.ACTION_HAUL_SPECIAL_2, dest_haul1, src_haul1);
				List<List<Dictionary<string, int[]>>> movePull = new List<List<Dictionary<string, int[]>>>();
				movePull.AddRange(haul1.ToArray());
				// With a grab, phase three replaces phase two: the grabbed unit is pulled to
				// getDest while the hand comes back.
				if(haul1Final.ContainsKey("grabbedID")){
					enemyHaul3ID = haul1Final["grabbedID"][0];
					Vector2 grabbedPos = new Vector2(c2_haul1, r2_haul1);
					List<Tile> possibleMovement = getMovementList(tiles, ACTION_MOVE, grabbedPos);
					Tile destTile = tiles[(int)grabbedPos.y][(int)grabbedPos.x];
					string grabbedSpecialType = destTile.enemySpecialType;
					if(grabbedSpecialType == Tile.SPECIAL_FLYING){
						haulHand3_isFlying = true;
					}
					// The wanted landing tile lies haul2.Count tiles from src along the reversed
					// direction, clamped to 0..9. Example: src row 5 and dest row 1 (moving up)
					// with three return steps give row 8.
					Vector2 getDest = new Vector2(-1, -1);
					moveRowDir *= -1;
					moveColDir *= -1;
					int getDest_r = (int)src.y + (moveRowDir * haul2.Count);
					int getDest_c = (int)src.x + (moveColDir * haul2.Count);
					if(getDest_r < 0){
						getDest_r = 0;
					}
					if(getDest_r > 9){
						getDest_r = 9;
					}
					if(getDest_c < 0){
						getDest_c = 0;
					}
					if(getDest_c > 9){
						getDest_c = 9;
					}
					int getDest_targetRange_c = (int)grabbedPos.x;
					int getDest_targetRange_r = (int)grabbedPos.y;
					// If the grabbed unit can reach that tile with a straight move, it is used.
					// Otherwise row and column bounds that start at the grabbed position are
					// tightened by reachable tiles in line with it, and those bounds become the
					// destination.
					for(int checkIdx = 0; checkIdx < possibleMovement.Count; ++checkIdx){
						Tile reachable = possibleMovement[checkIdx];
						if(reachable.row == getDest_r && reachable.col == getDest_c){
							getDest.x = reachable.col;
							getDest.y = reachable.row;
							break;
						}
						if(reachable.row == getDest_r){
							if(getDest_c < reachable.col && getDest_targetRange_c > reachable.col){
								getDest_targetRange_c = reachable.col;
							}
							if(getDest_c > reachable.col && getDest_targetRange_c < reachable.col){
								getDest_targetRange_c = reachable.col;
							}
						}
						if(reachable.col == getDest_c){
							if(getDest_r < reachable.row && getDest_targetRange_r > reachable.row){
								getDest_targetRange_r = reachable.row;
							}
							if(getDest_r > reachable.row && getDest_targetRange_r < reachable.row){
								getDest_targetRange_r = reachable.row;
							}
						}
					}
					if(getDest.x == -1 && getDest.y == -1){
						getDest.x = getDest_targetRange_c;
						getDest.y = getDest_targetRange_r;
					}
						
					// Stored before the phase-three call, because that call reads its count.
					haul2DataForHaul3 = new List<List<Dictionary<string, int[]>>>(haul2);
					List<List<Dictionary<string, int[]>>> haul3 = applyMove(tiles, Board.ACTION_HAUL_SPECIAL_3, grabbedPos, getDest);
					
					// Haul flags are cleared here, after phase three has used them, and phase
					// three's steps then replace phase two's in the result.
					haulHand3_isFlying = false;
					haulHand3_fall = false;
					haulHand3_switch = false;
					haul2.Clear();
					for(int haulIdx = 0; haulIdx < haul3.Count; ++haulIdx){
						List < Dictionary<string, int[]> > item = haul3[haulIdx];
						haul2.Add(item);
					}
					enemyHaul3ID = 0;
				}
				movePull.AddRange(haul2.ToArray());
				return movePull;
			}
			
			// Advance to the tile just reached. Arrows, teleporters and the blast and haul
			// step-back adjust r1 and c1 before this line.
			r1 += moveRowDir;
			c1 += moveColDir;
		}
		// Clears the walk's shared flags so the next call starts fresh; holeInPath, enemyObjectId
		// and the phase-three haul flags keep their values.
		isGrappling = false;
		isFlying = false;
		isFireballDeflected = false;
		justAttacked = false;
		enemyPullerID = 0;
		
		// Jumps and quakes add nothing inside the loop. They get one step after it: a start-jump
		// record on src, then the jump itself from src to dest.
		if(actionType == Board.ACTION_JUMP || actionType == Board.ACTION_QUAKE){
			List<Dictionary<string, int[]>> move = new List<Dictionary<string, int[]>>();
			Dictionary<string, int[]> newDict = new Dictionary<string, int[]>();
			newDict.Add("target", new int[]{targetId, 0});
			newDict.Add("from", new int[]{(int)src.y, (int)src.x});
			newDict.Add("to", new int[]{(int)src.y, (int)src.x});
			newDict.Add("action", new int[]{ACTION_START_JUMP, 0});
			move.Add(newDict);
			Dictionary<string, int[]> newDict2 = new Dictionary<string, int[]>();
			newDict2.Add("target", new int[]{targetId, 0});
			newDict2.Add("from", new int[]{(int)src.y, (int)src.x});
			newDict2.Add("to", new int[]{(int)dest.y, (int)dest.x});
			newDict2.Add("action", new int[]{actionType, 0});
			move.Add(newDict2);
			moves.Add(move);
			
			// A quake then hurts every unit with an id above 1 on the eight tiles around dest,
			// each as its own step. A deflector's hurt goes to id 1, with the deflector's id in
			// deflectorID.
			if(actionType == Board.ACTION_QUAKE){
				for(int quakeIdx = 0; quakeIdx < 8; ++quakeIdx){
					Dictionary<string, int[]> quakeHit = new Dictionary<string, int[]>();
					int r2 = (int)dest.y;
					int c2 = (int)dest.x;
					r2 += quakeDirrArr[quakeIdx][0];
					c2 += quakeDirrArr[quakeIdx][1];
					if(r2 > 9 || r2 < 0 || c2 > 9 || c2 < 0){
						continue;
					}
					Tile destTile = tiles[r2][c2];
					int tileOB = destTile.ob;
					string tileSpecialType = destTile.enemySpecialType;
					if(tileOB > 1){
						int getTileOB = 0;
						if(tileSpecialType == Tile.SPECIAL_DEFLECTOR){
							getTileOB = 1;
							quakeHit.Add("specialDeflector", new int[]{ 1, 0 });
							quakeHit.Add("deflectorID", new int[]{ tileOB, 0 });
						}else{
							getTileOB = tileOB;
						}
						quakeHit.Add("target", new int[]{getTileOB, 0});
						quakeHit.Add("from", new int[]{r2, c2});
						quakeHit.Add("to", new int[]{r2, c2});
						quakeHit.Add("action", new int[]{ACTION_HURT, 0});
						List<Dictionary<string, int[]>> quakeElm = new List<Dictionary<string, int[]>>();
						quakeElm.Add(quakeHit);
						moves.Add(quakeElm);
					}
				}
			}
		}
		
		return moves;
	}
	
	/// <summary>
	/// Copies a board tile by tile through Tile.clone into new 10x10 arrays; the input must be at
	/// least 10 by 10.
	/// </summary>
	public static Tile[][] cloneTiles(Tile[][] tiles){
		Tile[][] clone = new Tile[10][];
		for(int i = 0 ; i < 10; ++i){
			Tile[] newRow = new Tile[10];
			for(int j = 0 ; j < 10; ++j){
				Tile getTile = tiles[i][j];
				newRow[j] =	getTile.clone();
			}
			clone[i] = newRow;
		}
		
		return clone;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
