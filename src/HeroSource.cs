/*
 * Base component for a board piece (Player or Enemy tagged) that holds its HP, grid row and col,
 * and state flags, and spawns tap markers on candidate tiles. findTile matches the piece's world
 * position to a Tile-tagged object to learn its grid cell. createMarker clears old markers and
 * spawns one per non-spike move. changeJumpButton chains two tween stages on the jump button, with
 * jumpIconMove as the second. Update syncs audio mute every frame and, for objID 1, plays Spine
 * animations from keys.
 */
using UnityEngine;
using System.Collections.Generic;
using DigitalRuby.Tween;

public class HeroSource : MonoBehaviour {
	
	/// <summary>
	/// The value 1 is the only one for which Update's keyboard animation shortcuts run.
	/// </summary>
	public int objID = 1;
	public int HP;
	public bool isQuakeActive;
	public bool isDeflect;
	public bool isFlying;
	public int quakeCountDown;
	public bool isGrappling;
	public bool isMoving;
	public int row;
	public int col;
	public GameObject markerPrefab;
	public GameObject quakePrefab;
	public GameObject strikeAnimation;
	public GameObject shootBlastPrefab;
	GameObject tile;
	TileSource tSource;

	public Spine.Unity.SkeletonAnimation spineAnimation;
	public bool isBomb;
    void Start () {
	// Falls back to a SkeletonAnimation on this same object when none is assigned; Update uses it
	// without a null check when objID is 1.
	if(spineAnimation==null){
	spineAnimation=gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
	}
	myAudio = gameObject.GetComponent<AudioSource>();

	}
 
	/// <summary>
	/// Set in Start; it stays null when the object has no AudioSource, and Update then skips the
	/// mute sync.
	/// </summary>
	protected AudioSource myAudio;
	public void findTile(){
		// Takes the first Tile-tagged object whose x and y equal this object's exactly. Floats are
		// compared with ==, so a piece slightly off a tile center matches nothing, and row and col
		// keep their previous values.
		foreach (var tileObj in GameObject.FindGameObjectsWithTag("Tile")){
	TileSource tSource = tileObj.GetComponent<TileSource>();
			if(tileObj.transform.position.x == gameObject.transform.position.x){
				if(tileObj.transform.position.y ==gameObject.transform.position.y){
					Debug.Log("posisi row dan col "+ tSource.row +", "+tSource.col);
					row = tSource.row;
					col = tSource.col;
					break;
				}
			}
		}
	}

		/// <summary>
		/// Empty in this class; it is virtual so subclasses can override it.
		/// </summary>
		public virtual void showHeartsLeft(){

		}

		public void changeJumpButton(){
	GameObject jumpButton = GameObject.Find("jumpButton");
	SpriteRenderer jumpRend = jumpButton.GetComponent<SpriteRenderer>();
	GameObject jumpIcon = jumpButton.transform.GetChild(0).gameObject;
	SpriteRenderer iconRend = jumpIcon.GetComponent<SpriteRenderer>();
	
	float posX = jumpButton.transform.position.x;
	// Only y changes: the button rises to y -11 at its current x, linearly over delayTime (0.5
	// seconds).
	Vector3 destination = new Vector3(posX,-11f,0f); //buat naek ke atas

	float delayTime = 0.5f;
			jumpButton.Tween( "iconUp",
			jumpButton.transform.position,destination,delayTime,TweenScaleFunctions.Linear,t => 
			{
				//progress
				jumpButton.transform.position =  t.CurrentValue;
			},
			t =>
			{
				// isQuakeActive is raised only when the rise finishes; the second stage in
				// jumpIconMove starts at that point.
				isQuakeActive = true;
				//on complete

				jumpIconMove(jumpButton, 
				jumpRend, 
				iconRend);
				
			}
	);


		Color source = jumpRend.color;
		Color destinationColor = new Color(1f,1f,1f,0f);
				// Runs alongside the rise, fading both button and icon from the button's current
				// color to fully transparent white, so the icon takes the button's color values
				// too.
				jumpButton.Tween( "fade",
				source, destinationColor,delayTime,TweenScaleFunctions.Linear,t => 
				{
					//progress
					jumpRend.color = t.CurrentValue;
					iconRend.color = t.CurrentValue;
				},
				t =>
				{
	
				}
		);






	}

