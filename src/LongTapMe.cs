/*
 * Turns EasyTouch gestures on this object into SwipePad calls for taps, long-press start and
 * long-press end, and shows press and tap effects at the touch point. When isTouchUp is true a tap
 * is measured here: the press time from On_TouchStart is compared with the release time, and only
 * a gap below diffAllow seconds counts; otherwise EasyTouch's own simple tap is used. Long presses
 * and swipes call StopTouchUp so the release that ends them is not also taken as a tap.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;


public class LongTapMe : MonoBehaviour
{
    private TextMesh			textMesh;
	private Color				startColor;
    public SwipePad actionList;
    public TouchGFX tapGfx;
    public TouchGFX pressGfx;

    public float touchDownTime = 0;
    public float touchUpTime = 0;
    public float diff = 0;
    public bool isTouchUp = true;
    [Range(0f, 1f)]
    public float diffAllow = 0.1f;
    public string LongTapDuration = string.Empty;

    void OnEnable()
    {
        EasyTouch.On_LongTapStart += On_LongTapStart;
        EasyTouch.On_LongTap += On_LongTap;
        EasyTouch.On_LongTapEnd += On_LongTapEnd;
        // isTouchUp is read again in UnsubscribeEvent, so it must keep the same value while the
        // component is enabled or the wrong handlers are removed.
        if (isTouchUp)
        {
            EasyTouch.On_TouchStart += On_TouchStart;
            EasyTouch.On_TouchUp += On_TouchUp;
        }
        else
        {
            EasyTouch.On_SimpleTap += On_SimpleTap;//do not change to On_TouchUp
        }
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_LongTapStart -= On_LongTapStart;
        EasyTouch.On_LongTap -= On_LongTap;
        EasyTouch.On_LongTapEnd -= On_LongTapEnd;

        if (isTouchUp)
        {
            EasyTouch.On_TouchStart -= On_TouchStart;
            EasyTouch.On_TouchUp -= On_TouchUp;
        }
        else
        {
            EasyTouch.On_SimpleTap -= On_SimpleTap;
        }
    }

    void Start()
    {
		// we work with the material instance so we get the start color, but not directly
		// because we want don't want to modifiy the material asset
		startColor = this.gameObject.GetComponent<Renderer>().material.color ;
    }

    void Show_tapGfx(Gesture gesture)
    {
		tapGfx.Show(true);
        tapGfx.gameObject.transform.position = gesture.GetTouchToWorldPoint(10);
    }

    void Show_pressGfx(Gesture gesture)
    {
		pressGfx.Show(false);
		pressGfx.gameObject.transform.position = gesture.GetTouchToWorldPoint(10);
    }
    void Hide_pressGfx()
    {
        pressGfx.Hide();
    }

    void On_LongTapStart(Gesture gesture)
    {
		// The SwipePad long-tap call depends on this object being touched, but the tap cancel and
		// the press effect run for any long tap.
		if (gesture.pickedObject == this.gameObject)
        {
			RandomColor();
            actionList.On_LongTapStart();
        }
        StopTouchUp();
        Show_pressGfx(gesture);
    }

    void On_TouchStart(Gesture gesture)
    {
        if (gesture.pickedObject == this.gameObject)
        {
            touchDownTime = Time.time;

        }
    }
    void On_TouchUp(Gesture gesture)
    {
		// Taps are ignored while the game is paused with timeScale 0.
		if (gesture.pickedObject == this.gameObject && Time.timeScale != 0)
        {
            touchUpTime = Time.time;
            // The multiply and divide by 100 cancel out, leaving the absolute gap in seconds; a
            // press at 4.00 and release at 4.06 gives 0.06, below the default 0.1, so it counts as
            // a tap.
            diff = UnityEngine.Mathf.Abs((touchUpTime - touchDownTime) * 100) / 100;
            if (diff < diffAllow)
            {
                actionList.On_Tap(gesture);
                Show_tapGfx(gesture);
            }
        }
    }

    void On_SimpleTap(Gesture gesture)
    {
        if (gesture.pickedObject == this.gameObject && Time.timeScale != 0)
        {
            actionList.On_Tap(gesture);
        }
    }

    void On_LongTap(Gesture gesture)
    {
        LongTapDuration = gesture.actionTime.ToString("f2");
        StopTouchUp();
    }
    /// <summary>
    /// Replaces the recorded press time with 999, so the next release is measured against it; a
    /// release at Time.time 12 gives a gap of 987, far above diffAllow, and no tap fires.
    /// </summary>
    public void StopTouchUp()
    {
        touchDownTime = 999;
    }

    void On_LongTapEnd(Gesture gesture)
    {
        if (gesture.pickedObject == this.gameObject)
        {
			// Restores the colour read in Start.
			this.gameObject.GetComponent<Renderer>().material.color = startColor ;
            actionList.On_LongTapEnd(gesture);
            Hide_pressGfx();
        }
    }

	void RandomColor()
	{		
	}
}
