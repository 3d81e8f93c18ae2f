// Stand-in for Unity's player loop, scenes, time, coroutines, input and the small static services
// (PlayerPrefs, Debug, Application, Handheld, Random). A plain frame loop that the host drives: it
// registers the scenes, feeds input and runs frames of a fixed 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int pendingScene = -1;
		internal static Scene activeScene;

		/// <summary>Exceptions thrown by scripts; each is printed and the frame goes on, as in Unity.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		public static bool quitRequested;

		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
		}

		/// <summary>Loads a scene at once and runs its first frame, as playing it in the editor does.</summary>
		public static void Start(int buildIndex)
		{
			Input.Clear();
			quitRequested = false;
			Time.time = 0f;
			Load(buildIndex);
			Frame();
		}

		/// <summary>Objects in the active scene, in creation order.</summary>
		public static GameObject[] SceneObjects() { return live().ToArray(); }

		/// <summary>Keeps an object and its children out of every scene: never found, never updated.</summary>
		public static GameObject Prefab(GameObject obj)
		{
			obj.inScene = false;
			objects.Remove(obj);
			foreach (Transform child in obj.transform.children) Prefab(child.gameObject);
			return obj;
		}

		internal static IEnumerable<GameObject> live() { return objects.Where(o => !o.destroyed); }

		public static void RunSeconds(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int i = 0; i < frames && !quitRequested; i++) Frame();
		}

		public static void Frame()
		{
			Input.NextFrame();
			List<MonoBehaviour> behaviours = live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours)
			{
				if (!b.started && b.enabled && b)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started && b.enabled && b) Send(b, "Update");
			}
			if (Input.mouseScreen.HasValue && Camera.main)
			{
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mouseScreen.Value), Vector2.zero);
				if (hit.collider)
				{
					foreach (MonoBehaviour b in hit.collider.GetComponents<MonoBehaviour>()) Send(b, "OnMouseOver");
				}
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (!co.owner) coroutines.Remove(co);
				else if (Time.time + 1e-6 >= co.wakeTime) co.Step();
			}
			Guard(() => DigitalRuby.Tween.TweenFactory.Update(Time.deltaTime));
			Time.time += Time.deltaTime;
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (GameObject obj in destroyQueue.ToList()) Kill(obj);
			destroyQueue.Clear();
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				Load(index);
			}
		}

		static void Kill(GameObject obj)
		{
			obj.destroyed = true;
			objects.Remove(obj);
			foreach (Transform child in obj.transform.children) Kill(child.gameObject);
		}

		static void Load(int buildIndex)
		{
			foreach (GameObject obj in objects) obj.destroyed = true;
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			DigitalRuby.Tween.TweenFactory.Clear();
			activeScene = new Scene(scenes[buildIndex].Key, buildIndex);
			scenes[buildIndex].Value();
		}

		internal static void RequestLoad(int buildIndex) { pendingScene = buildIndex; }

		internal static int IndexOf(string sceneName)
		{
			return scenes.First(s => s.Value.Key == sceneName).Key;
		}

		/// <summary>A script method found by name on the script's class or its nearest base, private included.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			}
			methods[key] = m;
			return m;
		}

		static void Send(MonoBehaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message);
			if (m != null) Guard(() => m.Invoke(b, null));
		}

		internal static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				errors.Add(inner);
				Console.WriteLine("Exception: " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 1/60 s in this stub, unlike Unity, where deltaTime is the measured length of
		/// the last frame.
		/// </summary>
		public static float deltaTime = 1f / 60f;
		public static float time;
	}

	public class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal float wakeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal void Step()
		{
			bool more = false;
			Engine.Guard(() => more = routine.MoveNext());
			if (!more)
			{
				Engine.coroutines.Remove(this);
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			wakeTime = Time.time + (wait != null ? wait.seconds : Time.deltaTime / 2f);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape, Mouse0, Alpha1 }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly Queue<KeyValuePair<Touch[], string[]>> queued = new Queue<KeyValuePair<Touch[], string[]>>();
		static Touch[] touches = new Touch[0];
		static string[] keys = new string[0];
		internal static Vector2? mouseScreen;

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetKeyDown(string name) { return keys.Contains(name.ToLowerInvariant()); }

		public static bool GetKeyDown(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.Mouse0: return GetKeyDown("mouse 0");
				case KeyCode.Alpha1: return GetKeyDown("1");
				default: return GetKeyDown(key.ToString());
			}
		}

		/// <summary>Frames of input still to run.</summary>
		public static int pendingFrames { get { return queued.Count; } }

		/// <summary>A touch that begins on one frame, with mouse button 0 down, and ends on the next at the same point.</summary>
		public static void Tap(Vector2 screenPoint)
		{
			Enqueue(new Touch { position = screenPoint, phase = TouchPhase.Began }, "mouse 0");
			Enqueue(new Touch { position = screenPoint, phase = TouchPhase.Ended });
		}

		/// <summary>A touch that begins at from, moves over several frames and ends at to.</summary>
		public static void Swipe(Vector2 from, Vector2 to, int moveFrames = 6)
		{
			Enqueue(new Touch { position = from, phase = TouchPhase.Began }, "mouse 0");
			Vector2 last = from;
			for (int i = 1; i <= moveFrames; i++)
			{
				Vector2 p = Vector2.Lerp(from, to, (float)i / moveFrames);
				Enqueue(new Touch { position = p, deltaPosition = new Vector2(p.x - last.x, p.y - last.y), phase = TouchPhase.Moved });
				last = p;
			}
			Enqueue(new Touch { position = to, phase = TouchPhase.Ended });
		}

		/// <summary>A key by KeyCode name (Escape) or by letter (q), down for one frame.</summary>
		public static void PressKey(string name)
		{
			queued.Enqueue(new KeyValuePair<Touch[], string[]>(new Touch[0], new[] { name.ToLowerInvariant() }));
		}

		static void Enqueue(Touch touch, params string[] down)
		{
			queued.Enqueue(new KeyValuePair<Touch[], string[]>(new[] { touch }, down));
		}

		internal static void NextFrame()
		{
			if (queued.Count == 0)
			{
				touches = new Touch[0];
				keys = new string[0];
				return;
			}
			KeyValuePair<Touch[], string[]> frame = queued.Dequeue();
			touches = frame.Key;
			keys = frame.Value;
			if (touches.Length > 0) mouseScreen = touches[0].position;
		}

		internal static void Clear()
		{
			queued.Clear();
			touches = new Touch[0];
			keys = new string[0];
			mouseScreen = null;
		}
	}

	public static class PlayerPrefs
	{
		static string path = "playerprefs.txt";
		static Dictionary<string, string> values;

		/// <summary>The file that keeps the values between runs; setting it reads them anew.</summary>
		public static string filePath
		{
			get { return path; }
			set { path = value; values = null; }
		}

		static Dictionary<string, string> data()
		{
			if (values == null)
			{
				values = new Dictionary<string, string>();
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
			}
			return values;
		}

		static void Set(string key, string value)
		{
			data()[key] = value;
			// Every set rewrites the whole file here, unlike Unity, which keeps changes in memory
			// until PlayerPrefs.Save is called or the application quits.
			File.WriteAllLines(path, values.Select(kv => kv.Key + "\t" + kv.Value));
		}

		public static void SetString(string key, string value) { Set(key, value); }

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }

		public static string GetString(string key)
		{
			string value;
			return data().TryGetValue(key, out value) ? value : "";
		}

		public static int GetInt(string key)
		{
			int value;
			return int.TryParse(GetString(key), out value) ? value : 0;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Prints to standard output here, unlike Unity, which writes to its console and log file.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string identifier = "game";

		public static void Quit()
		{
			// Only raises the flag that Program and RunSeconds check, unlike Unity, which closes
			// the player.
			Engine.quitRequested = true;
		}

		/// <summary>
		/// Prints the address instead of opening it in a browser, as Unity would.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Handheld
	{
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which vibrates a handheld device that supports
		/// it.
		/// </summary>
		public static void Vibrate() { }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) { random = new System.Random(seed); }

		/// <summary>The int form excludes max.</summary>
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;

		public Scene(string name, int buildIndex)
		{
			this.name = name;
			this.buildIndex = buildIndex;
		}
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return Engine.activeScene; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene(int buildIndex) { Engine.RequestLoad(buildIndex); }

		public static void LoadScene(string sceneName) { Engine.RequestLoad(Engine.IndexOf(sceneName)); }
	}
}
