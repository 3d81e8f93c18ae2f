using UnityEngine;

/// <summary>
/// Adds three hand sprites to HeroSource; nothing here assigns them.
/// </summary>
public class PullerHandSource : HeroSource {

    public Sprite handSide, handDown, handUp;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
