/*
 * Makes the sprite pulse without end by tweening its color between its starting color and the same
 * color at half alpha, over 0.8 seconds each way. Each tween's completion callback starts the
 * tween in the opposite direction, so fadeOut and fadeIn keep calling each other.
 */
using DigitalRuby.Tween;
using UnityEngine;

public class LightEffect : MonoBehaviour {

    private SpriteRenderer myRend;
    private Color myColor;

    // Use this for initialization
    void Start () {
        myRend = gameObject.GetComponent<SpriteRenderer>();
        // The color read at start is the full-strength end of the pulse, and both directions are
        // built from it.
        myColor = myRend.color;

        fadeOut();
    }

    private void fadeOut()
    {
        Color halfAlpha = new Color(myColor.r, myColor.g, myColor.b, 0.5f);

        gameObject.Tween("fadeout", myColor, halfAlpha, 0.8f, TweenScaleFunctions.Linear, (t) =>
        {
            myRend.color = t.CurrentValue;
        }, (t) =>
        {
            fadeIn();
        });        
    }

    private void fadeIn()
    {
        Color halfAlpha = new Color(myColor.r, myColor.g, myColor.b, 0.5f);

        gameObject.Tween("fadeout", halfAlpha, myColor, 0.8f, TweenScaleFunctions.Linear, (t) =>
        {
            myRend.color = t.CurrentValue;
        }, (t) =>
        {
            fadeOut();
        });
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
