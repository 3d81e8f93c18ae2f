using UnityEngine;

/// <summary>
/// Holds the effect clips; this class does not play them.
/// </summary>
public class SoundManagerSource : MonoBehaviour {

    public AudioClip[] sfxList;

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () { }
}
