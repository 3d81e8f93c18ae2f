using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Destroys its object waitTime seconds after it starts; 0 destroys it on the next frame.
/// </summary>
public class WaitDestroyCode : MonoBehaviour {

    public float waitTime;

    // Use this for initialization
    void Start () {        
        StartCoroutine("waitDestroy");
    }

    IEnumerator waitDestroy()
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(this.gameObject);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
