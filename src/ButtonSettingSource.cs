/*
 * Opens a settings overlay when a touch begins on this object, laid out by the settingType field
 * for main menu, in-game or world map. settingSelected does nothing while the main-menu dialogue
 * or the world-map rate prompt is up. Otherwise it plays a sound, hides the stage text, spawns a
 * dark backdrop and a back button linked back to this instance, sets the pause flag for in-game
 * and world-map, and calls showBoard. showBoard drops the board and the pause buttons in from
 * above over half a second and shows the setting labels once the board lands. The showing flag
 * blocks repeat opens until BackButtonSource calls setNotShowing.
 */
using UnityEngine;
using DigitalRuby.Tween;

public class ButtonSettingSource : MonoBehaviour {
	public GameObject settingBoard;
	public GameObject blackBack;
	public GameObject backButton;
	public GameObject inPauseButton;

	public settingType type;
	/// <summary>
	/// Overwritten in showBoard for every settingType: main 3, inGame 4, worldMap 3.
	/// </summary>
	int numberOfButtons = 2;

	bool showing;

	AudioSource myAudio;
	GameObject blackBG;
	GameObject mainCam;

	GameObject stage;
	UnityEngine.UI.Text stText;

	// Use this for initialization
	void Start () {
		myAudio = GetComponent<AudioSource>();
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		stage = GameObject.Find("Stage");
		if(stage){
			stText = stage.GetComponent<UnityEngine.UI.Text>();
		}
	}

	void settingSelected(){
		if(type == settingType.main && MainMenuManager.isDialogueShowing){
			return;
		}

		if(type == settingType.worldMap && WorldmapManager.isRateShowing){
			return;
		}

		myAudio.Play();
		if(stText){
			stText.enabled = false;	
		}

		Vector3 blackPos = new Vector3(-.27f, 0f);
		if(type == settingType.worldMap){
			// World-map positions are offset by the camera's y so the overlay lands in the
			// scrolled view; with the camera at y 20 the back button spawns at y 29.83.
			blackPos = new Vector3(-.27f, mainCam.transform.position.y);
		}
		blackBG = Instantiate(blackBack, blackPos, Quaternion.identity);

		Vector3 settingPos = new Vector3(-6f, 10.13f);
		if(type == settingType.worldMap){
			settingPos = new Vector3(-6f, mainCam.transform.position.y +9.83f);
		}
		// Passing this instance lets the back button reset the showing flag when the overlay
		// closes.
		GameObject backBtn = Instantiate(backButton, settingPos, Quaternion.identity);
		BackButtonSource backBtnSrc = backBtn.GetComponent<BackButtonSource>();
		backBtnSrc.setBtnSetting(this);

		// In game, the back button and backdrop are moved to fixed positions after spawning
		// instead of keeping the spawn positions above.
		if(type == settingType.inGame){
			Vector3 newSettingPos = new Vector3(-6f, 15.5f);
			backBtn.transform.position = newSettingPos;

			Vector3 newBlackPos = new Vector3(2.4f, 0f);
			blackBG.transform.position = newBlackPos;

			GameManagerSource.isPaused = true;

		}else if(type == settingType.worldMap){
			GameManagerSource.isPaused = true;
		}

		showBoard();
		showing = true;
	}

	void OnMouseOver(){
	}