	/// <summary>
	/// Second stage: moves the same button object down to y -15 and fades it from its current color
	/// to opaque white, since this Color constructor sets alpha to 1. It reuses the "iconUp" and
	/// "fade" keys from the first stage.
	/// </summary>
	void jumpIconMove(GameObject jumpIcon, SpriteRenderer jumpRend, SpriteRenderer iconRend){
		float delayTime = 0.5f;
		float posX = jumpIcon.transform.position.x;
			Vector3 destination = new Vector3(posX,-15f,0f);
			jumpIcon.Tween( "iconUp",
			jumpIcon.transform.position,destination,delayTime,TweenScaleFunctions.Linear,t => 
			{
				//progress
				jumpIcon.transform.position =  t.CurrentValue;
			},
			t =>
			{
				//on complete
			}
		);

		Color source = jumpRend.color;
		Color destinationColor = new Color(1f,1f,1f);
				jumpIcon.Tween( "fade",
				source, destinationColor,delayTime,TweenScaleFunctions.Linear,t => 
				{
					//progress
					jumpRend.color = t.CurrentValue;
					iconRend.color = t.CurrentValue;
				},
				t =>
				{
	
				}
		);
	}

	
	/// <summary>
	/// Clears every existing marker first. Spike floor tiles are skipped; returns only the markers
	/// made now, empty when none qualify.
	/// </summary>
	public List<GameObject> createMarker(int type, List<Tile>possibleMoves, actionButtonSource actionBtnSource=null){
		destroyMarker();
		List<GameObject> returnList = new List<GameObject>();
		for(int i=0;i<possibleMoves.Count;i++){
		// Skipped tiles leave no gap, so returnList indexes do not line up with possibleMoves
		// indexes.
		if(possibleMoves[i].type == Board.TYPE_SPIKE_FLOOR) continue;
		float markerX= possibleMoves[i].x;
		float markerY = possibleMoves[i].y;
		GameObject marker = Instantiate(markerPrefab,new Vector3(markerX,markerY,0),Quaternion.identity);
		returnList.Add(marker);
		SpriteRenderer myRend = marker.GetComponent<SpriteRenderer>();
		PlayerMarkerSource pSource = marker.GetComponent<PlayerMarkerSource>();
		// type indexes the marker's spritesList and must be within its range; it is also stored as
		// the marker's actionType.
		myRend.sprite = pSource.spritesList[type];
		pSource.row = possibleMoves[i].row;
		pSource.col = possibleMoves[i].col;
		pSource.actionType = type;
		// Without a button source, the marker is left with no action button set.
		if(actionBtnSource!=null){
			pSource.setActionButton(actionBtnSource);
		}
		}
		return returnList;
	}

	public void destroyMarker(){
		// Removes every marker-tagged object in the scene, not only this piece's. Destroy takes
		// effect at the end of the frame, so the objects can still be found later in the same
		// frame.
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("marker")){
		Destroy(go);
		}
	}

	public void onMarkerTap(){
	
	}

	public void onFinishedAction(){
			
	}


	public void findTarget(){
		
	}
	void Update () {

		// Reapplies the global mute flag every frame, so a toggle reaches each piece without
		// notifying it.
		if(myAudio!=null){
	myAudio.mute = GameManagerSource.isSoundMute;
		}


	
		// Debug shortcuts: each plays a one-shot animation and then queues looping Stand on track
		// 0.
		if(objID==1){
		if(Input.GetKeyDown("q")){
			spineAnimation.loop = false;
			spineAnimation.AnimationName = "Blast";
			spineAnimation.state.AddAnimation(0, "Stand",true,0f);
		}
			if(Input.GetKeyDown("w")){
			spineAnimation.loop = false;
			spineAnimation.AnimationName = "Strike_Attack";
			spineAnimation.state.AddAnimation(0, "Stand",true,0f);
		}
			if(Input.GetKeyDown("e")){
			spineAnimation.loop = false;
			spineAnimation.AnimationName = "Jump";
			// Jump is followed by Land after a 1 second delay, and then by looping Stand.
			spineAnimation.state.AddAnimation(0,"Land",false,1f);
			spineAnimation.state.AddAnimation(0, "Stand",true,0f);
			}
			if(Input.GetKeyDown("r")){
			spineAnimation.loop = false;
			spineAnimation.AnimationName = "Jump";
			spineAnimation.state.AddAnimation(0,"Quake",false,0f);
			spineAnimation.state.AddAnimation(0, "Stand",true,0f);
			}
				if(Input.GetKeyDown("t")){
			spineAnimation.loop = false;
			spineAnimation.AnimationName = "Strike_Move";
			spineAnimation.state.AddAnimation(0, "Stand",true,0f);
			}
		}
	}




}
