/*
 * Reads the levels folder, a starting scene and a prefs file from the arguments, registers the
 * scenes and starts one. It then reads commands from standard input, one a line, and prints the
 * active scene's name after each. Run turns taps, swipes and keys into input queued through Input,
 * then runs Engine.Frame until that queue is empty, so one command can span several frames. The
 * loop ends at the end of input, on the quit command, or once Application.Quit has been called.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes, then reads one command a line from standard input and runs the
/// frames it needs. Usage: [levels folder] [--scene N] [--prefs FILE].
/// </summary>
public static class Program {

	public static void Main(string[] args) {
		string levels = Path.Combine(AppContext.BaseDirectory, "levels");
		int scene = Scenes.MAIN_MENU;
		PlayerPrefs.filePath = "playerprefs.txt";
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--scene") {
				scene = int.Parse(args[++i]);
			} else if (args[i] == "--prefs") {
				PlayerPrefs.filePath = args[++i];
			} else {
				// Any argument that is neither an option nor an option's value is taken as the
				// levels folder; if there are several, the last one wins.
				levels = args[i];
			}
		}
		Scenes.Register(Scenes.ReadLevels(levels));
		Engine.Start(scene);
		Console.WriteLine(SceneManager.GetActiveScene().name);
		string line;
		while ((line = Console.ReadLine()) != null && Run(line)) {
			Console.WriteLine(SceneManager.GetActiveScene().name);
		}
	}

	/// <summary>Runs one command; false once the game has quit.</summary>
	public static bool Run(string line) {
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return true;
		}
		// rest is the line after the command word with its inner spaces kept, so "tap Main Camera"
		// looks up the name "Main Camera".
		string rest = line.Trim().Substring(words[0].Length).Trim();
		// Words that do not parse as numbers become NaN, which lets tap tell coordinates from a
		// name.
		float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
		switch (words[0]) {
		case "tap":
			// Exactly two numbers are taken as world coordinates; anything else is taken as a
			// name, so "tap 3.6 1.2" taps that point while "tap Hero" taps the Hero's position.
			if (numbers.Length == 2 && !numbers.Any(float.IsNaN)) {
				Input.Tap(screen(numbers[0], numbers[1]));
			} else {
				GameObject target = GameObject.Find(rest);
				if (target == null) {
					Console.WriteLine("no object named " + rest);
					return true;
				}
				Input.Tap(screen(target.transform.position.x, target.transform.position.y));
			}
			break;
		case "swipe":
			Input.Swipe(screen(numbers[0], numbers[1]), screen(numbers[2], numbers[3]));
			break;
		case "key":
			Input.PressKey(rest);
			break;
		case "wait":
			Engine.RunSeconds(numbers[0]);
			break;
		case "list":
			foreach (GameObject o in Engine.SceneObjects().Where(o => rest.Length == 0 || o.tag == rest)) {
				Console.WriteLine(describe(o));
			}
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("commands: tap NAME | tap X Y | swipe X1 Y1 X2 Y2 | key NAME | wait SECONDS | list [TAG] | quit");
			return true;
		}
		// tap, swipe and key only queue frames, and this loop runs them until the queue is empty:
		// two frames for a tap and eight for a default swipe. wait has already run its frames and
		// queues none.
		while (Input.pendingFrames > 0 && !Engine.quitRequested) {
			Engine.Frame();
		}
		if (Engine.quitRequested) {
			Console.WriteLine("the game has quit");
		}
		return !Engine.quitRequested;
	}

	/// <summary>A screen point is a world point less the camera's x and y.</summary>
	static Vector2 screen(float x, float y) {
		// Example: with the camera at (3.6, 1.2), the world point (-7.2, 12) becomes (-10.8,
		// 10.8).
		Vector3 cam = Camera.main.transform.position;
		return new Vector2(x - cam.x, y - cam.y);
	}

	static string describe(GameObject o) {
		Vector3 p = o.transform.position;
		string s = o.name + " [" + o.tag + "] (" + p.x.ToString("0.##", CultureInfo.InvariantCulture) + ", "
			+ p.y.ToString("0.##", CultureInfo.InvariantCulture) + ", " + p.z.ToString("0.##", CultureInfo.InvariantCulture) + ")";
		SpriteRenderer r = o.GetComponent<SpriteRenderer>();
		if (r != null) {
			s += " sprite=" + (r.sprite != null ? r.sprite.name : "none") + " shown=" + (r.enabled && r.color.a > 0f ? "yes" : "no");
		}
		Text t = o.GetComponent<Text>();
		if (t != null) {
			// A label with z at 1000 or more counts as hidden even while it is enabled.
			s += " text=\"" + t.text + "\" shown=" + (t.enabled && p.z < 1000f ? "yes" : "no");
		}
		HeroSource h = o.GetComponent<HeroSource>();
		if (h != null && (o.tag == "Player" || o.tag == "Enemy")) {
			s += " HP=" + h.HP + " row=" + h.row + " col=" + h.col;
		}
		return s;
	}
}
