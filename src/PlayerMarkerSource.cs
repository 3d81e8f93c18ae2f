/*
 * Board cell marker that carries out an action when touched. A touch plays the shared click sound
 * and asks Board.applyMove for the moves from the hero's cell to this marker's row and col. Any
 * moves are handed to MovementSource, the shared lastSelectedType is cleared, and the linked
 * action button is toggled. In a tutorial, only the marker at the current tutorialPositions entry
 * acts, and it advances the tutorial counters. Start must have found the player and managers
 * before a touch, and setActionButton must have been called before a selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerMarkerSource : MonoBehaviour {

    public Sprite[] spritesList;

    public int actionType;

    public int row;
    public int col;

    private GameObject player;
    private HeroSource plSource;

    protected GameObject movement;
    protected MovementSource moveSource;

    private GameObject gameManager;
    private GameManagerSource gmSource;
    private TutorialManager tutSource;

    private actionButtonSource abSource;

    private AudioSource aSource;

    /// <summary>
    /// Set only in tutorial mode; markerSelected reads it to decide whether the button sprite
    /// changes.
    /// </summary>
    private bool correctMarker;

    // Use this for initialization
    void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
        plSource = player.GetComponent<HeroSource>();

        movement = GameObject.Find("MoveManager");
        moveSource = movement.GetComponent<MovementSource>();

        aSource = movement.GetComponent<AudioSource>();

        gameManager = GameObject.Find("GameManager");
        gmSource = gameManager.GetComponent<GameManagerSource>();
        tutSource = gameManager.GetComponent<TutorialManager>();
    }

    public void setActionButton(actionButtonSource source)
    {
        abSource = source;
    }

    protected void moveAccordingToMarker()
    {
        Tile[][] tiles = Board.tilesArray;

        Vector2 plPos = new Vector2(plSource.col, plSource.row);
        Vector2 target = new Vector2(col, row);
        // Copied so that the fallback below can change the action passed to Board without changing
        // the marker's own actionType.
        int moveAction = actionType;

        // A quake falls back to a jump while the hero's quake is not active.
        if (actionType == Board.ACTION_QUAKE && !plSource.isQuakeActive)
        { //special quake
            moveAction = Board.ACTION_JUMP;
        }

        // Once tutorialStep reaches the end of tutorialPositions, every marker acts as it does
        // outside the tutorial.
        if (gmSource.isTutorial && tutSource.tutorialStep < tutSource.tutorialPositions.Length)
        {
            Vector2 hintPos = tutSource.tutorialPositions[tutSource.tutorialStep];

            // Tutorial positions keep the row in x and the col in y, while the board vectors above
            // put col in x.
            if (hintPos.x == row && hintPos.y == col)
            {
                List<List<Dictionary<string, int[]>>> moves = Board.applyMove(tiles, moveAction, plPos, target);

                if (moves.Count > 0)
                {
                    plSource.isMoving = true;
                    moveSource.moveCharacter(moves, player);
                }

                // A wrong marker does not move the hero and does not advance any tutorial counter.
                tutSource.tutorialStep++;
                tutSource.handStep++;
                tutSource.tutorialHandDisappear();

                correctMarker = true;
            } else
            {
                correctMarker = false;
            }
        }
        else {
            List<List<Dictionary<string, int[]>>> moves = Board.applyMove(tiles, moveAction, plPos, target);

            if (moves.Count > 0)
            {
                plSource.isMoving = true;
                moveSource.moveCharacter(moves, player);
            }
        }
    }

    private void OnMouseOver()
    {
    }

    private void markerSelected()
    {
        if (aSource != null) {
            aSource.Play();
        }        

        moveAccordingToMarker();

        // Clearing the selection makes the button's changeSprite toggle back to normal rather than
        // take the early return for a repeated type.
        actionButtonSource.lastSelectedType = -1;

        if (gmSource.isTutorial)
        {
            if (correctMarker)
            {
                // In the tutorial, a wrong marker leaves the button pressed and its markers shown.
                abSource.changeSprite();
            }
        } else
        {
            abSource.changeSprite();
        }
    }

    // Update is called once per frame
    void Update () {

        if (aSource != null)
        {
            aSource.mute = GameManagerSource.isSoundMute;
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                GameObject touchedObject = RaycastTouch.testRaycast();
                if (touchedObject == this.gameObject)
                {
                    Debug.Log("marker selected di android");
                    markerSelected();
                }
            }
        }

    }
}
