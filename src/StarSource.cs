using UnityEngine;
using DigitalRuby.Tween;

/// <summary>
/// Holds the sprite to switch to; this class does not apply it.
/// </summary>
public class StarSource : MonoBehaviour {

    public Sprite spriteToChangeTo;

    // Use this for initialization
    void Start () {		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
