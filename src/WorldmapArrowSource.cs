/*
 * Scrolls the world map while an up or down arrow is tapped. The camera, the settings button and
 * both arrow buttons move by the same amount, so the buttons stay in the same place on screen.
 */
using UnityEngine;

public class WorldmapArrowSource : MonoBehaviour {
	public arrowDirection direction;

	private GameObject mainCam;
	private GameObject btnSetting;
	private GameObject btnArrowUp;
	private GameObject btnArrowDown;

	void Start () {
		mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
		btnSetting = GameObject.Find ("Button_Setting copy");
		btnArrowUp = GameObject.Find ("Button_Up");
		btnArrowDown = GameObject.Find ("Button_Down");
	}

	void moveCameraAndButtons (float deltaY) {
		// The distance is scaled by Time.deltaTime, so the move in one frame depends on the frame
		// rate.
		mainCam.transform.Translate (0, deltaY * Time.deltaTime, 0);
		btnSetting.transform.Translate (0, deltaY * Time.deltaTime, 0);
		btnArrowUp.transform.Translate (0, deltaY * Time.deltaTime, 0);
		btnArrowDown.transform.Translate (0, deltaY * Time.deltaTime, 0);
	}

	void arrowClick () {
		if (direction == arrowDirection.up) {
			// A tap lasts one frame, so 120 units a second scrolls 2 units.
			moveCameraAndButtons (120f);
		} else if (direction == arrowDirection.down) {
			moveCameraAndButtons (-120f);
		}
	}

	void OnMouseOver () {
	}
		
	void Update () {
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				// Only a touch's Began frame moves the map, so each tap gives a single step.
				if (Input.GetTouch (i).phase == TouchPhase.Began) {
					GameObject touchedObject = RaycastTouch.testRaycast ();
					if (touchedObject == this.gameObject) {
						arrowClick ();
					}
				}
			}
		}
	}
}

public enum arrowDirection{
	up,
	down
};
