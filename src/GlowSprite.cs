/*
 * Pulses the sprite's alpha between 0 and 1 without end, half a second each way, by having each
 * tween's completion start the opposite tween.
 */
using UnityEngine;
using DigitalRuby.Tween;

public class GlowSprite : MonoBehaviour {

	SpriteRenderer sRend;


	// Use this for initialization
	void Start () {
		sRend = gameObject.GetComponent<SpriteRenderer>();
		glowDim();
	}

	void glowDim(){
		Color endColorDim = new Color(1f, 1f, 1f, 0f);
		gameObject.Tween("dim", sRend.color, endColorDim, .5f, TweenScaleFunctions.Linear, (t) =>
			{
				if(sRend){
					sRend.color = t.CurrentValue;
				}
			}, (t) => 
			{
				// The renderer check ends the dim and bright chain once the SpriteRenderer has
				// been destroyed.
				if(sRend){
					glowBright();
				}			
			});
	}

	void glowBright(){
		Color endColorBright = new Color(1f, 1f, 1f, 1f);
		gameObject.Tween("bright", sRend.color, endColorBright, .5f, TweenScaleFunctions.Linear, (t) =>
			{
				if(sRend){
					sRend.color = t.CurrentValue;
				}
			}, (t) => 
			{
				if(sRend){
					glowDim();
				}
			});
	}
		
	// Update is called once per frame
	void Update () {
	
	}
}