	void showBoard(){
		Vector3 firstPosBoard = new Vector3(-.5f, 18f);
		Vector3 firstScaleBoard = new Vector3(1f, 1f);
		Vector3 endPosBoard = new Vector3(-.5f, 4.3f);
		float tweenTimeBoard = .5f;

		//positions for buttons
		Vector3 firstPosButton = new Vector3(-.5f, 12f);
		// Target y for button i is endPosButton[i], so numberOfButtons must not exceed the array
		// length: 3 here and for worldMap, 4 for inGame.
		float[] endPosButton = new float[]{2.2f, .16f, -1.86f};
		float endPosButtonX = -.5f;

		if(type == settingType.inGame){
			firstPosBoard = new Vector3(3.78f, 36f);
			endPosBoard = new Vector3(3.78f, 9f);

			firstPosButton = new Vector3(3.78f, 22f);
			endPosButton = new float[]{4.67f, 1.1f, -2.06f, -5.29f};
			endPosButtonX = 3.78f;

		}else if(type == settingType.worldMap){
			firstPosBoard = new Vector3(-.5f, mainCam.transform.position.y + 17.7f);
			endPosBoard = new Vector3(-.5f, mainCam.transform.position.y + 4f);

			firstPosButton = new Vector3(-.5f, mainCam.transform.position.y + 11.7f);
			// Each target is the camera's y plus the same offsets as the main layout, shifted
			// slightly.
			endPosButton = new float[]{mainCam.transform.position.y + 1.9f, mainCam.transform.position.y - .14f, mainCam.transform.position.y- 2.16f};

			numberOfButtons = 3;
		}

		if(type == settingType.main){
			numberOfButtons = 3;
		}

		if(type == settingType.inGame){
			numberOfButtons = 4;
		}

		GameObject board = Instantiate(settingBoard, firstPosBoard, Quaternion.identity);

		board.transform.localScale = firstScaleBoard;

		board.Tween("settingBoard", board.transform.position, endPosBoard, tweenTimeBoard, TweenScaleFunctions.Linear, (t) =>
		{
			board.transform.position = t.CurrentValue;
		}, (t) => 
		{
			// The labels show once the board is in place; names not in this scene are skipped.
			showSettingText("Setting1");
			showSettingText("Setting2");
			showSettingText("Music");
			showSettingText("Sound");
			showSettingText("Credit");
			showSettingText("Restart");
			showSettingText("Quit");
		});

		for(int i = 0 ; i < numberOfButtons ; i++){
			GameObject button = Instantiate(inPauseButton, firstPosButton, Quaternion.identity);
			Vector3 endPosButtonTween = new Vector3(endPosButtonX, endPosButton[i]);

			InPauseButtonSource pScript = button.GetComponent<InPauseButtonSource>();

			Vector3 newScale = new Vector3(1.8f, 1.8f, 0f);

			// Index picks the button kind: 0 music, 1 sound, 2 credit, restart or mainMenu by
			// settingType, and 3 quit only in game.
			if(i == 0){
				pScript.type = buttonType.music;

			}else if(i == 1){
				pScript.type = buttonType.sound;

			}else if(i == 2){
				if(type == settingType.main){
					pScript.type = buttonType.credit;

				}else if(type == settingType.inGame){
					pScript.type = buttonType.restart;

				}else if(type == settingType.worldMap){
					pScript.type = buttonType.mainMenu;
				}

			}else if(i == 3 && type == settingType.inGame){
				pScript.type = buttonType.quit;
			}

			// In game the 1.8 scale goes on the button, the board and the backdrop; the board and
			// backdrop get the same value again on every pass of the loop.
			if(type == settingType.inGame){
				button.transform.localScale = newScale;
				board.transform.localScale = newScale;
				blackBG.transform.localScale = newScale;
			}

			// Each button tween has its own key from the index, so all buttons slide at once over
			// the board's time.
			button.Tween("button_"+i, firstPosButton, endPosButtonTween, tweenTimeBoard, TweenScaleFunctions.Linear, (t) =>
			{
				button.transform.position = t.CurrentValue;

			}, (t) => 
			{
			});
		}
	}

	void showSettingText(string textName){
		GameObject textObject = GameObject.Find(textName);
		if(textObject){
			Vector3 curPos = textObject.transform.position;
			textObject.transform.position = new Vector3(curPos.x, curPos.y, 0f);
		}
	}

	public void setNotShowing(){
		showing = false;
	}

	public bool isShowing(){
		return showing;
	}



	// Update is called once per frame
	void Update () {

		if(myAudio != null){
			myAudio.mute = GameManagerSource.isSoundMute;
		}
		for(int i = 0 ; i < Input.touchCount; i++){
			// Ignores touches while the overlay is already open, so one overlay cannot be stacked
			// on another.
			if(Input.GetTouch(i).phase == TouchPhase.Began && !showing){
				GameObject touchedObject = RaycastTouch.testRaycast();
				if(touchedObject == this.gameObject){
					Debug.Log("setting selected di android");
					settingSelected();
				}
			}
		}
	}
}

public enum settingType{
	main,
	inGame,
	worldMap
};
