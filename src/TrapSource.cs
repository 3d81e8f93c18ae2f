/*
 * Trap tile toggled by changeOnState, which Update here binds to the 1 key. Turning it on sets the
 * spike type and sprite 1, then checks the Board Tile at its cell. An ob of 1 damages the Player,
 * another positive ob damages the Enemy with that objID, and flying or deflector enemies are
 * skipped. A damaged character loses 2 HP, and one at 0 HP or below is replaced by defeatedPrefab.
 */
using UnityEngine;

/// <summary>
/// Spike-style trap; while on, its tileType is TYPE_SPIKE_FLOOR.
/// </summary>
public class TrapSource : TileSource {

    public bool isOn;
    public GameObject defeatedPrefab;

    // Use this for initialization
    void Start () {
        isTrap = true;
    }

    public void changeOnState()
    {
        // A trap with a single sprite never toggles, so its state and type stay as they are.
        if (spritesList.Length > 1)
        {
            isOn = !isOn;

            if (isOn)
            {
                tileType = Board.TYPE_SPIKE_FLOOR;
            } else
            {
                tileType = Board.TYPE_NORMAL;
            }

            if (!sRend)
            {
                sRend = gameObject.GetComponent<SpriteRenderer>();
            }

            if (isOn)
            {
                sRend.sprite = spritesList[1];

                Tile[][] tiles = Board.tilesArray;
                Tile foundTile = tiles[row][col];

                // ob 0 means the cell is empty, so nothing is hurt.
                if (foundTile.ob > 0)
                {
                    if (foundTile.enemySpecialType == Tile.SPECIAL_DEFLECTOR || foundTile.enemySpecialType == Tile.SPECIAL_FLYING)
                    {
                        return;
                    }

                    if (foundTile.ob == 1)
                    {
                        damage("Player", 1);
                    }
                    else
                    {
                        damage("Enemy", foundTile.ob);
                    }
                }
            }
            else
            {
                sRend.sprite = spritesList[0];
            }
        }
        
    }

    /// <summary>
    /// Every object with the tag must carry a HeroSource; only the one whose objID matches is hurt.
    /// </summary>
    private void damage(string tag, int objectID)
    {
        GameObject[] characters = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject obj in characters)
        {
            HeroSource source = obj.GetComponent<HeroSource>();
            if (source.objID == objectID)
            {
                // The loss is always 2: with HP 3 the character is left with 1, and with HP 2 it
                // drops to 0 and is destroyed.
                source.HP -= 2;
                source.showHeartsLeft();

                if (source.HP <= 0)
                {
                    Instantiate(defeatedPrefab, obj.transform.position, Quaternion.identity);
                    Destroy(obj);
                }
            }
        }
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            changeOnState();
        }
    }
}
