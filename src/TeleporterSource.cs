using UnityEngine;

/// <summary>
/// Teleporter tile whose child sprite shows its color and whether it is active.
/// </summary>
public class TeleporterSource : TileSource {

    public int ID;
    public bool isActive;
    public string color = "";

    private GameObject child;
    private SpriteRenderer childRend;

    private int spriteID;

    // Use this for initialization
    void Start () {
        child = transform.GetChild(0).gameObject;
        childRend = child.GetComponent<SpriteRenderer>();

        // Each color uses a pair of sprites: even index idle, next index active. Any other color
        // keeps index 0.
        if (color == "blue")
        {
            spriteID = 0;
        } else if (color == "green")
        {
            spriteID = 2;
        } else if (color == "orange")
        {
            spriteID = 4;
        }

        childRend.sprite = spritesList[spriteID];
    }

    /// <summary>
    /// An object over the pad moves an idle pad to its active sprite (+1); none moves an active pad
    /// back (-1).
    /// </summary>
    public override void tileInteraction(bool isObjectOverTile)
    {
        if (isObjectOverTile && !isActive) {
            spriteID += 1;
            isActive = true;
        } else if (!isObjectOverTile && isActive) {
            spriteID -= 1;
            isActive = false;
        }

        childRend.sprite = spritesList[spriteID];
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
