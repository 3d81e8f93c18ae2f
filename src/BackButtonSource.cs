/*
 * Closes the settings overlay that ButtonSettingSource opened when a touch begins and the raycast
 * hits this object. The close plays this object's sound and pushes the named setting labels back
 * to z 1001. It moves the credits canvas to z -8 and slides each object tagged SettingBoard up 24
 * units over half a second. When each slide finishes, it re-enables the stage text and destroys
 * the board and the Setting-tagged objects. It also clears the pause flag and tells the linked
 * ButtonSettingSource that the overlay is closed, so setBtnSetting must be called before any touch
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.Tween;

public class BackButtonSource : MonoBehaviour {
	GameObject[] allSettings;
	GameObject[] settingBoards;

	ButtonSettingSource btnSetting; 

	AudioSource myAudio;
	GameObject stage;
	Text stText;

	// Use this for initialization
	void Start () {
		// Collected once in Start, so objects tagged Setting that are created later are not in
		// this array and are not destroyed on close.
		allSettings = GameObject.FindGameObjectsWithTag("Setting");
		myAudio = gameObject.GetComponent<AudioSource>();

		stage = GameObject.Find("Stage");
		if(stage){
			stText = stage.GetComponent<Text>();
		}
	}

	public void setBtnSetting(ButtonSettingSource source){
		btnSetting = source;
	}

	void backSelected(){
		myAudio.Play();
		hideSettingText("Setting1");
		hideSettingText("Setting2");
		hideSettingText("Music");
		hideSettingText("Sound");
		hideSettingText("Credit");
		hideSettingText("Restart");
		hideSettingText("Quit");

		GameObject creditCanvas = GameObject.Find("creditsCanvas");
		if(creditCanvas != null){
			float xPos = creditCanvas.transform.position.x;
			float yPos = creditCanvas.transform.position.y;
			creditCanvas.transform.position = new Vector3(xPos, yPos, -8f);
		}

		settingBoards = GameObject.FindGameObjectsWithTag("SettingBoard");

		for(int i = 0 ; i < settingBoards.Length ; i++){
			GameObject curObj = settingBoards[i];
			Vector3 endPos = new Vector3(curObj.transform.position.x, curObj.transform.position.y+24f);

			// Each board gets its own tween key from its index, so several boards can slide at the
			// same time.
			curObj.Tween("settingBoard_"+i, curObj.transform.position, endPos, .5f, TweenScaleFunctions.Linear, (t) =>
			{
				
				curObj.transform.position = t.CurrentValue;

			}, (t) =>
			{
				if(stText){
					stText.enabled = true;	
				}

				for(int j = 0 ; j < allSettings.Length ; j++){
					GameObject settingObj = allSettings[j];
					Destroy(settingObj);
				}

				Destroy(curObj);
			});
		}

		GameManagerSource.isPaused = false;
		// btnSetting comes from setBtnSetting. Clearing its flag lets ButtonSettingSource.Update
		// accept a new opening touch.
		btnSetting.setNotShowing();

	}
	void OnMouseOver(){
	}

	public static void hideSettingText(string textName){
		GameObject textObject = GameObject.Find(textName);
		if(textObject){
			Vector3 curPos = textObject.transform.position;
			// Z 1001 is the hidden depth for labels; ButtonSettingSource.showSettingText puts them
			// back at z 0.
			textObject.transform.position = new Vector3(curPos.x, curPos.y, 1001f);
		}
	}

	// Update is called once per frame
	void Update () {
		if(myAudio != null){
			myAudio.mute = GameManagerSource.isSoundMute;
		}

		for(int i = 0 ; i < Input.touchCount ; i++){
			if(Input.GetTouch(i).phase == TouchPhase.Began){
				GameObject touchedObject = RaycastTouch.testRaycast();
				if(touchedObject == this.gameObject){
					backSelected();
				}
			}
		}
	}
}
