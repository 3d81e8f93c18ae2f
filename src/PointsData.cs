/*
 * Holds a board cell, an action type and a points value, which starts at -1.
 */
using UnityEngine;

public class PointsData {

    public int row, col, actionType;
    public int points = -1;

    void Start () {
		
	}
	
	void Update () {
		
	}

}
