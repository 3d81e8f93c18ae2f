/*
 * Action buttons for the hero. A tap, found by touch raycast, is ignored unless it is the player's
 * turn and the game is neither over, paused nor moving. In the tutorial, a tap is also ignored
 * unless handStep is even. An accepted tap plays a sound, un-presses every button, and then
 * presses this one, which shows markers from Board.getMovementList, or clears the markers if its
 * type was already selected. The static lastSelectedType records that choice. Each frame the quake
 * button swaps between quake and jump art and shows a countdown digit with a short pop.
 */
using DigitalRuby.Tween;
using System.Collections.Generic;
using UnityEngine;

public class actionButtonSource : MonoBehaviour {

    public Sprite normalSprite, pressedSprite, normalChild, pressedChild;

    public Sprite jumpNormal, jumpPressed;

    public Sprite[] countDown;

    public int type;

    private bool isPressed;

    /// <summary>
    /// -1 means nothing is selected. All buttons share it, and a marker resets it after acting.
    /// </summary>
    public static int lastSelectedType = -1;

    private GameObject gameManager;
    private GameManagerSource gmSource;
    private TutorialManager tutSource;

    private GameObject player;
    private HeroSource plSource;

    private GameObject child;
    private SpriteRenderer childRend;

    private GameObject countChild;
    private SpriteRenderer countRend;

    private Sprite countSprite;

    /// <summary>
    /// Index 0 is the tap sound; index 1 is played when the quake countdown reaches 0, so the quake
    /// button needs two AudioSources.
    /// </summary>
    private AudioSource[] sources;
    private AudioSource aSource;

    /// <summary>
    /// Last countdown digit shown. It is set to 4 while the quake is active, so after the quake
    /// ends any countdown other than 4 redraws the digit.
    /// </summary>
    private int lastQuakeCountDown;

    /// <summary>
    /// After changeSprite runs, this equals the button's new pressed state.
    /// </summary>
    public static bool aButtonIsPressed;

    // Use this for initialization
    void Start () {
        gameManager = GameObject.Find("GameManager");
        gmSource = gameManager.GetComponent<GameManagerSource>();
        tutSource = gameManager.GetComponent<TutorialManager>();

        player = GameObject.FindGameObjectWithTag("Player");
        plSource = player.GetComponent<HeroSource>();

        child = gameObject.transform.GetChild(0).gameObject;
        childRend = child.GetComponent<SpriteRenderer>();

        // The quake type is the jump/quake button; its second child shows the countdown.
        if (type == Board.ACTION_QUAKE)
        { //jump     
            countChild = gameObject.transform.GetChild(1).gameObject;
            if (countChild != null)
            {
                countRend = countChild.GetComponent<SpriteRenderer>();
            }
        }        

        countSprite = new Sprite();

        sources = gameObject.GetComponents<AudioSource>();
        aSource = sources[0];
    }

    /// <summary>
    /// Also called by markers after they reset lastSelectedType to -1. In that case the pressed
    /// button toggles back to normal and its markers are removed.
    /// </summary>
    public void changeSprite()
    {
        SpriteRenderer buttonRend = gameObject.GetComponent<SpriteRenderer>();

        // Checked lazily because a marker can call this before Start has filled the fields.
        if (child == null)
        {
            child = gameObject.transform.GetChild(0).gameObject;
        }
        
        if (childRend == null)
        {
            childRend = child.GetComponent<SpriteRenderer>();
        }
        
        // Tapping the already selected type only removes the markers and leaves the sprites as
        // they are; the buttons were all un-pressed before this call.
        if (lastSelectedType == type)
        {
            plSource.destroyMarker();
            aButtonIsPressed = false;
            return;
        }

        isPressed = !isPressed;

        if (isPressed)
        {            
            buttonRend.sprite = pressedSprite;
            childRend.sprite = pressedChild;
            searchPosMove();
        } else
        {            
            buttonRend.sprite = normalSprite;
            childRend.sprite = normalChild;
            plSource.destroyMarker();
        }

        // Taken together, these lines leave aButtonIsPressed equal to isPressed.
        aButtonIsPressed = true;
        if (!isPressed) {
            aButtonIsPressed = false;
        }        
    }

