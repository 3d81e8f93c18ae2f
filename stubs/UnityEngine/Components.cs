// Stand-in for Unity's built-in components (SpriteRenderer, AudioSource, BoxCollider2D, Camera,
// UI.Text) and Physics2D: plain records of what is shown and played, nothing drawn or heard.
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
		public bool flipX;
		public int sortingOrder;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;

		/// <summary>How often Play was called.</summary>
		public int playCount;

		public void Play() { playCount++; }
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics2D
	{
		/// <summary>Hits the topmost enabled box at the point: the nearest z, then the last made.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float bestZ = float.MaxValue;
			foreach (GameObject obj in Engine.live())
			{
				foreach (BoxCollider2D box in obj.components.OfType<BoxCollider2D>())
				{
					Vector3 p = obj.transform.position;
					Vector3 scale = obj.transform.lossyScale;
					float halfW = System.Math.Abs(box.size.x * scale.x) / 2f, halfH = System.Math.Abs(box.size.y * scale.y) / 2f;
					if (box.enabled && System.Math.Abs(origin.x - p.x) <= halfW && System.Math.Abs(origin.y - p.y) <= halfH && p.z <= bestZ)
					{
						bestZ = p.z;
						hit.collider = box;
					}
				}
			}
			return hit;
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>The camera of the object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject obj = GameObject.FindGameObjectWithTag("MainCamera");
				return obj ? obj.GetComponent<Camera>() : null;
			}
		}

		/// <summary>A screen point is a world point less the camera's x and y.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return new Vector3(position.x + transform.position.x, position.y + transform.position.y, position.z);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = new Color(1f, 1f, 1f, 1f);
	}
}
