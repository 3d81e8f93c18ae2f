/*
 * Hero subtype that adds open and closed hand sprites; its own Start and Update are empty.
 */
using UnityEngine;

public class HaulHandSource : HeroSource
{
	public Sprite openSprite;
	public Sprite closedSprite;

	void Start () {
	
	}
	
	void Update () {
	}
}
