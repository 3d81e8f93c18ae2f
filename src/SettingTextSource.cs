/*
 * Colours a settings label from the shared mute flags. A mute colour or a normal colour is picked
 * each frame, depending on whether textType is "music" or "sound".
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingTextSource : MonoBehaviour {
	private Text myText;
	private float myRed;
	private float myGreen;
	private float myBlue;

	/// <summary>
	/// The channels are given on a 0 to 255 scale and divided by 255 when used. For example, 248
	/// becomes about 0.97.
	/// </summary>
	private Vector3 colorIfMute = new Vector3 (121, 42, 180);
	private Vector3 colorIfNotMute = new Vector3 (248, 203, 15);
	public string textType;

	// Use this for initialization
	void Start () {
		myText = gameObject.GetComponent<Text> ();
	}

	void getColorIfMute () {
		myRed = colorIfMute.x / 255;
		myGreen = colorIfMute.y / 255;
		myBlue = colorIfMute.z / 255;
	}

	void getColorIfNotMute() {
		myRed = colorIfNotMute.x / 255;
		myGreen = colorIfNotMute.y / 255;
		myBlue = colorIfNotMute.z / 255;
	}

	// Update is called once per frame
	void Update () {
		if (myText != null) {
			// Any other textType leaves the text colour unchanged.
			if (textType == "music") {
				if (GameManagerSource.isMusicMute) {
					getColorIfMute ();
				} else {
					getColorIfNotMute ();
				}

				// The three-argument Color constructor sets alpha to 1.
				Color myColor = new Color (myRed, myGreen, myBlue);
				myText.color = myColor;
			} else if (textType == "sound") {
				if (GameManagerSource.isSoundMute) {
					getColorIfMute ();
				}else {
					getColorIfNotMute ();
				}

				Color myColor = new Color (myRed, myGreen, myBlue);
				myText.color = myColor;

			}
		}
	}
}
