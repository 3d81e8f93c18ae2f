/*
 * Runs a menu button that pulses a child sprite and, when a touch begins on it, plays its sound,
 * drops a gate down the screen and then loads the world map. brighten and darken keep the pulse
 * going by starting each other when they finish. Taps are blocked by the settings panel, by
 * MainMenuManager's shared dialog flag and by isSelected.
 */
using DigitalRuby.Tween;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuButton : MonoBehaviour {
	public GameObject gatePrefab;
	public Sprite childSprite;
	private AudioSource aSource;
	private GameObject child;
	private SpriteRenderer childRend;
	private Color transparent;
	private Color opaque;
	private GameObject settingBtn;
	private ButtonSettingSource sbSource;
	private bool isSelected;

	void Start () {
		aSource = gameObject.GetComponent<AudioSource> ();
		transparent = new Color (1f, 1f, 1f, 0f);
		opaque = new Color (1f, 1f, 1f, 1f);
		child = transform.GetChild (0).gameObject;
		childRend = child.GetComponent<SpriteRenderer> ();
		childRend.sprite = childSprite;
		childRend.color = transparent;
		// The child starts at alpha 0, so the first fade takes it to 1 over 0.8 seconds, and a
		// full pulse takes 1.6 seconds.
		brighten ();

		settingBtn = GameObject.Find ("Button_Setting copy");
		if (settingBtn) {
			sbSource = settingBtn.GetComponent<ButtonSettingSource> ();
		}
	}

	void brighten () {
		child.Tween ("buttonChild", transparent, opaque, .8f, TweenScaleFunctions.Linear, 
		(t)=>{
			childRend.color = t.CurrentValue;
		}, (t) => {
			darken ();
		});
	}

	void darken () {
		child.Tween ("buttonChild", opaque, transparent, .8f, TweenScaleFunctions.Linear, 
			(t)=>{
				childRend.color = t.CurrentValue;
			}, (t) => {
				brighten ();
		});
	}

	void mainMenuSelected () {
		// Touches are ignored while the settings panel or the quit dialog is open, and once the
		// gate is dropping.
		if (sbSource && sbSource.isShowing ()) {
			return;
		}
			
		if (MainMenuManager.isDialogueShowing || isSelected) {
			return;
		}
		// isSelected is never cleared in this scene, so a second tap cannot spawn a second gate.
		isSelected = true;

		aSource.Play ();
		GameObject transitionGate = Instantiate (gatePrefab, new Vector3 (-0.6f, 25f, 0f), Quaternion.identity);
		AudioSource gateSource = transitionGate.GetComponent<AudioSource> ();
		if (!GameManagerSource.isSoundMute) {
			gateSource.Play ();
		}

		Vector3 destinationPos = new Vector3 (-0.6f, -1.09f, 0f);
		// The gate drops linearly from y 25 to y -1.09 in 0.5 seconds, and the scene loads only
		// once it arrives.
		transitionGate.Tween ("transition", transitionGate.transform.position, destinationPos, .5f, TweenScaleFunctions.Linear,
		(t) => {
			transitionGate.transform.position = t.CurrentValue;
		}, (t) => {
			SceneManager.LoadScene ("worldMap");
		});
	}

	void OnMouseOver () {
	}
		
	void Update () {
		if (aSource != null) {
			// Copying the mute flag each frame makes a sound toggle take effect at once.
			aSource.mute = GameManagerSource.isSoundMute;
		}
			
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch (i).phase == TouchPhase.Began) {
					GameObject touchedObject = RaycastTouch.testRaycast ();
					if (touchedObject == this.gameObject) {
						Debug.Log ("Touch action main menu button di android");
						mainMenuSelected ();
					}
				}
			}
		}
	}
}
