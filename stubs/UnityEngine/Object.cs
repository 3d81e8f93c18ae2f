// Stand-in for Unity's UnityEngine (objects, components, transforms): a small plain engine that runs
// the game's scripts without Unity. Written from the game's own calls; only the members they use,
// plus what the example host and the tests need to drive them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool alive { get { return true; } }

		// A destroyed object reads as null, as in Unity.
		public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null) && obj.alive; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name; }

		/// <summary>Takes effect at the end of the frame, children included.</summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			// Only a GameObject is queued, so passing a component does nothing in this stub,
			// unlike Unity, which removes that component.
			if (go && !Engine.destroyQueue.Contains(go)) Engine.destroyQueue.Add(go);
		}

		/// <summary>Copies a prefab (or any object) with its children and components into the active scene.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// An original that is not a GameObject throws here, unlike Unity, which clones a
			// component's whole object and returns the copied component.
			GameObject source = original as GameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = source.CopyTree(null, map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) c.RemapFields(map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy as T;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		internal bool inScene;

		internal override bool alive { get { return !destroyed; } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			inScene = true;
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.rotation = transform.rotation;
			if (parent != null) copy.transform.SetParent(parent);
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				Component cc = c.Copy();
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children) child.gameObject.CopyTree(copy.transform, map);
			return copy;
		}

		public static GameObject Find(string name)
		{
			return Engine.live().FirstOrDefault(o => o.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.live().FirstOrDefault(o => o.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.live().Where(o => o.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		/// <summary>A component's name is its object's.</summary>
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool alive { get { return !ReferenceEquals(gameObject, null) && !gameObject.destroyed; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		internal virtual Component Copy() { return (Component)MemberwiseClone(); }

		/// <summary>A field that points inside the copied object points into the copy.</summary>
		internal void RemapFields(Dictionary<Object, Object> map)
		{
			for (Type t = GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Object value = f.GetValue(this) as Object;
					Object mapped;
					if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped)) f.SetValue(this, mapped);
				}
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			// Adds only the parent's position and ignores its rotation and scale, unlike Unity,
			// whose transforms apply both.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Always (0, 0, 1) whatever the rotation, unlike Unity, where forward turns with the
		/// transform.
		/// </summary>
		public Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public Transform parent { get { return parentTransform; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			// A null parent throws here, unlike Unity, which detaches the transform to the scene
			// root.
			newParent.children.Add(this);
			position = world;
		}

		public void Translate(float x, float y, float z)
		{
			position = position + new Vector3(x, y, z);
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform p = parentTransform; p != null; p = p.parentTransform)
				{
					s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
				}
				return s;
			}
		}
	}
}
