/*
 * Builds every scene's objects in code. Register binds each build index to a builder, which
 * Engine.Load calls after it has cleared the previous scene, and the level builder lays out a
 * ten-row layout read by ReadLevels. Shared parts are built once for each scene build, marked as
 * prefabs and handed to the scripts through their fields; the scripts find everything else by name
 * and tag. The build indices are 0 for the main menu, 1 for the world map and 2 for the tutorial,
 * then one for each level file from 3, then the end scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code, as Unity's scene files would, with the names, tags, components,
/// inspector values and prefabs that the scripts look up. Sprites and sounds are blank named
/// placeholders.
///
/// Level files are 10 lines of 10 characters, one a cell; tile (row r, col c) stands at
/// x = -7.2 + 2.4c, y = 12 - 2.4r. The legend:
///   .  floor                 #  wall                   o  hole
///   ^  spike trap, off       *  spike trap, on         c  cracked floor
///   >  arrow right           v  arrow down             &lt;  arrow left          u  arrow up
///   1  spike wall, back      2  spike wall, front      3  spike wall, left    4  spike wall, right
///   e  eye button            =  cable, a hole while the button is off
///   %  cable, a hole while the button is on
///   g  grapple point         t  teleporter (blue)
///   H  hero
///   P  pusher   Q  puller   S  soldier   C  clawer (grapling)   X  exploder (specialNoRange)
///   T  teleporter enemy     B  bomb (specialBomb)
/// </summary>
public static class Scenes {

	public const int MAIN_MENU = 0;
	public const int WORLD_MAP = 1;
	public const int TUTORIAL = 2;
	public const int FIRST_LEVEL = 3;

	// Steps: three moves (the third a strike), a haul, a blast and a quake.
	static readonly string[] tutorialLayout = {
		"##########",
		"#....Q...#",
		"#........#",
		"#.....P..#",
		"#........#",
		"#H.......#",
		"#........#",
		"#........#",
		"#........#",
		"##########"
	};
	/// <summary>
	/// Each entry is (row, col) as buildLevel reads it, with x the row and y the column: (5, 4) is
	/// row 5, col 4, three cells to the right of the hero at row 5, col 1.
	/// </summary>
	static readonly Vector2[] tutorialSteps = {
		new Vector2(5, 4), new Vector2(3, 4), new Vector2(3, 6), new Vector2(1, 5), new Vector2(5, 5), new Vector2(4, 5)
	};
	/// <summary>
	/// Paired by index with tutorialSteps: step i is done with the action button of type
	/// tutorialButtons[i], so both arrays must keep the same length.
	/// </summary>
	static readonly int[] tutorialButtons = {
		Board.ACTION_MOVE, Board.ACTION_MOVE, Board.ACTION_MOVE, Board.ACTION_HAUL, Board.ACTION_BLAST, Board.ACTION_QUAKE
	};

	public static void Register(List<string[]> levels) {
		Engine.RegisterScene(MAIN_MENU, "mainMenu", buildMainMenu);
		Engine.RegisterScene(WORLD_MAP, "worldMap", () => buildWorldMap(levels.Count));
		Engine.RegisterScene(TUTORIAL, "tutorial", () => buildLevel(tutorialLayout, true));
		for (int i = 0; i < levels.Count; i++) {
			// Copies the layout into a variable made fresh on each pass. A lambda that captured
			// the shared loop counter would see levels.Count when the scene is built later and
			// fail.
			string[] rows = levels[i];
			Engine.RegisterScene(FIRST_LEVEL + i, "level" + (i + 1), () => buildLevel(rows, false));
		}
		// Example: with five level files, the levels take indices 3 to 7 and theEnd takes 8.
		Engine.RegisterScene(FIRST_LEVEL + levels.Count, "theEnd", buildTheEnd);
	}

	/// <summary>Every *.txt file of the folder, by name, one level each.</summary>
	public static List<string[]> ReadLevels(string folder) {
		// An ordinal sort compares character codes, so level10.txt comes before level2.txt. Empty
		// lines are dropped, so a trailing blank line does not count as a row. Each level still
		// needs at least 10 rows of at least 10 characters, or buildLevel throws when it indexes
		// them.
		return Directory.GetFiles(folder, "*.txt").OrderBy(f => f, StringComparer.Ordinal)
			.Select(f => File.ReadAllLines(f).Where(l => l.Length > 0).ToArray()).ToList();
	}

	/// <summary>
	/// Rows and columns become world positions through GameManagerSource's grid fields, so changing
	/// those fields moves every tile, unit and tutorial hand position built here.
	/// </summary>
	public static float tileX(int col) { return GameManagerSource.startingTileX + GameManagerSource.snapX * col; }

	/// <summary>
	/// Rows count downward: a larger row gives a smaller y.
	/// </summary>
	public static float tileY(int row) { return GameManagerSource.startingTileY - GameManagerSource.snapY * row; }

	// ---- building blocks ----

	static GameObject obj(string name, float x, float y, string tag = "Untagged", GameObject parent = null) {
		// The tag is set before parenting, and the position is set last, as a world position with
		// z 0.
		GameObject o = new GameObject(name);
		o.tag = tag;
		if (parent != null) {
			o.transform.SetParent(parent.transform);
		}
		o.transform.position = new Vector3(x, y);
		return o;
	}

	static Sprite sprite(string name) {
		return new Sprite { name = name };
	}

	static Sprite[] sprites(string name, int count) {
		// Names run from name0 to name followed by count - 1, so sprites("floor", 7) gives floor0
		// to floor6.
		return Enumerable.Range(0, count).Select(i => sprite(name + i)).ToArray();
	}

	static SpriteRenderer rend(GameObject o, string spriteName) {
		SpriteRenderer r = o.AddComponent<SpriteRenderer>();
		r.sprite = sprite(spriteName);
		return r;
	}

	static AudioSource sound(GameObject o, string clip) {
		AudioSource a = o.AddComponent<AudioSource>();
		a.clip = new AudioClip { name = clip };
		return a;
	}

	static void box(GameObject o, float w, float h) {
		o.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
	}

	static Text text(string name, float x, float y, float z, string words, bool enabled) {
		GameObject o = obj(name, x, y);
		// obj leaves z at 0, so the position is set again here with z; Program's describe reports
		// labels at z 1000 or more as hidden.
		o.transform.position = new Vector3(x, y, z);
		Text t = o.AddComponent<Text>();
		t.text = words;
		t.enabled = enabled;
		return t;
	}

	/// <summary>A prefab with a sprite, and with a WaitDestroyCode when it is a passing effect.</summary>
	static GameObject prefab(string name, string tag = "Untagged", float lifetime = 0f) {
		GameObject p = obj(name, 0, 0, tag);
		rend(p, name);
		sound(p, name);
		// Only a positive lifetime adds WaitDestroyCode; the default of 0 gives a prefab that
		// lasts.
		if (lifetime > 0f) {
			p.AddComponent<WaitDestroyCode>().waitTime = lifetime;
		}
		// Takes the object and its children out of the scene, so it is never found or updated;
		// scripts reach it only through the field it is assigned to.
		return Engine.Prefab(p);
	}

	static void camera(float x, float y) {
		GameObject cam = obj("Main Camera", x, y, "MainCamera");
		// The MainCamera tag is what Camera.main looks for in Unity, and both Program's screen and
		// Engine.Frame read Camera.main.
		cam.transform.position = new Vector3(x, y, -10f);
		cam.AddComponent<Camera>();
	}

	static GameObject gate() {
		// Makes a new gate prefab on every call, so each script that is given a gate owns its own.
		return prefab("Gate");
	}

	/// <summary>The setting button with the board, overlay, back button and panel buttons it spawns.</summary>
	static GameObject settingButton(settingType type, float x, float y, string[] texts) {
		// The pause button and the back button are prefabs that are only handed to the setting
		// button; of these three, only the setting button is in the scene.
		GameObject inPause = prefab("InPauseButton", "Setting");
		box(inPause, 3f, 1.6f);
		InPauseButtonSource ip = inPause.AddComponent<InPauseButtonSource>();
		ip.buttonSprites = new[] { "credit", "musicOff", "musicOn", "quit", "restart", "soundOff", "soundOn" }.Select(sprite).ToArray();
		ip.creditPrefab = prefab("Credits", "SettingBoard");
		ip.gatePrefab = gate();

		GameObject back = prefab("BackButton", "Setting");
		box(back, 2f, 2f);
		back.AddComponent<BackButtonSource>();

		GameObject button = obj("Button_Setting copy", x, y);
		rend(button, "setting");
		sound(button, "click");
		box(button, 2f, 2f);
		ButtonSettingSource bs = button.AddComponent<ButtonSettingSource>();
		bs.type = type;
		bs.settingBoard = prefab("SettingBoard", "SettingBoard");
		bs.blackBack = prefab("BlackBack", "Setting");
		bs.backButton = back;
		bs.inPauseButton = inPause;

		// Panel labels wait out of view at z 1001 until the board shows them.
		for (int i = 0; i < texts.Length; i++) {
			// Labels stack 2 units apart, below and to the left of the button. For the in-game
			// button at (12.5, 15.5), Setting1 sits at (6.5, 11.5) and Music, the third label, at
			// (6.5, 7.5). Each label's object is named after its text.
			Text t = text(texts[i], x - 6f, y - 4f - 2f * i, 1001f, texts[i], true);
			// Only the Music and Sound labels get a SettingTextSource, set to "music" or "sound".
			if (texts[i] == "Music" || texts[i] == "Sound") {
				t.gameObject.AddComponent<SettingTextSource>().textType = texts[i].ToLowerInvariant();
			}
		}
		return button;
	}

	// ---- scene 0: main menu ----

	static void buildMainMenu() {
		camera(0f, 0f);

		GameObject effect = obj("mainmenu effect", 0f, 0f);
		// The lightning starts fully transparent (alpha 0), so describe reports it as not shown
		// until its alpha rises.
		rend(effect, "lightning").color = new Color(1f, 1f, 1f, 0f);
		sound(effect, "thunder");

		for (int i = 0; i < 2; i++) {
			// i = 0 gives the Castle at x -4 and i = 1 the Tree at x 4, both tagged canDarken and
			// each given ID i.
			GameObject dark = obj(i == 0 ? "Castle" : "Tree", -4f + 8f * i, 3f, "canDarken");
			rend(dark, dark.name);
			MainMenuObjects mo = dark.AddComponent<MainMenuObjects>();
			mo.ID = i;
			mo.normalSprite = sprite(dark.name);
			mo.darkSprite = sprite(dark.name + "Dark");
			// A transparent child with the dark sprite sits over each one. Because it is parented,
			// destroying the parent or marking it as a prefab takes the overlay with it.
			rend(obj("overlay", dark.transform.position.x, 3f, "Untagged", dark), dark.name + "Dark").color = new Color(1f, 1f, 1f, 0f);
		}

		rend(obj("Title", 0f, 7f), "title");
		GameObject glow = obj("Title glow", 0f, 7f);
		rend(glow, "titleGlow");
		glow.AddComponent<GlowSprite>();
		GameObject light = obj("Light", 0f, 10f);
		rend(light, "light");
		light.AddComponent<LightEffect>();

		GameObject settings = settingButton(settingType.main, 6f, 9f, new[] { "Setting1", "Setting2", "Music", "Sound", "Credit" });

		GameObject play = obj("Button_Play", -0.6f, -6f);
		rend(play, "play");
		sound(play, "click");
		box(play, 4f, 2f);
		rend(obj("glow", -0.6f, -6f, "Untagged", play), "playGlow");
		MainMenuButton mb = play.AddComponent<MainMenuButton>();
		mb.gatePrefab = gate();
		mb.childSprite = sprite("playGlow");

		// The quit prompt's texts start disabled, so they are listed as not shown until they are
		// enabled.
		text("Quit text 1", -0.5f, 4f, 0f, "Quit the game?", false);
		text("Quit yes", -2.5f, 0f, 0f, "Yes", false);
		text("Quit no", -2.5f, -1.86f, 0f, "No", false);
		GameObject credits = obj("creditsCanvas", 0f, 0f);
		credits.transform.position = new Vector3(0f, 0f, -8f);
		credits.AddComponent<Text>().text = "Credits";

		GameObject manager = obj("MainMenuManager", 0f, 0f);
		sound(manager, "menuMusic");
		MainMenuManager mm = manager.AddComponent<MainMenuManager>();
		mm.buttonSetting = settings;
	}

	// ---- scene 1: world map ----

	public static Vector3 mapTilePosition(int level) {
		// level is the 0-based level number. Tiles zigzag, even levels at x -3.5 and odd levels at
		// 3.5, and each rises 5 units: level 0 is at (-3.5, -2) and level 3 at (3.5, 13).
		return new Vector3(level % 2 == 0 ? -3.5f : 3.5f, -2f + 5f * level);
	}

	static void buildWorldMap(int levelCount) {
		camera(0f, 0f);
		obj("WorldmapManager", 0f, 0f).AddComponent<WorldmapManager>();

		GameObject tutorial = obj("Tutorial", 0f, -7f);
		rend(tutorial, "tutorialTile");
		sound(tutorial, "select");
		box(tutorial, 3f, 3f);
		MapLevelTile tut = tutorial.AddComponent<MapLevelTile>();
		// The tutorial tile leads to build index 2 and is always unlocked; level tiles leave
		// isUnlocked unset.
		tut.indexLevelToGo = TUTORIAL;
		tut.isUnlocked = true;
		tut.gatePrefab = gate();

		for (int i = 0; i < levelCount; i++) {
			Vector3 p = mapTilePosition(i);
			GameObject tile = obj("Level " + (i + 1), p.x, p.y, "levelTile");
			rend(tile, "emptyTile");
			sound(tile, "select");
			box(tile, 3f, 3f);
			// Each level tile has two digit slots and three star slots as children, each with an
			// empty SpriteRenderer, all 0.6 above the tile's centre.
			foreach (string child in new[] { "number1", "number2", "star1", "star2", "star3" }) {
				obj(child, p.x, p.y + 0.6f, "Untagged", tile).AddComponent<SpriteRenderer>();
			}
			MapLevelTile mt = tile.AddComponent<MapLevelTile>();
			// whatLevel is 0-based while indexLevelToGo is the build index, three higher: the
			// first tile gets 0 and 3.
			mt.whatLevel = i;
			mt.indexLevelToGo = FIRST_LEVEL + i;
			mt.gatePrefab = gate();
			mt.numbersList = sprites("number", 10);
			mt.starSprite = sprite("star");
			mt.blankStarSprite = sprite("blankStar");
			mt.emptySprite = sprite("emptyTile");
			mt.tileSprites = sprites("levelTile", 6);

			// A cable links each tile to the one before it, at their midpoint: between level 0 at
			// (-3.5, -2) and level 1 at (3.5, 3) it stands at (0, 0.5), with connectTo 1.
			if (i > 0) {
				Vector3 before = mapTilePosition(i - 1);
				GameObject cable = obj("Cable " + i + "-" + (i + 1), (before.x + p.x) / 2f, (before.y + p.y) / 2f);
				rend(cable, "mapCable");
				cable.AddComponent<WorldmapCableSource>().connectTo = i;
			}
		}

		settingButton(settingType.worldMap, 6f, 9f, new[] { "Setting1", "Setting2", "Music", "Sound", "Quit" });
		foreach (arrowDirection dir in new[] { arrowDirection.up, arrowDirection.down }) {
			// The up arrow is at y 5 and the down arrow at y -9, both at x 6, below the setting
			// button at y 9.
			GameObject arrow = obj(dir == arrowDirection.up ? "Button_Up" : "Button_Down", 6f, dir == arrowDirection.up ? 5f : -9f);
			rend(arrow, arrow.name);
			box(arrow, 2f, 2f);
			arrow.AddComponent<WorldmapArrowSource>().direction = dir;
		}

		text("Rate1", -0.5f, 4f, 0f, "Enjoying the game? Rate it!", false);
		text("RateYes", -2.5f, 0f, 0f, "Yes", false);
		text("RateNo", -2.5f, -1.86f, 0f, "No", false);
	}

	// ---- scene 2 and the levels ----

	static void buildLevel(string[] rows, bool isTutorial) {
		// Program's screen subtracts this camera position from world points when it turns them
		// into taps.
		camera(3.6f, 1.2f);

		text("Stage", 3.6f, 16f, 0f, "", true);
		text("Success1", 3.8f, 14f, 0f, "Stage", false);
		text("Success2", 3.8f, 12f, 0f, "Clear!", false);
		sound(obj("BGM_object", 0f, 0f), "bgm");

		GameObject soundManager = obj("SoundManager", 0f, 0f);
		sound(soundManager, "sfx");
		soundManager.AddComponent<SoundManagerSource>().sfxList = new[] { "hauled", "blast", "collide", "damaged", "quake", "fall" }
			.Select(n => new AudioClip { name = n }).ToArray();

		GameObject move = obj("MoveManager", 0f, 0f);
		sound(move, "markerTap");
		MovementSource ms = move.AddComponent<MovementSource>();
		// Defeated and explosion are built once and shared by the fireballs, bombs, spike traps
		// and other prefabs that take them.
		GameObject defeated = prefab("Defeated", "Untagged", 0.5f);
		GameObject explosion = prefab("Explosion", "Untagged", 0.5f);
		ms.fireballPrefab = fireball("Fireball", explosion);
		ms.enemyBulletPrefab = fireball("EnemyBullet", explosion);
		ms.heroHandPrefab = heroHand("HeroHand");
		ms.heroHandUpPrefab = heroHand("HeroHandUp");
		ms.enemyHandPrefab = pullerHand("EnemyHand", "haulHand");
		ms.pullerArmSidePrefab = pullerHand("PullerArm", "haulEffect");
		GameObject enemyMarker = prefab("EnemyMarker", "marker");
		enemyMarker.AddComponent<enemyMarkerSource>().spritesList = sprites("enemyMarker", 36);
		// A cracked-floor tile is built at row 0, col 0 and turned into a prefab; bombs receive it
		// as crackedPrefab.
		GameObject cracked = Engine.Prefab(trap<CrackedFloorSource>(0, 0, "trap", Board.TYPE_CRACKED_FLOOR, "cracked", 1).gameObject);
		// The bomb prefab uses the same helper as bombs on the board, heart child included, and
		// Engine.Prefab takes that child out of the scene along with it.
		ms.enemyBombPrefab = Engine.Prefab(bomb(0, 0, defeated, explosion, cracked, enemyMarker));
		ms.haulOriginPrefab = prefab("HaulOrigin", "haulEffect");
		ms.haulOriginDownPrefab = prefab("HaulOriginDown", "haulEffect");
		ms.haulLinePrefab = prefab("HaulLine", "haulEffect");
		ms.haulLineUpPrefab = prefab("HaulLineUp", "haulEffect");
		ms.dashPrefab = prefab("Dash", "Untagged", 0.3f);
		ms.defeatedPrefab = defeated;
		ms.fallPrefab = prefab("Fall", "Untagged", 0.5f);
		ms.blueTeleportPrefab = prefab("BlueTeleport", "Untagged", 0.5f);
		GameObject shield = prefab("Shield");
		shield.AddComponent<PinSource>();
		ms.shieldPrefab = shield;

		GameObject manager = obj("GameManager", 0f, 0f);
		GameManagerSource gm = manager.AddComponent<GameManagerSource>();
		gm.isTutorial = isTutorial;
		gm.gatePrefab = gate();
		gm.settingBoard = prefab("EndBoard");
		gm.blackScreenPrefab = prefab("BlackScreen");
		gm.endGameTile = prefab("EndTile");
		GameObject endHero = prefab("EndHero");
		endHero.AddComponent<SkeletonAnimation>();
		gm.endHeroAnimation = endHero;
		GameObject star = prefab("Star");
		star.AddComponent<StarSource>().spriteToChangeTo = sprite("starFilled");
		gm.starPrefab = star;
		gm.starBlankPrefab = prefab("BlankStar");
		gm.victorySFX = new AudioClip { name = "victory" };
		GameObject endButton = prefab("EndButton");
		box(endButton, 4f, 4f);
		// endButton was taken out of the scene before this child existed, so the child must be
		// marked separately, or it would stay in the scene.
		rend(Engine.Prefab(obj("icon", 0f, 0f, "Untagged", endButton)), "endIcon");
		EndGameButton eb = endButton.AddComponent<EndGameButton>();
		eb.spritesList = new[] { "back", "next", "replay", "backPressed", "nextPressed", "replayPressed" }.Select(sprite).ToArray();
		eb.normalSprite = sprite("endButton");
		eb.pressedSprite = sprite("endButtonPressed");
		eb.gatePrefab = gate();
		gm.endGameBackButton = endButton;

		settingButton(settingType.inGame, 12.5f, 15.5f, new[] { "Setting1", "Setting2", "Music", "Sound", "Restart", "Quit" });

		// Four action buttons sit along y -15, 4.8 apart from x -4.8 to 9.6. The quake action is
		// on the button named jumpButton.
		GameObject[] buttons = {
			actionButton("Button_Move", Board.ACTION_MOVE, -4.8f), actionButton("Button_Haul", Board.ACTION_HAUL, 0f),
			actionButton("Button_Blast", Board.ACTION_BLAST, 4.8f), actionButton("jumpButton", Board.ACTION_QUAKE, 9.6f)
		};

		GameObject markerPrefab = prefab("Marker", "marker");
		box(markerPrefab, 2.4f, 2.4f);
		markerPrefab.AddComponent<PlayerMarkerSource>().spritesList = sprites("marker", 6);
		GameObject strike = prefab("Strike", "Untagged", 0.5f);
		GameObject quake = prefab("Quake", "Untagged", 0.5f);

		// First pass: every cell gets a floor tile, then whatever its letter adds on top, so a
		// wall or trap stands over a floor tile of its own.
		for (int r = 0; r < 10; r++) {
			for (int c = 0; c < 10; c++) {
				char cell = rows[r][c];
				// Only 'o' makes the floor itself a hole: its type is TYPE_FLOOR_HOLE, it is
				// marked as a trap, and it shows floor6, the last of its seven sprites.
				TileSource floor = trap<TileSource>(r, c, "Tile", cell == 'o' ? Board.TYPE_FLOOR_HOLE : Board.TYPE_NORMAL, "floor", 7);
				floor.maxRandomSprite = 6;
				if (cell == 'o') {
					floor.isTrap = true;
					floor.GetComponent<SpriteRenderer>().sprite = floor.spritesList[6];
				}
				// cellObject has no default case, so '.', unit letters and unknown letters add
				// nothing here.
				cellObject(cell, r, c, defeated, ms.fallPrefab);
			}
		}

		// Second pass, once all tiles exist. Units are created after every tile, so they follow
		// the tiles in creation order, the order in which list prints objects and Engine.Frame
		// starts and updates scripts.
		for (int r = 0; r < 10; r++) {
			for (int c = 0; c < 10; c++) {
				char cell = rows[r][c];
				if (cell == 'H') {
					GameObject hero = unit("Hero", "Player", r, c);
					HeroSource hs = hero.AddComponent<HeroSource>();
					// The hero starts with 3 HP, one for each of the three heart icons, and a
					// quake countdown of 3.
					hs.HP = 3;
					hs.quakeCountDown = 3;
					hs.markerPrefab = markerPrefab;
					hs.quakePrefab = quake;
					hs.strikeAnimation = strike;
				} else if ("PQSCXT".IndexOf(cell) >= 0) {
					enemy(cell, r, c, enemyMarker, strike, isTutorial);
				} else if (cell == 'B') {
					bomb(r, c, defeated, explosion, cracked, enemyMarker);
				}
			}
		}

		for (int i = 1; i <= 3; i++) {
			// Hearts with healthID 1 to 3 sit at x -4.4, -2.8 and -1.2 along y 16.
			GameObject heart = obj("Heart" + i, -6f + 1.6f * i, 16f);
			rend(heart, "heartFull");
			HeroHealthSource hh = heart.AddComponent<HeroHealthSource>();
			hh.healthID = i;
			hh.fillSprite = sprite("heartFull");
			hh.emptySprite = sprite("heartEmpty");
		}

		if (isTutorial) {
			// The hand starts out of view, at y -20.
			GameObject hand = obj("Hand", 3.6f, -20f);
			rend(hand, "hand");
			TutorialManager tm = manager.AddComponent<TutorialManager>();
			tm.hand = hand;
			tm.tutorialPositions = tutorialSteps;
			List<Vector2> handPositions = new List<Vector2>();
			// Two hand positions per step, the button and then the target tile, so six steps give
			// twelve entries. Step 0 is the Move button at (-4.8, -15), then the tile at row 5,
			// col 4. First throws if no button has the step's type; all four types are built
			// above.
			for (int i = 0; i < tutorialSteps.Length; i++) {
				GameObject button = buttons.First(b => b.GetComponent<actionButtonSource>().type == tutorialButtons[i]);
				handPositions.Add(button.transform.position);
				// The step's y is the column and its x the row.
				handPositions.Add(new Vector2(tileX((int)tutorialSteps[i].y), tileY((int)tutorialSteps[i].x)));
			}
			tm.handPositions = handPositions.ToArray();
		}
	}

	static GameObject fireball(string name, GameObject explosion) {
		// Both the hero's fireball and the enemy bullet are tagged playerFireball and get 1 HP,
		// with the shared explosion as their blast.
		GameObject p = prefab(name, "playerFireball");
		FireballSource f = p.AddComponent<FireballSource>();
		f.blastPrefab = explosion;
		f.HP = 1;
		return p;
	}

	static GameObject heroHand(string name) {
		GameObject p = prefab(name, "haulHand");
		HaulHandSource h = p.AddComponent<HaulHandSource>();
		h.HP = 1;
		h.openSprite = sprite("handOpen");
		h.closedSprite = sprite("handClosed");
		return p;
	}

	static GameObject pullerHand(string name, string tag) {
		// The enemy hand is tagged haulHand like the hero's hands, while the puller arm is tagged
		// haulEffect.
		GameObject p = prefab(name, tag);
		PullerHandSource h = p.AddComponent<PullerHandSource>();
		h.HP = 1;
		h.handSide = sprite("armSide");
		h.handDown = sprite("armDown");
		h.handUp = sprite("armUp");
		return p;
	}

	static GameObject actionButton(string name, int type, float x) {
		GameObject b = obj(name, x, -15f, "ActionButton");
		rend(b, "actionButton");
		box(b, 4f, 4f);
		// Every action button gets two AudioSources, tap and then quakeReady, not only the quake
		// button.
		sound(b, "tap");
		sound(b, "quakeReady");
		rend(obj("icon", x, -15f, "Untagged", b), "icon" + type);
		actionButtonSource ab = b.AddComponent<actionButtonSource>();
		ab.type = type;
		ab.normalSprite = sprite("actionButton");
		ab.pressedSprite = sprite("actionButtonPressed");
		ab.normalChild = sprite("icon" + type);
		ab.pressedChild = sprite("icon" + type + "Pressed");
		// Only the quake button gets a count child, which starts on count3, plus the countdown
		// sprites count0 to count3.
		if (type == Board.ACTION_QUAKE) {
			rend(obj("count", x + 1f, -14f, "Untagged", b), "count3");
			ab.jumpNormal = sprite("jump");
			ab.jumpPressed = sprite("jumpPressed");
			ab.countDown = sprites("count", 4);
		}
		return b;
	}

	/// <summary>A tile object of the given script, type and number of sprites at (row, col).</summary>
	static T trap<T>(int r, int c, string tag, int tileType, string spriteName, int spriteCount) where T : TileSource, new() {
		// The object is named after its sprite set, not its tag: a floor tile is named floor and
		// tagged Tile. Its renderer starts with the base sprite name, while spritesList holds the
		// numbered sprites.
		GameObject o = obj(spriteName, tileX(c), tileY(r), tag);
		rend(o, spriteName);
		sound(o, spriteName);
		T t = o.AddComponent<T>();
		t.tileType = tileType;
		t.spritesList = sprites(spriteName, spriteCount);
		return t;
	}

	static void cellObject(char cell, int r, int c, GameObject defeated, GameObject fall) {
		switch (cell) {
		case '#':
			trap<TileSource>(r, c, "wall", Board.TYPE_WALL, "wall", 1);
			break;
		case '^': case '*':
			// Both '^' and '*' build the same spike trap; only '*' is on and typed
			// TYPE_SPIKE_FLOOR, while '^' is typed TYPE_NORMAL.
			TrapSource spikes = trap<TrapSource>(r, c, "trap", cell == '*' ? Board.TYPE_SPIKE_FLOOR : Board.TYPE_NORMAL, "spikes", 2);
			spikes.isOn = cell == '*';
			spikes.isTrap = true;
			spikes.defeatedPrefab = defeated;
			break;
		case 'c':
			trap<CrackedFloorSource>(r, c, "trap", Board.TYPE_CRACKED_FLOOR, "cracked", 1);
			break;
		case '>': case 'v': case '<': case 'u':
			// dir is 0 for right, 1 for down, 2 for left and 3 for up, and the tile type is
			// TYPE_ARROW_RIGHT + dir. The four arrow types must therefore be consecutive in that
			// order; 'u' gives TYPE_ARROW_RIGHT + 3.
			int dir = ">v<u".IndexOf(cell);
			ArrowButtonSource arrow = trap<ArrowButtonSource>(r, c, "trap", Board.TYPE_ARROW_RIGHT + dir, "arrow", 8);
			arrow.dir = dir;
			rend(obj("arrowGlow", tileX(c), tileY(r), "Untagged", arrow.gameObject), "arrowGlow");
			break;
		case '1': case '2': case '3': case '4':
			// cell - '1' maps '1' to '4' onto 0 to 3, so '3' gives TYPE_SPIKE_WALL_BACK + 2, the
			// left wall; these four types must be consecutive too.
			trap<TileSource>(r, c, "trap", Board.TYPE_SPIKE_WALL_BACK + (cell - '1'), "spikeWall", 1);
			break;
		case 'e':
			// The eye button is renamed, so Program's "tap Button" finds it under the name Button.
			trap<EyeButtonSource>(r, c, "button", Board.TYPE_EYE_BUTTON, "eyeButton", 2).name = "Button";
			break;
		case '=': case '%':
			CableSource cable = trap<CableSource>(r, c, "cable", Board.TYPE_CABLE, "cable", 2);
			cable.isFollowingButton = cell == '%';
			cable.fallPrefab = fall;
			break;
		case 'g':
			trap<TileSource>(r, c, "grapling", Board.TYPE_GRAPLING, "grapple", 1);
			break;
		case 't':
			TeleporterSource tele = trap<TeleporterSource>(r, c, "teleporter", Board.TYPE_TELEPORTER_BLUE, "teleporter", 6);
			tele.color = "blue";
			rend(obj("teleporterLight", tileX(c), tileY(r), "Untagged", tele.gameObject), "teleporterLight");
			break;
		}
	}

	static GameObject unit(string name, string tag, int r, int c) {
		GameObject u = obj(name, tileX(c), tileY(r), tag);
		// The hero and the enemies share this setup: a SkeletonAnimation and a sound named after
		// the unit.
		u.AddComponent<SkeletonAnimation>();
		sound(u, name);
		return u;
	}

	static void enemy(char kind, int r, int c, GameObject markerPrefab, GameObject strike, bool isTutorial) {
		// Indexing throws KeyNotFoundException for any other letter; the caller only passes one of
		// PQSCXT. The object is named after the attack, so 'Q' makes an object named puller.
		EnemyAttack attack = new Dictionary<char, EnemyAttack> {
			{ 'P', EnemyAttack.pusher }, { 'Q', EnemyAttack.puller }, { 'S', EnemyAttack.soldier }, { 'C', EnemyAttack.grapling },
			{ 'X', EnemyAttack.specialNoRange }, { 'T', EnemyAttack.teleporter }
		}[kind];
		GameObject e = unit(attack.ToString(), "Enemy", r, c);
		// A heart child sits one unit above the enemy and starts on enemyHeart2, for its starting
		// HP of 2.
		rend(obj("heart", tileX(c), tileY(r) + 1f, "Untagged", e), "enemyHeart2");
		enemySource es = e.AddComponent<enemySource>();
		es.HP = 2;
		es.heartsList = sprites("enemyHeart", 3);
		es.markerPrefab = markerPrefab;
		es.strikeAnimation = strike;
		EnemyActions ea = e.AddComponent<EnemyActions>();
		ea.attackType = attack;
		// The tutorial's enemies stand still and never attack.
		ea.moveRange = isTutorial ? 0 : 1;
		// Outside the tutorial, every enemy moves 1; pushers reach 2 and every other kind reaches
		// 4.
		ea.attackRange = isTutorial ? 0 : (attack == EnemyAttack.pusher ? 2 : 4);
	}

	static GameObject bomb(int r, int c, GameObject defeated, GameObject explosion, GameObject cracked, GameObject markerPrefab) {
		// Bombs are tagged Enemy but get no enemySource and no move or attack range. They have 1
		// HP, a countdown of 3 and the specialBomb attack.
		GameObject b = obj("Bomb", tileX(c), tileY(r), "Enemy");
		rend(b, "bomb");
		sound(b, "fuse");
		rend(obj("heart", tileX(c), tileY(r) + 1f, "Untagged", b), "bombCount");
		EnemyBombSource bs = b.AddComponent<EnemyBombSource>();
		bs.HP = 1;
		bs.isBomb = true;
		bs.bombCountDown = 3;
		bs.heartsList = sprites("enemyHeart", 3);
		bs.defeatedPrefab = defeated;
		bs.explosionPrefab = explosion;
		bs.crackedPrefab = cracked;
		bs.markerPrefab = markerPrefab;
		b.AddComponent<EnemyActions>().attackType = EnemyAttack.specialBomb;
		return b;
	}

	// ---- the end scene ----

	static void buildTheEnd() {
		camera(0f, 0f);
		text("The End", 0f, 4f, 0f, "The End", true);
		GameObject button = obj("Button_TheEnd", 0f, -6f);
		rend(button, "theEnd");
		box(button, 4f, 2f);
		button.AddComponent<TheEndButton>().gatePrefab = gate();
	}
}
