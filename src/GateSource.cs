using UnityEngine;

public class GateSource : MonoBehaviour {

	AudioSource myAudio;

	// Use this for initialization
	void Start () {
		myAudio = gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		// Sound mute is copied every frame, so toggling isSoundMute takes effect at once.
		if(myAudio){
			myAudio.mute = GameManagerSource.isSoundMute;
		}
	}
}
