using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: Board's move lists and move results on a scanned level, the
/// tile scripts in play, the enemy's choice, the saved progress and the taps the code turns away.
/// </summary>
public class RuleTests {

	// Row 1 holds the hero and a wall; then a hole and a pusher, spikes off and on, arrows right
	// and down, two teleporters in one row, a grapple point, and a spike wall facing a pusher.
	static readonly string[] board = { "H..#", ".o.P", "..^*", ">..v", "t.....t.", "g.......", "4..P...." };

	static string cells(List<Tile> tiles) {
		return string.Join(" ", tiles.Select(t => t.row + "," + t.col));
	}

	[Fact]
	public void MoveAndJumpListsStopAtWallsGrappleAndBlockedTiles() {
		Play.Level(board);
		Assert.Equal("1,2 1,3 2,1 3,1 4,1 5,1", cells(Board.getMovementList(Board.tilesArray, Board.ACTION_MOVE, new Vector2(1, 1))));
		Assert.Equal("1,3 3,1", cells(Board.getMovementList(Board.tilesArray, Board.ACTION_JUMP, new Vector2(1, 1))));
		EnemyActions pusher = GameObject.FindGameObjectWithTag("Enemy").GetComponent<EnemyActions>();
		pusher.canMoveHorizontal = false;
		Assert.Equal("3,4", cells(Board.getMoveList(Board.tilesArray, 2, 4, pusher, Board.ACTION_MOVE)));
	}

	[Fact]
	public void MovesFallStrikeHurtTurnTeleportAndStopAtWalls() {
		Play.Level(board);
		Assert.Equal("1:6>2,2", Play.Move(Board.ACTION_MOVE, 1, 2, 3, 2));
		Assert.Equal("1:0>2,5 | 1:1>2,5 2:7>2,4", Play.Move(Board.ACTION_MOVE, 2, 6, 2, 4));
		Assert.Equal("1:7>3,4 | 1:0>3,3", Play.Move(Board.ACTION_MOVE, 3, 5, 3, 3));
		Assert.Equal("1:0>4,3 | 1:0>4,4 | 1:0>5,4", Play.Move(Board.ACTION_MOVE, 4, 2, 4, 5));
		Assert.Equal("1:0>5,2 | 1:18>5,7", Play.Move(Board.ACTION_MOVE, 5, 3, 5, 1));
		Assert.Equal("1:0>1,2 | 1:0>1,3 | 1:0>1,3", Play.Move(Board.ACTION_MOVE, 1, 1, 1, 5));
	}

	[Fact]
	public void BlastHaulGrappleJumpQuakeAndExploderBuildTheirSteps() {
		Play.Level(board);
		// The fireball hits the pusher, which is knocked back onto the spike wall's face.
		Assert.Equal("1:8>7,7 | 100:0>7,6 | 100:0>7,5 | 100:9>7,4 | 3:0>7,3 | 3:0>7,2 | 3:34>7,1", Play.Move(Board.ACTION_BLAST, 7, 7, 7, 1));
		Assert.Equal("1:11>2,7 | 101:0>2,6 | 101:0>2,5 | 101:12>2,4 | 2:0>2,5 101:0>2,5 | 2:0>2,6 101:0>2,6 | 2:0>2,7 101:15>2,7 | 2:0>2,8",
			Play.Move(Board.ACTION_HAUL, 2, 7, 2, 4));
		Assert.Equal("1:11>6,4 | 101:0>6,3 | 101:0>6,2 | 101:12>6,1 | 1:0>6,3 | 1:0>6,2 | 1:16>6,1 | 101:0>6,2 | 101:0>6,3 | 101:15>6,4",
			Play.Move(Board.ACTION_HAUL, 6, 4, 6, 1));
		Assert.Equal("1:37>2,6 1:4>1,5", Play.Move(Board.ACTION_JUMP, 2, 6, 1, 5));
		Assert.Equal("1:37>2,6 1:5>1,5 | 2:7>2,4", Play.Move(Board.ACTION_QUAKE, 2, 6, 1, 5));
		// Bombs go next to the target, never on the hole or the pusher.
		Assert.Equal("1:24>3,3 | 1:24>1,3", Play.Move(Board.ACTION_EXPLODER, 1, 8, 2, 3));
	}

	[Fact]
	public void ALoneTeleporterSendsToTheCorner() {
		Play.Level("H.t");
		Assert.Equal("1:0>1,2 | 1:18>0,0", Play.Move(Board.ACTION_MOVE, 1, 1, 1, 3));
	}

