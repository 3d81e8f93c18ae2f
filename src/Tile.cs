/*
 * Plain board-cell data: world position, grid indices, type, the ob value and an enemy special
 * type. clone returns a separate Tile that other code can change without touching the original.
 */
using UnityEngine;

public class Tile {

    public static string SPECIAL_FLYING = "flying";
    public static string SPECIAL_DEFLECTOR = "deflector";

    public string enemySpecialType = "";

    public int row, col, type, ob;

    public float x, y;

	void Start () {
		
	}

    /// <summary>
    /// Copies all seven fields; the strings are shared, which cannot leak changes because strings
    /// are immutable.
    /// </summary>
    public Tile clone()
    {
        Tile t = new Tile();

        t.row = row;
        t.col = col;
        t.type = type;
        t.ob = ob;
        t.x = x;
        t.y = y;
        t.enemySpecialType = enemySpecialType;

        return t;
    }
	
	void Update () {
		
	}

    public override string ToString()
    {
        return "[(" + x + "," + y + ")" + row + "," + col + " = " + type + " / " + ob + "]   " ;
    }
}
