/*
 * Drops a gate down the screen when a touch begins on this object, then loads build scene index 0
 * once the gate lands. The gate moves linearly from y 23 to y -1.5 over 0.5 seconds.
 */
using DigitalRuby.Tween;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TheEndButton : MonoBehaviour {
	public GameObject gatePrefab;

	// Use this for initialization
	void Start () {
	}

	void endButtonSelected () {
		GameObject gate = Instantiate (gatePrefab, new Vector3 (0f, 23f, 0f), Quaternion.identity);
		Vector3 destinationPos = new Vector3 (0f, -1.5f, 0f);

		gate.Tween ("endGate", gate.transform.position, destinationPos, .5f, TweenScaleFunctions.Linear,
		(t) => {
			gate.transform.position = t.CurrentValue;
		}, (t) => {
			// Scene 0 is loaded by build index, not by name.
			SceneManager.LoadScene (0);
		});
	}

	void OnMouseOver () {
	}
		
	void Update () {
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch (i).phase == TouchPhase.Began) {
					GameObject touchedObject = RaycastTouch.testRaycast ();
					if (touchedObject == this.gameObject) {
						Debug.Log ("end button selected di android");
						endButtonSelected ();
					}
				}
			}
		}
	}
}
