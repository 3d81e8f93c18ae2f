/*
 * Shows an arrow tile that turns a quarter step each time an object leaves it, with a pulsing
 * overlay drawn by its first child. spritesList holds the four base sprites at indices 0 to 3 and
 * the overlay sprites at 4 to 7, both indexed by dir. Start applies both sprites, tileInteraction
 * turns the arrow through changeDir, and Update fades the overlay.
 */
using UnityEngine;

public class ArrowButtonSource : TileSource {
    public int dir;

    private GameObject child;
    private SpriteRenderer childRend;
    private bool isBrighter;

	// Use this for initialization
	void Start () {
        sRend = this.gameObject.GetComponent<SpriteRenderer>();
        sRend.sprite = spritesList[dir];

        if (child == null){
            child = this.gameObject.transform.GetChild(0).gameObject;
        }

        childRend = child.GetComponent<SpriteRenderer>();

        // The overlay uses the second block of sprites, so dir 2 shows spritesList[6] and the list
        // needs at least eight entries.
        childRend.sprite = spritesList[4 + dir];

        // One sorting layer step above the base sprite keeps the overlay drawn on top.
        childRend.sortingOrder = sRend.sortingOrder + 1;
	}

    /// <summary>
    /// Wraps 3 back to 0. The tile type becomes TYPE_ARROW_RIGHT + dir, so arrow tiles take the four
    /// arrow types, right, down, left and up.
    /// </summary>
    void changeDir(){
        // With an empty sprite list the direction and tile type stay unchanged.
        if (spritesList.Length > 0){
            dir++;

            if (dir > 3){
                dir = 0;
            }

            // Renderers are fetched here when still null, so the method also works if called
            // before Start.
            if (sRend == null){
                sRend = this.gameObject.GetComponent<SpriteRenderer>();
            }

            sRend.sprite = spritesList[dir];
            tileType = Board.TYPE_ARROW_RIGHT + dir;

            if (child == null){
                child = this.gameObject.transform.GetChild(0).gameObject;
            }

            if (childRend == null){
                childRend = child.GetComponent<SpriteRenderer>();
            }

            childRend.sprite = spritesList[4 + dir];
            childRend.sortingOrder = sRend.sortingOrder + 1;
        }
    }

    /// <summary>
    /// The direction changes only when the tile goes from covered to uncovered, so an object
    /// resting on it turns it once, after it leaves.
    /// </summary>
    public override void tileInteraction(bool isObjectOverTile){
        if (!isObjectOverTile){
            if (objWasOnTile){
                changeDir();
                objWasOnTile = false;
            }
        } else {
            objWasOnTile = true;
        }

    }

    
    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.Mouse0)) {
        }

        // Alpha moves 0.01 per frame and reverses above 0.9 or below 0.1, so going from 0.9 down
        // to under 0.1 takes about 80 frames.
        if (childRend != null){
            if (childRend.color.a > 0.9f){
                isBrighter = false;
            } else if (childRend.color.a < 0.1f){
                isBrighter = true;
            }

            float alpha = childRend.color.a;

            if (isBrighter){
                alpha = alpha + 0.01f;
            } else {
                alpha = alpha - 0.01f;
            }

            childRend.color = new Color(childRend.color.r, childRend.color.g, childRend.color.b, alpha);
        }
	}
}