    private void searchPosMove()
    {
        Tile[][] tiles = Board.tilesArray;        
        // The board vector puts col in x and row in y.
        Vector2 plPos = new Vector2(plSource.col, plSource.row);
        
        List<Tile> movement = Board.getMovementList(tiles, type, plPos);
        
        plSource.createMarker(type, movement, this);       
    }

    private void flatIn()
    {
        GameObject target = countChild;
        Vector3 currScale = countChild.transform.localScale;
        Vector3 newScale = new Vector3(1f, 1f, 1f);
        float duration = 0.1f;

        target.Tween("flat1", currScale, newScale, duration, TweenScaleFunctions.Linear, (t) =>
        {
            target.transform.localScale = t.CurrentValue;
        }, (t) =>
        {
            // Runs only once the pop has finished and the countdown is at 0, as the quake becomes
            // ready again.
            if (plSource.quakeCountDown == 0)
            {
                sources[1].Play();
                plSource.changeJumpButton();
            }            
        });
    }

    private void flatOut()
    {
        GameObject target = countChild;
        Vector3 currScale = countChild.transform.localScale;
        // The pop doubles the digit's size in 0.1 seconds, and flatIn brings it back to 1 in
        // another 0.1 seconds.
        Vector3 newScale = new Vector3(2f, 2f, 1f);
        float duration = 0.1f;

        target.Tween("flat1", currScale, newScale, duration, TweenScaleFunctions.Linear, (t) =>
        {
            target.transform.localScale = t.CurrentValue;
        }, (t) =>
        {
            flatIn();
        });
    }

    private void changeJumpSprite()
    {
        if (type != Board.ACTION_QUAKE) return;

        if (plSource.isQuakeActive)
        {
            if (isPressed)
            {
                childRend.sprite = pressedChild;
            }
            else
            {
                childRend.sprite = normalChild;
            }

            lastQuakeCountDown = 4;
            countRend.enabled = false;
        }
        else
        {
            if (lastQuakeCountDown != plSource.quakeCountDown)
            {
                countRend.enabled = true;

                lastQuakeCountDown = plSource.quakeCountDown;
                // countDown is indexed by the countdown value, so it needs an entry for every
                // value the hero can report.
                countSprite = countDown[lastQuakeCountDown];
                countRend.sprite = countSprite;

                flatOut();
            }

            if (isPressed)
            {
                childRend.sprite = jumpPressed;
            }
            else
            {
                childRend.sprite = jumpNormal;
            }
        }
    }

    private void actionButtonSelected()
    {
        if (gmSource.order != "player" || gmSource.isOver)
        {
            return;
        }

        if (GameManagerSource.isPaused)
        {
            return;
        }

        if (plSource.isMoving) return;

        if (aSource != null) {
            aSource.Play();
        }        

        if (gmSource.isTutorial)
        {
            bool showMarker = false;
            // An even handStep means the tutorial is waiting for a button. For example, at 0 a tap
            // is accepted, handStep becomes 1 and the hand moves on. While handStep is odd, button
            // taps are ignored until a marker advances it.
            if (tutSource.handStep % 2 == 0)
            {
                showMarker = true;
            }

            if (showMarker)
            {
                tutSource.handStep += 1;
                tutSource.moveTutorialHand();
            } else
            {
                return;
            }
        }

        GameObject[] actionButtons = GameObject.FindGameObjectsWithTag("ActionButton");
        
        foreach (GameObject btn in actionButtons)
        {
            actionButtonSource btnSource = btn.GetComponent<actionButtonSource>();
            if (btnSource.isPressed)
            {
                SpriteRenderer rend = btn.GetComponent<SpriteRenderer>();
                rend.sprite = btnSource.normalSprite;
                btnSource.childRend.sprite = btnSource.normalChild;
                btnSource.isPressed = false;
            }
        }

        // Because the loop above has just cleared isPressed, this call either presses this button
        // or, for a repeated type, only removes the markers.
        changeSprite();

        // For example, quake then quake gives -1, while quake then haul gives haul's type.
        if (lastSelectedType == type)
        {
            lastSelectedType = -1;
        }
        else
        {
            lastSelectedType = type;
        }        
    }

    private void OnMouseOver()
    {
    }

    // Update is called once per frame
    void Update () {

        // Runs every frame but returns at once for any button other than quake.
        changeJumpSprite();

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
                    actionButtonSelected();
                }
            }
        }

    }
}
