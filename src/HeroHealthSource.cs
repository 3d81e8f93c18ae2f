/*
 * Shows one heart of the player's health. Start caches the HeroSource on the Player-tagged object,
 * along with its current HP. Update switches this heart to the empty sprite once the remembered HP
 * falls below healthID.
 */
using UnityEngine;

public class HeroHealthSource : MonoBehaviour
{
public Sprite fillSprite;
public Sprite emptySprite;
public int healthID;
private GameObject player;
private HeroSource pSource;
private int lastRememberHP;
private SpriteRenderer myRend;

	void Start () {
player = GameObject.FindGameObjectWithTag("Player");
pSource = player.GetComponent<HeroSource>();
lastRememberHP =pSource.HP;
myRend = this.gameObject.GetComponent<SpriteRenderer>();
	}
	

	void Update () {
		// After the switch, lastRememberHP stops updating, so the heart stays empty even if HP
		// rises again. Example: with healthID 3 and HP dropping to 2, one frame stores 2, and the
		// next frame shows the empty sprite.
		if(lastRememberHP<healthID){
myRend.sprite=emptySprite;
		}else{
lastRememberHP = pSource.HP;
		}
	}
}
