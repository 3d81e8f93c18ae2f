using System.Collections.Generic;
using System.IO;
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
		Engine.Start(scene);
		Engine.Frame();
	}

	public static void Do(params string[] commands) {
		foreach (string command in commands) {
			Program.Run(command);
		}
	}

	public static GameObject Find(string name) {
		return GameObject.Find(name);
	}
}
