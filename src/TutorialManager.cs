/*
 * Runs the tutorial's pointing hand and hides or reveals the action buttons. The hand pulses in
 * scale without end, moves to handPositions[handStep] one second after start and after each
 * reappear, and fades out when tutorialHandDisappear is called. tutorialStep and handStep are
 * public counters that markers and action buttons advance from outside. These counters decide
 * where the hand goes next and which buttons show.
 */
using DigitalRuby.Tween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour {

    /// <summary>
    /// Index into tutorialPositions, the cells whose markers are accepted, step by step.
    /// </summary>
    public int tutorialStep;
    public Vector2[] tutorialPositions;

    /// <summary>
    /// Index into handPositions. Action buttons advance it from even to odd, and a correct marker
    /// advances it from odd to even.
    /// </summary>
    public int handStep;
    public Vector2[] handPositions;

    public GameObject hand;
    SpriteRenderer handRend;

    private GameObject[] actionButtons;

    /// <summary>
    /// Length of each half of the pulse, so a full grow-and-shrink cycle takes 1.4 seconds.
    /// </summary>
    private float pulseDuration = 0.7f;

    // Use this for initialization
    void Start () {
        actionButtons = GameObject.FindGameObjectsWithTag("ActionButton");
        // Runs while tutorialStep is still at its start value, so buttons other than move begin
        // hidden when that step is below 3.
        hideOrShowActionButtons();

        pulseOut();

        if (hand != null)
        {
            handRend = hand.GetComponent<SpriteRenderer>();
        }

        // The delay lets the scene settle before the hand makes its first move.
        StartCoroutine("moveHandFirstTime");
    }

    IEnumerator moveHandFirstTime()
    {
        yield return new WaitForSeconds(1f);
        moveTutorialHand();
    }

    public void tutorialHandDisappear()
    {
        Color currColor = handRend.color;
        // Fades to transparent white, so any tint on the hand is lost.
        Color newColor = new Color(1f, 1f, 1f, 0f);
        hand.Tween("disappear", currColor, newColor, 0.5f, TweenScaleFunctions.Linear, (t) =>
        {
            handRend.color = t.CurrentValue;
        }, (t) =>
        {
            
        });
    }

    /// <summary>
    /// Fades back in, then moves the hand to handPositions[handStep]. A step is done, so the
    /// buttons of the steps reached show.
    /// </summary>
    public void tutorialHandReappear()
    {
        hideOrShowActionButtons();
        Color currColor = handRend.color;
        // Opaque white; the three-argument Color constructor sets alpha to 1.
        Color newColor = new Color(1f, 1f, 1f);
        hand.Tween("reappear", currColor, newColor, 0.5f, TweenScaleFunctions.Linear, (t) =>
        {
            handRend.color = t.CurrentValue;
        }, (t) =>
        {
            moveTutorialHand();
        });
    }

    private void pulseOut()
    {        
        Vector3 startScale = hand.transform.localScale;
        // The first pulse starts from the hand's current scale, and after that the scale swings
        // between 1.1 and 1.
        Vector3 endScale = new Vector3(1.1f, 1.1f, 1f);
        hand.Tween("pulseOut", startScale, endScale, pulseDuration, TweenScaleFunctions.Linear, (t) =>
        {
            hand.transform.localScale = t.CurrentValue;
        }, (t) =>
        {
            pulseIn();
        });
    }

    private void pulseIn()
    {        
        Vector3 startScale = hand.transform.localScale;
        Vector3 endScale = new Vector3(1f, 1f, 1f);
        hand.Tween("pulseOut", startScale, endScale, pulseDuration, TweenScaleFunctions.Linear, (t) =>
        {
            hand.transform.localScale = t.CurrentValue;
        }, (t) =>
        {
            pulseOut();
        });
    }

    public void hideOrShowActionButtons()
    {
        for (int i = 0; i < actionButtons.Length; i++)
        {            
            GameObject aButton = actionButtons[i];
            actionButtonSource source = aButton.GetComponent<actionButtonSource>();

            SpriteRenderer buttonRend = aButton.GetComponent<SpriteRenderer>();
            BoxCollider2D box = aButton.GetComponent<BoxCollider2D>();

            GameObject child = aButton.transform.GetChild(0).gameObject;
            SpriteRenderer childRend = child.GetComponent<SpriteRenderer>();

            // Below step 3 every button but the move button is hidden. Haul, blast and quake come
            // back at steps 3, 4 and 5, and each stays shown once revealed.
            if (tutorialStep < 3)
            {
                if (source.type > Board.ACTION_MOVE)
                {
                    buttonRend.enabled = false;
                    childRend.enabled = false;
                    box.enabled = false;
                }                
            } else if (tutorialStep == 3)
            {
                if (source.type == Board.ACTION_HAUL)
                {
                    buttonRend.enabled = true;
                    childRend.enabled = true;
                    box.enabled = true;
                }
            } else if (tutorialStep == 4)
            {
                if (source.type == Board.ACTION_BLAST)
                {
                    buttonRend.enabled = true;
                    childRend.enabled = true;
                    box.enabled = true;
                }
            } else if (tutorialStep == 5)
            {
                if (source.type == Board.ACTION_QUAKE)
                {
                    buttonRend.enabled = true;
                    childRend.enabled = true;
                    box.enabled = true;
                }
            }
        }
    }

    public void moveTutorialHand()
    {
        // Past the last position, the hand stays where it is.
        if (handStep < handPositions.Length)
        {
            Vector3 currPos = hand.transform.position;
            // The Vector2 entry becomes a Vector3 with z set to 0.
            Vector3 newPos = handPositions[handStep];
            hand.Tween("hand", currPos, newPos, 0.5f, TweenScaleFunctions.SineEaseOut, (t) =>
            {
                hand.transform.position = t.CurrentValue;
            }, (t) =>
            {

            });
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
