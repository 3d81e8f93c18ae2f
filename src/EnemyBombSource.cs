using UnityEngine;

public class EnemyBombSource : enemySource {
	
	public int bombCountDown;
	public GameObject crackedPrefab;
	public GameObject defeatedPrefab;
	public GameObject explosionPrefab;
	private Vector2[] dir = new Vector2[]{
		new Vector2(0, 1f), //atas
		new Vector2(1f, 0),//kanan
		new Vector2(0, -1f), //bawah
		new Vector2(-1f, 0f) //kiri
	};
	// Use this for initialization
	void Start () {

	}
		
	// Update is called once per frame
	void Update () {	

	}
	//bomb explode
	public void checkExplode()
	{
		//bomb exploded
		Debug.Log("Check explode");
		// Explodes only when the countdown has reached zero or gone below.
		if(bombCountDown <= 0)
		{
			float xPos = gameObject.transform.position.x;
			float yPos = gameObject.transform.position.y;

			Tile[][] tilesArr = Board.tilesArray;
			Tile currentTile = tilesArr[row][col];

			objID = 0;

			hurt("Player");
			hurt("Enemy");
			for(int i = 0; i < dir.Length; i++)
			{
				createExplotionEffect(i);
			}

			// The tag is changed before destruction so that searches this frame no longer find it
			// as an enemy.
			gameObject.tag = "enemyBomb";
			Destroy(gameObject);

			// On a cracked floor, a trap-tagged cell, no new cracked floor is left: the one there is
			// triggered as if something were standing on it.
			if(currentTile.type != Board.TYPE_CRACKED_FLOOR)
			{
				Instantiate(crackedPrefab, new Vector3(xPos, yPos), Quaternion.identity);
			}
			else
			{
				GameObject[] traps = GameObject.FindGameObjectsWithTag("trap");
				foreach(GameObject trapObj in traps)
				{
					TileSource trapSource = trapObj.GetComponent<TileSource>();

					if(trapSource.row == row && trapSource.col == col)
					{
						trapSource.setObjID(1);
						trapSource.tileInteraction(true);
						InteractionManager.scanTheLevel();
					}
				}
			}
		}
	}

	/// <summary>
	/// Offsets are one cell (snapX, snapY) per step, with the x and y axes swapped; for example,
	/// direction (1,0) places the effect one cell above.
	/// </summary>
	private void createExplotionEffect(int dirIndex)
	{
		//buat explotion
		float offsetX = dir[dirIndex].y * GameManagerSource.snapX;
		float offsetY = dir[dirIndex].x * GameManagerSource.snapY;
		Vector3 bombPos = gameObject.transform.position;
		Vector3 effectPos = new Vector3(bombPos.x + offsetX, bombPos.y + offsetY);

		// Effects beyond the board area are skipped.
		if(effectPos.x > 14.4f)
		{
			return;
		}
		if(effectPos.x < GameManagerSource.startingTileX)
		{
			return;
		}
		if(effectPos.y > GameManagerSource.startingTileY)
		{
			return;
		}
		if(effectPos.y < -9.6f)
		{
			return;
		}

		Instantiate(explosionPrefab, effectPos, Quaternion.identity);
	}

	private void hurt(string tagTarget)
	{
		Instantiate(explosionPrefab, gameObject.transform.position, Quaternion.identity);
		GameObject[] targets = GameObject.FindGameObjectsWithTag(tagTarget);
		foreach(GameObject target in targets)
		{
			HeroSource targetHero = target.GetComponent<HeroSource>();
			// Cells are clamped to 0..9, so near an edge a neighbour folds back onto an edge cell;
			// a target there may be hit more than once.
			for(int i = 0; i < dir.Length; i++)
			{
				float hitRow = dir[i].x + row;
				float hitCol = dir[i].y + col;

				if(hitRow > 9)
				{
					hitRow = 9;
				}
				if(hitRow < 0)
				{
					hitRow = 0;
				}
				if(hitCol > 9)
				{
					hitCol = 9;
				}
				if(hitCol < 0)
				{
					hitCol = 0;
				}
				if(targetHero.row == hitRow && targetHero.col == hitCol)
				{
					Debug.Log(tagTarget + " terkena bom");
					targetHero.HP -= 1;
					targetHero.showHeartsLeft();
					if(targetHero.HP <= 0)
					{
						Debug.Log(tagTarget + " mati karena bom");
						Instantiate(defeatedPrefab, target.transform.position, Quaternion.identity);
						Destroy(target);
					}
						
				}
			}
		}
	}
}
