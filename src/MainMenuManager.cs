/*
 * Drives the main menu's repeating flash and its quit dialog. startEffect waits, toggles every
 * object tagged canDarken, then flashes or fades the "mainmenu effect" sprite and starts itself
 * again, so the cycle never stops. Escape opens the quit dialog, which sets the static
 * isDialogueShowing flag that MainMenuButton reads to ignore taps. Update mutes the effect sound
 * and the menu music from the GameManagerSource flags.
 */
using DigitalRuby.Tween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {
	public float effectInterval = 1f;
	public GameObject buttonSetting;

	private ButtonSettingSource bsSource;
	private float waitTime;
	private AudioSource aSource;
	private AudioSource myAudio;
	private GameObject[] affectedObjects;
	/// <summary>
	/// Static, so it is shared with every script that reads it; nothing here sets it back to false.
	/// </summary>
	public static bool isDialogueShowing;
	private GameObject mainCam;

	// Use this for initialization
	void Start () {
		affectedObjects = GameObject.FindGameObjectsWithTag ("canDarken");
		// The first toggle happens effectInterval seconds after the scene starts.
		waitTime = effectInterval;
		StartCoroutine (startEffect ());
		myAudio = gameObject.GetComponent<AudioSource> ();

		if (buttonSetting != null) {
			bsSource = buttonSetting.GetComponent<ButtonSettingSource> ();
		}
			
		mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
	}
	
	IEnumerator startEffect () {
		yield return new WaitForSeconds(waitTime);

		bool isDarkened = false;
		for (int i = 0; i < affectedObjects.Length; i++) {
			GameObject affectedObj = affectedObjects [i];
			MainMenuObjects mmSource = affectedObj.GetComponent<MainMenuObjects> ();
			mmSource.showEffect ();
			// Each pass overwrites isDarkened, so the branch below follows the last object in the
			// array.
			isDarkened = mmSource.darkened;
		}

		GameObject mmEffect = GameObject.Find ("mainmenu effect");
		SpriteRenderer mmRend = mmEffect.GetComponent<SpriteRenderer> ();
		// The effect's AudioSource is looked up once, on the first pass, and reused after that.
		if (aSource == null) {
			aSource = mmEffect.GetComponent<AudioSource> ();
		}

		float red = mmRend.color.r;
		float blue = mmRend.color.b;
		float green = mmRend.color.g;

		if (isDarkened) {
			// With the objects darkened, the effect is shown at full alpha and the next toggle
			// comes after 0.2 seconds. With the default interval of 1, the cycle is 1 second lit
			// and 0.2 seconds dark.
			waitTime = .2f;
			mmRend.enabled = true;
			Color finalEffectColor = new Color (red, green, blue, 1f);
			mmRend.color = finalEffectColor;
			aSource.Play ();
		} else {
			waitTime = effectInterval;
			Color finalEffectColor = new Color (red, green, blue, 0f);
			mmEffect.Tween ("lightning", mmRend.color, finalEffectColor, .5f, TweenScaleFunctions.Linear, 
			(t)=>{
				mmRend.color = t.CurrentValue;
			}, (t) => {
			});
		}
		// Each pass starts a new coroutine rather than looping, and the current one then ends.
		StartCoroutine (startEffect ());
	}

	void showQuitText (string name) {
		GameObject quitTextObject = GameObject.Find (name);
		if (quitTextObject) {
			Vector3 textPos = quitTextObject.transform.position;
			quitTextObject.transform.position = new Vector3 (textPos.x, textPos.y, 0f);
			Text quitText = quitTextObject.GetComponent<Text> ();
			quitText.enabled = true;
		}
	}

	void showQuitDialoge () {
		// buttonSetting is checked before bsSource is used, and the dialog opens only when the
		// settings panel and the dialog itself are both closed.
		if (buttonSetting != null && !bsSource.isShowing () && !isDialogueShowing) {
			isDialogueShowing = true;

			Vector3 blackBackPos = new Vector3 (-0.6f, mainCam.transform.position.y);
			Instantiate (bsSource.blackBack, blackBackPos, Quaternion.identity);

			// The board starts 17.7 units above the camera and slides to 4 above it in 0.5
			// seconds. The quit texts are shown only when it arrives.
			Vector3 settingBoardPos = new Vector3 (-0.5f, mainCam.transform.position.y + 17.7f);
			Vector3 destinationSettingBoardPos = new Vector3 (-0.5f, mainCam.transform.position.y + 4f);
			Vector3 scaleWanted = new Vector3 (1, 1);	
			float moveDur = .5f;

			GameObject board = Instantiate (bsSource.settingBoard, settingBoardPos, Quaternion.identity);
			board.transform.localScale = scaleWanted;

			board.Tween ("settingBoard", board.transform.position, destinationSettingBoardPos, moveDur, TweenScaleFunctions.Linear,
			(t) => {
				board.transform.position = t.CurrentValue;
			}, (t) => {
				showQuitText ("Quit text 1");
				showQuitText ("Quit yes");
				showQuitText ("Quit no");
			});

			Vector3 inPauseStartPos = new Vector3 (-0.6f, mainCam.transform.position.y + 12f);
			// Slot 0 (y 0) is the yes button, slot 1 (y -1.86) the no button, from the camera height.
			float[] positionY = new float[2] { 0f, -1.86f }; 
			for (int i = 0; i < 2; i++) {
				GameObject button = Instantiate (bsSource.inPauseButton, inPauseStartPos, Quaternion.identity);
				Vector3 inPauseEndPos = new Vector3 (-0.6f, mainCam.transform.position.y + positionY[i]);

				InPauseButtonSource ipSource = button.GetComponent<InPauseButtonSource> ();
				if (i == 0) {
					ipSource.type = buttonType.yesQuit;
				} else if (i == 1) {
					ipSource.type = buttonType.noQuit;
				}

				// The index in the key gives each button its own tween name.
				button.Tween ("button_" + i, inPauseStartPos, inPauseEndPos, moveDur, TweenScaleFunctions.Linear,
				(t) => {
					button.transform.position = t.CurrentValue;
				}, (t) => {
				});
				
			}
		}
	}
	void Update () {
		if (aSource != null) {
			aSource.mute = GameManagerSource.isSoundMute;
		}

		if (myAudio != null) {
			myAudio.mute = GameManagerSource.isMusicMute;
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			showQuitDialoge ();
		}
	}
}
