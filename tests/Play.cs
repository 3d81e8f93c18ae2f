using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game and the stand-in engine keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene through the example's own scene builders and plays typed commands, as the start does.
/// </summary>
static class Play {

	public static readonly string LevelsFolder = Path.Combine(System.AppContext.BaseDirectory, "levels");

	/// <summary>A new start of the program at a scene, with the given PlayerPrefs file (a new empty one by default).</summary>
	public static void Start(int scene, List<string[]> levels = null, string prefs = null) {
		Data.isLevelCleared = new bool[31];
		Data.isLevelUnlocked = new bool[31];
		Data.levelStar = new int[31];
		GameManagerSource.isPaused = false;
		GameManagerSource.isMusicMute = false;
		GameManagerSource.isSoundMute = false;
		MainMenuManager.isDialogueShowing = false;
		WorldmapManager.isSwiping = false;
		WorldmapManager.isRateShowing = false;
		actionButtonSource.lastSelectedType = -1;
		PlayerPrefs.filePath = prefs ?? Path.GetTempFileName();
		Scenes.Register(levels ?? Scenes.ReadLevels(LevelsFolder));
		Engine.errors.Clear();
		UnityEngine.Random.InitState(1);
		Engine.Start(scene);
	}

	public static void Do(params string[] commands) {
		foreach (string command in commands) {
			Program.Run(command);
		}
	}

	public static GameObject Find(string name) {
		return GameObject.Find(name);
	}

	/// <summary>Level 1 of the example: two strikes on its pusher win it with the hero at 2 HP.</summary>
	public static void WinLevelOne() {
		Do("wait 1", "tap Button_Move", "tap 0 -7.2", "wait 3", "tap Button_Move", "tap -2.4 -7.2", "wait 4");
	}

	/// <summary>
	/// A level scene from rows of the example's level format that stand inside a walled 10x10
	/// board: rows[r-1][c-1] is cell (r, c), and what the rows leave out is floor.
	/// </summary>
	public static void Level(params string[] rows) {
		string[] board = new string[10];
		for (int r = 0; r < 10; r++) {
			board[r] = r == 0 || r == 9 ? "##########" : "#" + (r <= rows.Length ? rows[r - 1] : "").PadRight(8, '.') + "#";
		}
		Start(Scenes.FIRST_LEVEL, new List<string[]> { board });
	}

	/// <summary>A move result as "target:action>row,col" entries, steps split by " | ".</summary>
	public static string Steps(List<List<Dictionary<string, int[]>>> moves) {
		return string.Join(" | ", moves.Select(step => string.Join(" ", step.Select(d =>
			d["target"][0] + ":" + d["action"][0] + ">" + d["to"][0] + "," + d["to"][1]))));
	}

	/// <summary>Board.applyMove on the scanned board, from and to as (row, col).</summary>
	public static string Move(int action, int fromRow, int fromCol, int toRow, int toCol) {
		return Steps(Board.applyMove(Board.tilesArray, action, new Vector2(fromCol, fromRow), new Vector2(toCol, toRow)));
	}

	public static T Get<T>(string name) {
		return GameObject.Find(name).GetComponent<T>();
	}
}
