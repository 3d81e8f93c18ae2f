/*
 * Drives an end-of-level button that slides into place on Start and, when clicked, toggles its
 * pressed sprites and drops a gate before changing scene. buttonType picks both the icon,
 * spritesList[buttonType] when normal and [buttonType + 3] when pressed, and the scene to load:
 * the world map, the current scene again, or the next build index. The scene changes only in the
 * gate tween's completion callback, 0.5 s after the first click.
 */
using UnityEngine;
using DigitalRuby.Tween;
using UnityEngine.SceneManagement;

public class EndGameButton : MonoBehaviour {
	
	public static int TYPE_BACK = 0;
	public static int TYPE_NEXT = 1;
	public static int TYPE_REPLAY = 2;

	public int buttonType;
	public Sprite normalSprite;
	public Sprite pressedSprite;
	public Sprite normalChild;
	public Sprite pressedChild;

	public Vector3 stopPosition;
	/// <summary>
	/// Used only to make the position tween's key.
	/// </summary>
	public int ID;

	/// <summary>
	/// Holds the three normal icons at indices 0–2, followed by the pressed ones at 3–5, in TYPE_*
	/// order.
	/// </summary>
	public Sprite[] spritesList;
	public GameObject gatePrefab;

	GameObject child;
	SpriteRenderer childRend;

	bool isPressed;
	bool isClosing;
	
	void Start () {
		child = gameObject.transform.GetChild(0).gameObject;
		childRend = child.GetComponent<SpriteRenderer>();

		//load back triangle sprites
		normalChild = spritesList[buttonType];
		pressedChild = spritesList[buttonType + 3];

		//load back --nya kosong
		childRend.sprite = normalChild;

		//animate posisitonnya
		animatePosition();
	}

	void animatePosition () {
		// Moves linearly from the current position to stopPosition over 0.4 s; the completion
		// callback does nothing.
		gameObject.Tween("position_"+ID, gameObject.transform.position, stopPosition, 0.4f, TweenScaleFunctions.Linear, delegate(ITween<Vector3> t) {
			gameObject.transform.position = t.CurrentValue;
		},
		delegate(ITween<Vector3> t) {
		});
	}

	void clicked () {
		SpriteRenderer myRend = gameObject.GetComponent<SpriteRenderer>();

		if (child == null) {
			child = gameObject.transform.GetChild(0).gameObject;
		}
		if (childRend == null) {
			childRend = child.GetComponent<SpriteRenderer>();
		}

		// Each click flips the state, so a second click restores the normal sprites, while
		// isClosing keeps the gate from dropping twice.
		isPressed = !isPressed;

		if (isPressed) {
			myRend.sprite = pressedSprite;
			childRend.sprite = pressedChild;
		}
		else {
			myRend.sprite = normalSprite;
			childRend.sprite = normalChild;
		}

		//EXTRA: Gate
		closeGate();
	}

	void closeGate () {
		// One gate a button: a click while it drops changes only the sprite.
		if (gatePrefab && !isClosing){
			isClosing = true;
			BackButtonSource.hideSettingText("Success1");
			BackButtonSource.hideSettingText("Success2");
			BackButtonSource.hideSettingText("Stage");

			// The gate starts high above at y 44 and falls to y -1 at x 3.6, scaled 1.8 in x and
			// y.
			Vector3 gateStart = new Vector3(3.6f, 44f, 0f); //tengah
			
			GameObject gate = Instantiate(gatePrefab, gateStart, Quaternion.identity);
			Vector3 scaleChange = new Vector3(1.8f, 1.8f, 0f);
			gate.transform.localScale = scaleChange;

			//mainin audio springnya
			AudioSource mySound = gate.GetComponent<AudioSource>();
			if (mySound) {
				mySound.mute = GameManagerSource.isSoundMute;
				mySound.Play();
			}

			Vector3 gateStop = new Vector3(3.6f, -1f, 0f); //tengah

			gate.Tween("gateClose", gate.transform.position, gateStop, 0.5f, TweenScaleFunctions.Linear, delegate(ITween<Vector3> t) {
				gate.transform.position = t.CurrentValue;
			},
			//setelah end animations

			delegate(ITween<Vector3> t) {
				if (this.buttonType == EndGameButton.TYPE_BACK) {
					//balik ke world map
					SceneManager.LoadScene("worldMap");				
				}
				else if (this.buttonType == EndGameButton.TYPE_REPLAY) {
					//replay
					SceneManager.LoadScene(SceneManager.GetActiveScene().name);
				}
				else if (this.buttonType == EndGameButton.TYPE_NEXT) {
					//next
					Scene currentScene = SceneManager.GetActiveScene();
					// Example: from build index 4, scene 5 loads.
					int nextSceneNumber = currentScene.buildIndex + 1;

					SceneManager.LoadScene(nextSceneNumber);
				}
			});
		}
	}

	void OnMouseOver() {
		// GetKeyDown is true only on the frame the left button goes down while the cursor is over
		// this collider.
		if (Input.GetKeyDown(KeyCode.Mouse0)) {
			clicked();
		}
	}

	/// <summary>
	/// Empty; behaviour comes from Start, the tweens and mouse events.
	/// </summary>
	void Update () {
		
	}
}
