using DigitalRuby.Tween;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu object that flips between a dark overlay and a faded one each time showEffect is called.
/// </summary>
public class MainMenuObjects : MonoBehaviour {
	public Sprite normalSprite;
	public Sprite darkSprite;
	public int ID;

	private SpriteRenderer sRend;
	public bool darkened;
	private GameObject child;
	private SpriteRenderer childRend;

	// Use this for initialization
	void Start () {
		sRend = gameObject.GetComponent<SpriteRenderer> ();
		// Expects the overlay sprite on the first child.
		child = gameObject.transform.GetChild (0).gameObject;
		childRend = child.GetComponent<SpriteRenderer> ();
	}

	public void showEffect () {
		darkened = !darkened;

		float red = sRend.color.r;
		float blue = sRend.color.b;
		float green = sRend.color.g;

		if (darkened) {
			childRend.sprite = darkSprite;
			// The overlay takes the parent's tint; only alpha differs between states.
			Color finalEffectColor = new Color (red, green, blue, 1f);
			childRend.color = finalEffectColor;
		} else {
			Color finalEffectColor = new Color (red, green, blue, 0f);
			// ID in the key keeps each object's fade tween separate; a fade still running when the
			// object darkens again leaves the dark overlay as it is.
			child.Tween ("objectEffect_"+ID, childRend.color, finalEffectColor, .5f, TweenScaleFunctions.Linear, 
			(t)=>{
				if (!darkened) {
					childRend.color = t.CurrentValue;
				}
			}, (t) => {
			});
		}
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Alpha1)) {
			showEffect ();
		}
	}
}
