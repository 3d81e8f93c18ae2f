/*
 * Enemy form of HeroSource. It shows the remaining HP as a heart sprite on its first child, sorted
 * just above its row, and keeps its audio mute in step with the game's sound setting each frame.
 */
using UnityEngine;

public class enemySource : HeroSource {

    public Sprite[] heartsList;
    public bool hasMove;

    private GameObject childHeart;

    // Use this for initialization
    void Start () {
        childHeart = gameObject.transform.GetChild(0).gameObject;

        showHeartsLeft();

        myAudio = gameObject.GetComponent<AudioSource>();
    }
	
	public override void showHeartsLeft () {
        // The heart is drawn only when more than two heart sprites are assigned.
        if (heartsList.Length > 2 && childHeart != null)
        {
            SpriteRenderer rend = childHeart.GetComponent<SpriteRenderer>();
            rend.sortingOrder = row + 1;
            if (HP > 0)
            {
                // The sprite is picked as HP minus 1: HP 3 shows heartsList[2]. At 0 HP or below,
                // the last sprite stays.
                rend.sprite = heartsList[HP-1];
            }
        }		
	}

    void Update()
    {
        if (myAudio != null) {
            myAudio.mute = GameManagerSource.isSoundMute;
        }
    }
}
