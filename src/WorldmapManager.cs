using DigitalRuby.Tween;
using UnityEngine;

/// <summary>
/// World-map manager: loads the saved progress into the level tiles, scrolls the map on a swipe and
/// asks for a rating once a level is cleared.
/// </summary>
public class WorldmapManager : MonoBehaviour {
	/// <summary>
	/// Set by a moving touch and cleared when the next touch begins, so a tile's delayed tap still
	/// sees the swipe that ended it.
	/// </summary>
	public static bool isSwiping;
	public static bool isRateShowing;

	private GameObject mainCam;
	private GameObject btnSetting;
	private GameObject btnArrowUp;
	private GameObject btnArrowDown;

	// Use this for initialization
	void Start () {
		mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
		btnSetting = GameObject.Find ("Button_Setting copy");
		btnArrowUp = GameObject.Find ("Button_Up");
		btnArrowDown = GameObject.Find ("Button_Down");

		Data.loadLevelData ();
		GameObject[] levelTiles = GameObject.FindGameObjectsWithTag ("levelTile");
		foreach (GameObject tile in levelTiles) {
			tile.GetComponent<MapLevelTile> ().initTile ();
		}

		if (PlayerPrefs.GetInt ("hasRate") != 1 && System.Array.IndexOf (Data.isLevelCleared, true) >= 0) {
			showRateDialoge ();
		}
	}

	/// <summary>
	/// Opens the rate prompt the way the main menu opens its quit dialog; InPauseButtonSource
	/// closes it.
	/// </summary>
	void showRateDialoge () {
		isRateShowing = true;
		ButtonSettingSource bsSource = btnSetting.GetComponent<ButtonSettingSource> ();

		Vector3 blackBackPos = new Vector3 (-0.6f, mainCam.transform.position.y);
		Instantiate (bsSource.blackBack, blackBackPos, Quaternion.identity);

		Vector3 settingBoardPos = new Vector3 (-0.5f, mainCam.transform.position.y + 17.7f);
		Vector3 destinationSettingBoardPos = new Vector3 (-0.5f, mainCam.transform.position.y + 4f);
		float moveDur = .5f;

		GameObject board = Instantiate (bsSource.settingBoard, settingBoardPos, Quaternion.identity);
		board.Tween ("settingBoard", board.transform.position, destinationSettingBoardPos, moveDur, TweenScaleFunctions.Linear,
		(t) => {
			board.transform.position = t.CurrentValue;
		}, (t) => {
			showRateText ("Rate1");
			showRateText ("RateYes");
			showRateText ("RateNo");
		});

		Vector3 inPauseStartPos = new Vector3 (-0.6f, 12f);
		// Slot 0 (y 0) is the yes button, slot 1 (y -1.86) the no button.
		float[] positionY = new float[2] { 0f, -1.86f };
		for (int i = 0; i < 2; i++) {
			GameObject button = Instantiate (bsSource.inPauseButton, inPauseStartPos, Quaternion.identity);
			Vector3 inPauseEndPos = new Vector3 (-0.6f, positionY[i]);

			InPauseButtonSource ipSource = button.GetComponent<InPauseButtonSource> ();
			ipSource.type = (i == 0) ? buttonType.yesRate : buttonType.noRate;

			button.Tween ("button_" + i, inPauseStartPos, inPauseEndPos, moveDur, TweenScaleFunctions.Linear,
			(t) => {
				button.transform.position = t.CurrentValue;
			}, (t) => {
			});
		}
	}

	void showRateText (string name) {
		GameObject textObject = GameObject.Find (name);
		if (textObject) {
			textObject.GetComponent<UnityEngine.UI.Text> ().enabled = true;
		}
	}

	/// <summary>
	/// Moves the camera with the setting button and the two arrows, as the arrows do, against the
	/// finger, so the map follows it.
	/// </summary>
	void scrollMap (float deltaY) {
		mainCam.transform.Translate (0, deltaY, 0);
		btnSetting.transform.Translate (0, deltaY, 0);
		btnArrowUp.transform.Translate (0, deltaY, 0);
		btnArrowDown.transform.Translate (0, deltaY, 0);
	}

	void Update () {
		for (int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch (i);
			if (touch.phase == TouchPhase.Began) {
				isSwiping = false;
			} else if (touch.phase == TouchPhase.Moved) {
				isSwiping = true;
				scrollMap (-touch.deltaPosition.y);
			}
		}
	}
}
