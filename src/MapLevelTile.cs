/*
 * Sets up one level tile on the world map and starts that level when the tile is tapped. initTile
 * reads the cleared and unlocked flags from Data for whatLevel, then uses them to set the digit,
 * star and tile sprites. A finished touch on an unlocked tile starts waitSelected. After 0.1
 * seconds, that coroutine drops the tap if the map is being swiped; otherwise it drops a gate and
 * loads the scene at indexLevelToGo.
 */
using System.Collections;
using System.Collections.Generic;

using DigitalRuby.Tween;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapLevelTile : MonoBehaviour {
	public int indexLevelToGo;
	public int whatLevel;
	public bool isCleared;
	public bool isUnlocked;
	public GameObject gatePrefab;
	public Sprite[] numbersList;
	public Sprite starSprite;
	public Sprite blankStarSprite;
	public Sprite emptySprite;
	public Sprite[] tileSprites;

	private AudioSource mySound;
	private GameObject childSprite1;
	private GameObject childSprite2;
	private GameObject mainCam;
	private GameObject settingBtn;
	private ButtonSettingSource sbSource;
	private bool isSelected;

	// Use this for initialization
	void Start () {
		mySound = gameObject.GetComponent<AudioSource> ();
		mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
		settingBtn = GameObject.Find ("Button_Setting copy");
		if (settingBtn) {
			sbSource = settingBtn.GetComponent<ButtonSettingSource> ();
		}
	}

	public void initTile () {
		// The flags must be read first, because the number, stars and tile sprite all depend on
		// them.
		checkIsCleared ();
		checkIsUnlocked ();
		createLevelNumber ();
		createStars ();
		changeInitialSprite ();
	}

	void levelTileSelected () {
		// Once the gate is dropping, further taps on the tile are ignored.
		if ((sbSource && sbSource.isShowing ()) || isSelected) {
			return;
		}
		isSelected = true;

		mySound.Play ();
		// The gate's positions are set from the camera height, so the drop works wherever the map
		// has been scrolled.
		GameObject transitionGate = Instantiate (gatePrefab, new Vector3 (0f, mainCam.transform.position.y + 24f, 0f), Quaternion.identity);
		Vector3 destinationPos = new Vector3 (0f, mainCam.transform.position.y - .79f, 0f);
		transitionGate.Tween ("transition", transitionGate.transform.position, destinationPos, .5f, TweenScaleFunctions.Linear,
		(t) => {
			transitionGate.transform.position = t.CurrentValue;
		}, (t) => {
			SceneManager.LoadScene (indexLevelToGo);
		});
	}

	IEnumerator waitSelected () {
		// The short wait gives WorldmapManager time to report a swipe, so a drag that ends on a
		// tile does not open it.
		yield return new WaitForSeconds (.1f);
		Debug.Log ("is swiping = " + WorldmapManager.isSwiping);
		if (WorldmapManager.isSwiping) {
			yield break;
		}
		levelTileSelected ();
	}

	void OnMouseOver () {
	}

	void createLevelNumber () {
		if (!isUnlocked) {
			return;
		}
			
		childSprite1 = gameObject.transform.GetChild (0).gameObject;
		SpriteRenderer number1 = childSprite1.GetComponent<SpriteRenderer> ();

		// Tiles show whatLevel plus one. For example, whatLevel 11 gives 12, which is drawn as
		// tens digit 1 in child 0 and ones digit 2 in child 1.
		int levelNumber = whatLevel + 1;
		if (levelNumber < 10) {
			number1.sprite = numbersList [levelNumber];
		} else {
			int tens = levelNumber / 10;
			int ones = levelNumber % 10;
			childSprite2 = gameObject.transform.GetChild (1).gameObject;
			SpriteRenderer number2 = childSprite2.GetComponent<SpriteRenderer> ();
			number1.sprite = numbersList [tens];
			number2.sprite = numbersList [ones];
			Vector3 pos1 = new Vector3 (-.6f, .6f);
			Vector3 pos2 = new Vector3 (.5f, .6f);
			childSprite1.transform.localPosition = pos1;
			childSprite2.transform.localPosition = pos2;
		}
	}

	void createStars () {
		if (!isCleared) {
			return;
		}
		// Children 2 to 4 hold the three star slots. Child 0 and child 1 hold the digits.
		GameObject star1 = gameObject.transform.GetChild (2).gameObject;
		GameObject star2 = gameObject.transform.GetChild (3).gameObject;
		GameObject star3 = gameObject.transform.GetChild (4).gameObject;

		SpriteRenderer starRend1 = star1.GetComponent<SpriteRenderer> ();
		SpriteRenderer starRend2 = star2.GetComponent<SpriteRenderer> ();
		SpriteRenderer starRend3 = star3.GetComponent<SpriteRenderer> ();

		// A star value outside 0 to 3 leaves the star sprites unchanged.
		int starPoint = Data.levelStar [whatLevel];
		if (starPoint == 3) {
			starRend1.sprite = starSprite;
			starRend2.sprite = starSprite;
			starRend3.sprite = starSprite;
		} else if (starPoint == 2) {
			starRend1.sprite = starSprite;
			starRend2.sprite = starSprite;
			starRend3.sprite = blankStarSprite;
		} else if (starPoint == 1) {
			starRend1.sprite = starSprite;
			starRend2.sprite = blankStarSprite;
			starRend3.sprite = blankStarSprite;
		} else if (starPoint == 0) {
			starRend1.sprite = blankStarSprite;
			starRend2.sprite = blankStarSprite;
			starRend3.sprite = blankStarSprite;
		}
	}

	void changeInitialSprite () {
		SpriteRenderer rend = gameObject.GetComponent<SpriteRenderer> ();
		if (isUnlocked) {
			int startIndex = 0;
			int count = 6;
			// Random.Range with ints excludes the upper bound, so the index is 0 to 5.
			int randIndex = UnityEngine.Random.Range (startIndex, count);
			rend.sprite = tileSprites [randIndex];
		} else {
			rend.sprite = emptySprite;
		}
	}

	void checkIsCleared () {
		isCleared = Data.isLevelCleared [whatLevel];
	}

	void checkIsUnlocked () {
		// Level 0 is forced unlocked before this tile reads its own flag.
		Data.isLevelUnlocked [0] = true;
		isUnlocked = Data.isLevelUnlocked [whatLevel];
	}
		
	void Update () {
		if (mySound != null) {
			mySound.mute = GameManagerSource.isSoundMute;
		}
			
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				// Locked tiles ignore touches. Ended is used instead of Began so a swipe can be
				// told apart from a tap.
				if (Input.GetTouch (i).phase == TouchPhase.Ended && isUnlocked) {
					GameObject touchedObject = RaycastTouch.testRaycast ();
					if (touchedObject == this.gameObject) {
						StartCoroutine ("waitSelected");
					}
				}
			}
		}
	}
}
