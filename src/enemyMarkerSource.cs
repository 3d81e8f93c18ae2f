using UnityEngine;

/// <summary>
/// Uses the player marker fields, but its empty Start hides the parent's setup, so the references
/// stay unset.
/// </summary>
public class enemyMarkerSource : PlayerMarkerSource {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
