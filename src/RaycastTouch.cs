/*
 * Finds which 2D collider lies under the first current touch. The touch is converted to world
 * space and passed to Physics2D.Raycast along the main camera's forward direction. With no touch
 * or no hit, it returns null.
 */
using UnityEngine;

public class RaycastTouch : MonoBehaviour {
	public static Vector3 touchPosWorld;

	// Use this for initialization
	void Start () {
	}

	public static GameObject testRaycast () {
		if (Input.touchCount > 0) {
			touchPosWorld = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
			Vector2 touchPosWorld2D = new Vector2 (touchPosWorld.x, touchPosWorld.y);
			RaycastHit2D hitInformation = Physics2D.Raycast (touchPosWorld2D, Camera.main.transform.forward);
			if (hitInformation.collider != null) {
				return hitInformation.transform.gameObject;
			}
		}
		return null;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
