/*
 * Feeds a Platformer2DUserControlSwipe on the player with tap, long-tap, reset and swipe input
 * taken from EasyTouch gestures. Swipe steps are buffered while the finger moves, and at the end
 * one of them is sent as the swipe direction.
 */
using UnityEngine;
using System.Collections.Generic;
using HeroController;
using HedgehogTeam.EasyTouch;

public class SwipePad : MonoBehaviour
{
    public Platformer2DUserControlSwipe userControl;
    public GameObject trail;
    public LongTapMe longTapMe;
    private List<Gesture> gestureArray = new List<Gesture>();
    public float minLength = 0.01f;

    void Start()
    {
        // Both references are fetched here and replace any set in the inspector.
        userControl = AppManager.player.gameObject.GetComponent<Platformer2DUserControlSwipe>();
        longTapMe = GetComponent<LongTapMe>();
    }
    public void On_LongTapStart()
    {
        userControl.SetButtonInputDataLongTap(true);
    }
    public void On_LongTapEnd(Gesture gesture)
    {
        ResetInput();
    }

    public void On_Tap(Gesture gesture)
    {
        userControl.SetButtonInputDataTap(true);
    }
    void ResetInput()
    {
        userControl.SetButtonInputDataReset(false,false);
    }
    public void On_Swipe(Gesture gesture)
    {
        if (!AppManager.isGamePlaying)
        {
            return;
        }
        // Steps shorter than minLength on both axes are not buffered and neither move the trail
        // nor cancel the tap.
        if (Mathf.Abs(gesture.deltaPosition.x) > minLength || Mathf.Abs(gesture.deltaPosition.y) > minLength)
        {
            trail.transform.position = gesture.GetTouchToWorldPoint(5);
            gestureArray.Add(gesture);
            longTapMe.StopTouchUp();
        }
    }
    public void On_SwipeEnd(Gesture gesture)
    {
        On_Swipe(gesture);
        // The loop leaves gestureCount at the smaller of 15 and the last index: 20 buffered steps
        // send step 15, 6 send step 5, and 3 or fewer fall back to the final gesture.
        int gestureCount = 15;
        while (gestureArray.Count - 1 < gestureCount)
        {
            gestureCount = gestureCount - 1;
        }
        if (gestureCount > 2)
        {
            Gesture gesture2 = gestureArray[gestureCount];
            userControl.SetJoystickSwipeData(gesture2.deltaPosition, gesture2.swipe);
        }
        else
        {
            userControl.SetJoystickSwipeData(gesture.deltaPosition, gesture.swipe);
        }
        gestureArray.Clear();
    }

}