	[Fact]
	public void TileScriptsActInPlay() {
		// The eye button switches the cables: '=' is a hole while it is off, '%' while it is on.
		Play.Level("H.e", "..=%");
		CableSource[] cables = GameObject.FindGameObjectsWithTag("cable").Select(c => c.GetComponent<CableSource>()).ToArray();
		Play.Do("wait 1");
		Assert.Equal(new[] { true, false }, cables.Select(c => c.isTrap));
		Play.Do("tap Button_Move", "tap 0 9.6", "wait 3");
		Assert.True(Play.Get<EyeButtonSource>("Button").isActive);
		Assert.Equal(new[] { false, true }, cables.Select(c => c.isTrap));
		Assert.Equal(Board.TYPE_FLOOR_HOLE, Board.tilesArray[2][4].type);

		// A pusher hauled over a cable that is a hole drops in mid-haul; the haul still ends in
		// order, with the hero in its place.
		Play.Level("H.=.P.e.");
		Play.Do("wait 1", "tap Button_Haul", "tap 4.8 9.6", "wait 4");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Assert.Equal(3, Play.Get<HeroSource>("Hero").HP);

		// A hero that walks across a teleporter onto a pusher strikes it once.
		Play.Level("H.t.....", "", "", "...t.P..");
		Play.Do("wait 1", "tap Button_Move", "tap 2.4 9.6", "wait 0.5");
		Assert.Equal(1, Play.Get<AudioSource>("pusher").playCount);

		// A cracked floor breaks once the hero has crossed it; spikes come on in the trap phase and
		// take 2 HP.
		Play.Level("Hc.");
		Play.Do("wait 1", "tap Button_Move", "tap 0 9.6", "wait 3");
		Assert.Equal(Board.TYPE_FLOOR_HOLE, Board.tilesArray[1][2].type);
		Play.Level("H^");
		Play.Do("wait 1", "tap Button_Move", "tap -2.4 9.6", "wait 3");
		Assert.Equal(1, Play.Get<HeroSource>("Hero").HP);

		// A bomb counts down one a turn and at zero hurts what stands next to it.
		Play.Level(".B", "H");
		Play.Do("wait 1");
		string[] taps = { "tap -4.8 9.6", "tap -4.8 7.2", "tap -4.8 9.6" };
		foreach (string tap in taps) {
			Play.Do("tap Button_Move", tap, "wait 3");
		}
		Assert.Null(Play.Find("Bomb"));
		Assert.NotNull(Play.Find("cracked(Clone)"));
		Assert.Equal(2, Play.Get<HeroSource>("Hero").HP);
		Assert.Empty(Engine.errors);

		// A strike on a bomb shows the strike effect and sets the bomb off at once.
		Play.Level("H.B");
		Play.Do("wait 1", "tap Button_Move", "tap 0 9.6", "wait 0.5");
		Assert.NotNull(Play.Find("Strike(Clone)"));
		Play.Do("wait 3");
		Assert.Equal(2, Play.Get<HeroSource>("Hero").HP);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EnemyScoresAHitLaterInItsMove() {
		// The pusher can only move, two tiles; moving onto the hero is a strike whose hurt is the
		// second entry of that step.
		Play.Level("P..", "..H");
		EnemyActions pusher = GameObject.FindGameObjectWithTag("Enemy").GetComponent<EnemyActions>();
		pusher.moveRange = 2;
		pusher.attackRange = 0;
		Play.Do("wait 1", "tap Button_Move", "tap 0 9.6", "wait 3");
		Assert.Equal(2, Play.Get<HeroSource>("Hero").HP);
	}

	[Fact]
	public void WinsAreRecordedSavedAndLoaded() {
		Play.Start(Scenes.MAIN_MENU);
		Data.recordWinData(0, 2);
		Data.recordWinData(0, 1);
		Data.recordWinData(30, 3);
		Assert.True(Data.isLevelCleared[0] && Data.isLevelUnlocked[1] && Data.isLevelCleared[30]);
		Assert.Equal(2, Data.levelStar[0]);
		Data.isLevelCleared = new bool[31];
		Data.levelStar = new int[31];
		Data.loadLevelData();
		Assert.True(Data.isLevelCleared[0] && Data.isLevelUnlocked[1] && !Data.isLevelUnlocked[2]);
		Assert.Equal(new[] { 2, 3 }, new[] { Data.levelStar[0], Data.levelStar[30] });
	}

	[Fact]
	public void TapsAreTurnedAwayWhenTheCodeSaysSo() {
		Play.Start(Scenes.MAIN_MENU);
		Play.Do("key Escape", "tap Button_Play", "wait 0.6");
		Assert.Null(Play.Find("Gate(Clone)"));

		Play.Start(Scenes.FIRST_LEVEL);
		Play.Do("wait 1");
		GameManagerSource.isPaused = true;
		Play.Do("tap Button_Move");
		Assert.Empty(GameObject.FindGameObjectsWithTag("marker"));
		GameManagerSource.isPaused = false;
		Play.Do("tap Button_Move", "tap 0 -7.2", "wait 0.1", "tap Button_Move");
		Assert.Empty(GameObject.FindGameObjectsWithTag("marker"));
	}
}
