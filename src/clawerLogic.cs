using UnityEngine;

/// <summary>
/// Enemy logic stub: it never finds the player and its attack does nothing.
/// </summary>
public class clawerLogic : MonoBehaviour {

    public int row, col;

    public GameObject player;

	// Use this for initialization
	void Start () {
		
	}

    public bool searchPlayer()
    {
        return false;
    }

    public void attack()
    {

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
