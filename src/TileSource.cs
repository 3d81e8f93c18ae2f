/*
 * Scene tile that picks a random sprite on start unless it is a trap. It can be turned into a
 * hole, using sprite 6 and the instant-kill flag, or back into a normal tile. When something
 * stands on a hole, it records the cell in InteractionManager's static fields so that a death
 * check runs there.
 */
using UnityEngine;

/// <summary>
/// Scene tile; tileType TYPE_FLOOR_HOLE means a hole that kills whatever stands on it.
/// </summary>
public class TileSource : MonoBehaviour {

    public int row, col;
    public int tileType;
    public bool isTrap;

    /// <summary>
    /// Exclusive upper bound for the random sprite index; the default of 1 always picks
    /// spritesList[0].
    /// </summary>
    public int maxRandomSprite = 1;

    public Sprite[] spritesList;

    protected SpriteRenderer sRend;

    protected bool isInstantKill, objWasOnTile;

    protected int obj_id;

    // Use this for initialization
    void Start () {
        changeSprite();
    }	
	
	// Update is called once per frame
	void Update () {
		
	}

    public void setObjID(int ID)
    {
        obj_id = ID;
    }

    public void makeHole()
    {
        if (!sRend)
        {
            sRend = gameObject.GetComponent<SpriteRenderer>();
        }

        // spritesList needs at least seven entries here.
        if (sRend.sprite != spritesList[6])
        {
            sRend.sprite = spritesList[6];
        }

        isInstantKill = true;
        isTrap = true;
        tileType = Board.TYPE_FLOOR_HOLE;
    }

    /// <summary>
    /// Undoes makeHole: it clears both trap flags and sets the normal type along with the given
    /// sprite.
    /// </summary>
    public void makeTile(Sprite tileSprite)
    {
        if (!sRend)
        {
            sRend = gameObject.GetComponent<SpriteRenderer>();
        }

        sRend.sprite = tileSprite;
        isInstantKill = false;
        isTrap = false;
        tileType = Board.TYPE_NORMAL;
    }

    public virtual void checkMakeTrap()
    {
        return;
    }

    public void changeSprite()
    {
        int spriteID = Random.Range(0, maxRandomSprite);
        Sprite tileSprite = spritesList[spriteID];

        // Fetched on every call, so makeHole and makeTile also work when they run before Start.
        sRend = gameObject.GetComponent<SpriteRenderer>();
        if (!isTrap)
        {
            sRend.sprite = tileSprite;
        }
    }

    public virtual void tileInteraction(bool isObjectOverTile)
    {
        
        // The base tile reacts only to holes; subclasses such as TrapSource and TeleporterSource
        // add their own behavior.
        if (tileType == Board.TYPE_FLOOR_HOLE && isObjectOverTile)
        {
            
            Debug.Log("tile cek jatuh, posisi = (" + row + ", " + col +")");
            
            InteractionManager.checkSomeoneIsDead = true;
            InteractionManager.checkTileRow = row;
            InteractionManager.checkTileCol = col;
        }
        
    }
}
