/*
 * Drives each job from shared/JOBS.md through the example host: Play.Start opens a scene,
 * optionally with a prefs file or with custom level rows, and Play.Do takes step strings such as
 * "tap" with an object name or world x y, "key", "swipe" and "wait" in seconds. The tests then
 * check scene names, component fields, static flags such as GameManagerSource.isPaused and the
 * Data arrays, and most of them end by requiring Engine.errors to be empty. Tests that pass the
 * same temporary prefs file to several Play.Start calls carry saved progress from one start to the
 * next.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One short test a job of shared/JOBS.md, played through the example's scenes and input.
/// </summary>
public class JobTests {

	static string scene() {
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>
	/// Both must hold, so an enabled text at any z other than 0 counts as hidden. A name that no
	/// live object has makes Find return null, and the call then throws instead of returning false.
	/// </summary>
	static bool shown(string text) {
		GameObject o = Play.Find(text);
		return o.GetComponent<Text>().enabled && o.transform.position.z == 0f;
	}

	[Fact]
	public void J1_StartButtonClosesTheGateAndLoadsTheWorldMap() {
		Play.Start(Scenes.MAIN_MENU);
		Play.Do("tap Button_Play", "wait 0.2");
		// The gate clone is checked after only 0.2 s, and the scene name after a further 0.5 s,
		// 0.7 s in all.
		Assert.NotNull(Play.Find("Gate(Clone)"));
		Play.Do("wait 0.5");
		Assert.Equal("worldMap", scene());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J2_MenuFlashesItsLightningAndDarkensItsObjects() {
		Play.Start(Scenes.MAIN_MENU);
		// The alpha is recorded before the wait so that the NotEqual below proves the glow
		// changed.
		float glowBefore = Play.Get<SpriteRenderer>("Title glow").color.a;
		Play.Do("wait 1.05");
		Assert.Equal(1f, Play.Get<SpriteRenderer>("mainmenu effect").color.a);
		Assert.Equal(1, Play.Get<AudioSource>("mainmenu effect").playCount);
		Assert.True(Play.Get<MainMenuObjects>("Castle").darkened);
		Assert.NotEqual(glowBefore, Play.Get<SpriteRenderer>("Title glow").color.a);
		Play.Do("wait 1");
		// A second later the effect's alpha is below 1, so the flash fades after its peak.
		Assert.True(Play.Get<SpriteRenderer>("mainmenu effect").color.a < 1f);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J3_EscapeAsksToQuitAndNoClosesYesQuits() {
		Play.Start(Scenes.MAIN_MENU);
		Play.Do("key Escape", "wait 0.6");
		Assert.True(shown("Quit text 1") && shown("Quit yes") && shown("Quit no"));
		// Within this file, the point (-0.6, -1.86) answers No to both the quit and rate dialogs,
		// and (-0.6, 0) answers Yes.
		Play.Do("tap -0.6 -1.86", "wait 0.6");
		Assert.False(shown("Quit text 1"));
		// The board objects must be gone and the flag cleared, or the second Escape below could
		// not open the dialog again.
		Assert.Empty(GameObject.FindGameObjectsWithTag("SettingBoard"));
		Assert.False(MainMenuManager.isDialogueShowing);

		Play.Do("key Escape", "wait 0.6", "tap -0.6 0", "wait 0.6");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void J4_SettingsPanelShowsItsTextsMutesAndResumesTheLevel() {
		Play.Start(Scenes.FIRST_LEVEL);
		Play.Do("wait 1", "tap Button_Setting copy", "wait 0.6");
		Assert.True(GameManagerSource.isPaused);
		Assert.True(new[] { "Setting1", "Setting2", "Music", "Sound", "Restart", "Quit" }.All(shown));

		// Both taps fall in the panel column at x 3.78 and mute the music and then the sound.
		Play.Do("tap 3.78 4.67", "tap 3.78 1.1", "wait 0.1");
		Assert.True(Play.Get<AudioSource>("BGM_object").mute);
		Assert.True(Play.Get<AudioSource>("SoundManager").mute);
		// Color has no equality override, so Assert.Equal compares the four floats exactly: 121f /
		// 255 is about 0.4745, built by the same division as the game's value.
		Color purple = new Color(121f / 255, 42f / 255, 180f / 255);
		Assert.Equal(purple, Play.Get<Text>("Music").color);

		Play.Do("tap BackButton(Clone)", "wait 0.6");
		Assert.False(GameManagerSource.isPaused);
		Assert.False(shown("Music"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Setting"));
		// Markers appearing after a Move tap show that level input works again once the panel is
		// closed.
		Play.Do("tap Button_Move");
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("marker"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J4_PanelButtonsRestartQuitToTheMapAndGoToTheMenu() {
		Play.Start(Scenes.MAIN_MENU);
		Play.Do("tap Button_Setting copy", "wait 0.6", "tap -0.5 -1.86", "wait 0.6");
		Assert.Equal(0f, Play.Find("creditsCanvas").transform.position.z);
		Assert.False(shown("Setting1"));

		Play.Start(Scenes.FIRST_LEVEL);
		// On the level panel, a tap at y -2.06 restarts the level, y -5.29 quits to the world map,
		// and y -2.16 on the map's panel goes to the menu.
		Play.Do("wait 1", "tap Button_Setting copy", "wait 0.6", "tap 3.78 -2.06", "wait 0.6");
		Assert.Equal("level1", scene());
		Assert.Null(Play.Find("BackButton(Clone)"));
		Play.Do("wait 1", "tap Button_Setting copy", "wait 0.6", "tap 3.78 -5.29", "wait 0.6");
		Assert.Equal("worldMap", scene());
		Play.Do("wait 0.1", "tap Button_Setting copy", "wait 0.6", "tap -0.5 -2.16", "wait 0.6");
		Assert.Equal("mainMenu", scene());
	}

	[Fact]
	public void J5_WorldMapShowsProgressScrollsAndOpensOnlyUnlockedLevels() {
		Play.Start(Scenes.WORLD_MAP);
		// "levelTile" is 9 characters long, so only that prefix of the unlocked tile's sprite name
		// is compared.
		Assert.Equal("levelTile", Play.Get<SpriteRenderer>("Level 1").sprite.name.Substring(0, 9));
		Assert.Equal("emptyTile", Play.Get<SpriteRenderer>("Level 2").sprite.name);
		Assert.False(Play.Get<SpriteRenderer>("Cable 1-2").enabled);

		Play.Do("tap Level 2", "wait 1");
		Assert.Equal("worldMap", scene());
		Play.Do("swipe -3.5 -2 -3.5 -1.5", "wait 1");
		Assert.Equal("worldMap", scene());
		// The trailing 3 is a precision in decimal places. Button_Up then moves the camera from
		// -0.5 to 1.5, and the setting button ends at y 10.5.
		Assert.Equal(-0.5f, Camera.main.transform.position.y, 3);
		Play.Do("tap Button_Up");
		Assert.Equal(1.5f, Camera.main.transform.position.y, 3);
		Assert.Equal(10.5f, Play.Find("Button_Setting copy").transform.position.y, 3);

		Play.Do("tap Level 1", "wait 1");
		Assert.Equal("level1", scene());
	}

	[Fact]
	public void J5_RatePromptAfterAWinClosesOnNoAndStaysAwayAfterYes() {
		string prefs = System.IO.Path.GetTempFileName();
		Play.Start(Scenes.FIRST_LEVEL, prefs: prefs);
		Play.WinLevelOne();
		Play.Start(Scenes.WORLD_MAP, prefs: prefs);
		Play.Do("wait 0.6");
		Assert.True(WorldmapManager.isRateShowing && shown("Rate1") && shown("RateYes") && shown("RateNo"));
		// While the rate prompt is up, tapping the setting button opens no panel.
		Play.Do("tap Button_Setting copy");
		Assert.Null(Play.Find("BackButton(Clone)"));
		Play.Do("tap -0.6 -1.86", "wait 0.6");
		Assert.False(WorldmapManager.isRateShowing || shown("Rate1"));

		Play.Start(Scenes.WORLD_MAP, prefs: prefs);
		// Yes stores hasRate as 1, so the next start on the same prefs shows no prompt.
		Play.Do("wait 0.6", "tap -0.6 0", "wait 0.6");
		Assert.Equal(1, PlayerPrefs.GetInt("hasRate"));
		Play.Start(Scenes.WORLD_MAP, prefs: prefs);
		Assert.False(WorldmapManager.isRateShowing);
	}

	[Fact]
	public void J6_ATurnShowsMarkersMovesThenTrapsThenEnemies() {
		Play.Start(Scenes.FIRST_LEVEL);
		// The trap is fetched before the turn so that its state can be read after it.
		TrapSource spikes = GameObject.FindGameObjectWithTag("trap").GetComponent<TrapSource>();
		Play.Do("wait 1", "tap Button_Move");
		Assert.Equal(14, GameObject.FindGameObjectsWithTag("marker").Length);
		// The 3 s wait covers the whole turn: the hero's move, then the traps, then the enemies.
		// After it the order is back to "player".
		Play.Do("tap 0 -7.2", "wait 3");
		HeroSource hero = Play.Get<HeroSource>("Hero");
		Assert.Equal(1, GameObject.FindGameObjectWithTag("Enemy").GetComponent<HeroSource>().HP);
		Assert.True(spikes.isOn);
		Assert.Equal(2, hero.HP);
		// At 2 HP the third heart shows empty. The quake countdown of 2 is also drawn on the jump
		// button's second child as "count2".
		Assert.Equal("heartEmpty", Play.Get<SpriteRenderer>("Heart3").sprite.name);
		Assert.Equal(2, hero.quakeCountDown);
		Assert.Equal("count2", Play.Find("jumpButton").transform.GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("player", Play.Get<GameManagerSource>("GameManager").order);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J7_EachEnemyKindActsOnAHeroInRange() {
		string[] kinds = { "P", "Q", "S", "C", "X", "T", "B" };
		foreach (string kind in kinds) {
			// The pusher reaches two tiles, the others four.
			Play.Level(kind == "P" ? "H..P" : "H..." + kind);
			Play.Do("wait 1", "tap Button_Move", "tap -2.4 9.6", "wait 3");
			HeroSource hero = Play.Get<HeroSource>("Hero");
			switch (kind) {
			// These kinds cost the hero HP, which leaves it at 2. Q and T instead move the hero to
			// columns 8 and 5.
			case "P": case "S": case "C":
				Assert.Equal(2, hero.HP);
				break;
			case "Q":
				Assert.Equal(8, hero.col);
				break;
			case "X":
				Assert.NotNull(Play.Find("Bomb(Clone)"));
				break;
			case "T":
				Assert.Equal(5, hero.col);
				break;
			case "B":
				Assert.Equal(2, Play.Get<EnemyBombSource>("Bomb").bombCountDown);
				break;
			}
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void J8_AWinShowsStarsForHpLeftRecordsItAndNextOpensTheNextLevel() {
		Play.Start(Scenes.FIRST_LEVEL);
		Play.WinLevelOne();
		Assert.True(shown("Success1") && shown("Success2"));
		// Two stars and one blank star match the 2 recorded in Data.levelStar[0].
		Assert.Equal(2, Engine.SceneObjects().Count(o => o.name == "Star(Clone)"));
		Assert.Single(Engine.SceneObjects(), o => o.name == "BlankStar(Clone)");
		Assert.Equal(3, Engine.SceneObjects().Count(o => o.name == "EndButton(Clone)"));
		// The end icons on row y -11 run left to right as back, replay, next. The tap at (9.5,
		// -11) below is therefore next.
		Assert.Equal(new[] { "back", "replay", "next" }, Engine.SceneObjects().Where(o => o.name == "icon" && o.transform.position.y == -11f)
			.Select(o => o.GetComponent<SpriteRenderer>().sprite.name));
		Assert.DoesNotContain(Engine.SceneObjects(), o => o.GetComponent<SpriteRenderer>()?.sprite.name == "endIcon");
		Assert.True(Data.isLevelCleared[0] && Data.isLevelUnlocked[1]);
		Assert.Equal(2, Data.levelStar[0]);
		Play.Do("tap 9.5 -11", "wait 0.6");
		Assert.Equal("level2", scene());
	}

	[Fact]
	public void J8_ALossShowsBlankStarsAndOnlyBackAndReplay() {
		// Custom rows: a ring of # walls around the hero and a pusher on the same row. The hero
		// loses this level, as the asserts below show.
		Play.Start(Scenes.FIRST_LEVEL, new List<string[]> { new[] {
			"##########", "#Ho.....P#", "#........#", "#........#", "#........#",
			"#........#", "#........#", "#........#", "#........#", "##########" } });
		Play.Do("wait 1", "tap Button_Move", "tap -2.4 9.6", "wait 3");
		Assert.Null(GameObject.FindGameObjectWithTag("Player"));
		Assert.Equal(3, Engine.SceneObjects().Count(o => o.name == "BlankStar(Clone)"));
		Assert.Equal(2, Engine.SceneObjects().Count(o => o.name == "EndButton(Clone)"));
		Assert.False(Data.isLevelCleared[0]);
		// On a loss only back at x -3.15 and replay at x 3.15 remain, both on row y -11.
		Play.Do("tap 3.15 -11", "wait 0.6");
		Assert.Equal("level1", scene());
		Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
		Play.Do("wait 1", "tap Button_Move", "tap -2.4 9.6", "wait 3", "tap -3.15 -11", "wait 0.6");
		Assert.Equal("worldMap", scene());
	}

	[Fact]
	public void J9_EscapeInALevelGoesBackToTheWorldMap() {
		Play.Start(Scenes.FIRST_LEVEL);
		Play.Do("wait 1", "key Escape", "wait 0.6");
		Assert.Equal("worldMap", scene());
	}

	[Fact]
	public void J10_TutorialShowsEachStepsButtonAndRunsToItsEnd() {
		Play.Start(Scenes.TUTORIAL);
		Play.Do("wait 1.5");
		// Names of ActionButton objects whose sprite is drawn, which marks the buttons the current
		// step offers.
		string[] shownButtons() {
			return GameObject.FindGameObjectsWithTag("ActionButton").Where(b => b.GetComponent<SpriteRenderer>().enabled).Select(b => b.name).ToArray();
		}
		Assert.Equal(new[] { "Button_Move" }, shownButtons());
		Assert.Equal("Stage 0", Play.Get<Text>("Stage").text);
		TutorialManager tutorial = Play.Get<TutorialManager>("GameManager");
		Play.Do("tap Button_Move", "tap 4.8 4.8", "wait 3");
		// The first move does not advance the tutorial. Each later button and tap pair raises
		// tutorialStep by one, to i + 1.
		Assert.Equal(0, tutorial.tutorialStep);
		string[] taps = { "tap 2.4 0", "tap 2.4 4.8", "tap 7.2 4.8", "tap 4.8 9.6", "tap 4.8 0", "tap 4.8 2.4" };
		string[] buttons = { "Button_Move", "Button_Move", "Button_Move", "Button_Haul", "Button_Blast", "jumpButton" };
		for (int i = 0; i < taps.Length; i++) {
			Play.Do("tap " + buttons[i], taps[i], "wait 4");
			Assert.Equal(i + 1, tutorial.tutorialStep);
			// After the third step, Haul is offered alongside Move.
			if (i == 2) {
				Assert.Equal(new[] { "Button_Move", "Button_Haul" }, shownButtons());
			}
		}
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Assert.True(Play.Get<GameManagerSource>("GameManager").isWin);
		// Winning the tutorial leaves level 1 uncleared.
		Assert.False(Data.isLevelCleared[0]);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J11_TheEndGoesBackToTheMainMenu() {
		// With N level files, index FIRST_LEVEL + N lies one past the last level, and the test
		// expects that index to be the theEnd scene.
		Play.Start(Scenes.FIRST_LEVEL + Scenes.ReadLevels(Play.LevelsFolder).Count);
		Assert.Equal("theEnd", scene());
		Play.Do("tap Button_TheEnd", "wait 0.6");
		Assert.Equal("mainMenu", scene());
	}

	[Fact]
	public void J12_ProgressComesBackOnANewStart() {
		string prefs = System.IO.Path.GetTempFileName();
		Play.Start(Scenes.WORLD_MAP, prefs: prefs);
		Play.Do("tap Level 1", "wait 1");
		Play.WinLevelOne();
		Play.Start(Scenes.WORLD_MAP, prefs: prefs);
		// Children 2, 3 and 4 of the Level 1 tile hold its stars: two won, one blank.
		Assert.Equal(new[] { "star", "star", "blankStar" }, Enumerable.Range(2, 3).Select(i => Play.Find("Level 1").transform.GetChild(i).GetComponent<SpriteRenderer>().sprite.name));
		Assert.NotEqual("emptyTile", Play.Get<SpriteRenderer>("Level 2").sprite.name);
		// Only the next level opens: level 2 and its cable are unlocked, and level 3 stays empty.
		Assert.Equal("emptyTile", Play.Get<SpriteRenderer>("Level 3").sprite.name);
		Assert.True(Play.Get<SpriteRenderer>("Cable 1-2").enabled);
	}
}
