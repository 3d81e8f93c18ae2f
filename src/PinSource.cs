using UnityEngine;

/// <summary>
/// Keeps this object's position equal to the followed object's every frame; with no target it stays
/// where it was.
/// </summary>
public class PinSource : MonoBehaviour {

    public GameObject objToFollow;

    // Use this for initialization
    void Start () {	
	}
	
	// Update is called once per frame
	void Update () {

        if (objToFollow != null)
        {
            gameObject.transform.position = objToFollow.transform.position;
        }
	}

}
