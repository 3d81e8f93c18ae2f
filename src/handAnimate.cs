/*
 * Pulses the object's scale without end. enlarge tweens the scale linearly to 1.1 over 0.5
 * seconds, shrink tweens it back to 1, and each one's completion callback starts the other.
 */
using DigitalRuby.Tween;
using UnityEngine;

public class handAnimate : MonoBehaviour {

    // Use this for initialization
    void Start () {
        enlarge();
    }

    void shrink()
    {
        GameObject target = gameObject;
        Vector3 currScale = gameObject.transform.localScale;
        // The z scale is driven to 0 in both directions, whereas TutorialManager's pulse keeps it
        // at 1.
        Vector3 newScale = new Vector3(1f, 1f, 0f);
        float duration = 0.5f;
        target.Tween("hand", currScale, newScale, duration, TweenScaleFunctions.Linear, (t) =>
        {
            target.transform.localScale = t.CurrentValue;
        }, (t) =>
        {
            enlarge();
        });
    }

    void enlarge()
    {
        GameObject target = gameObject;
        Vector3 currScale = gameObject.transform.localScale;
        Vector3 newScale = new Vector3(1.1f, 1.1f, 0f);
        float duration = 0.5f;
        target.Tween("hand", currScale, newScale, duration, TweenScaleFunctions.Linear, (t) =>
        {
            target.transform.localScale = t.CurrentValue;
        }, (t) =>
        {
            shrink();
        });
    }

    // Update is called once per frame
    void Update () {
		
	}
}
