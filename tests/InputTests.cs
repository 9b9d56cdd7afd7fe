/*
 * Tests the touch pad and swipe pad of a built level by raising EasyTouch events directly. Each
 * event carries a gesture at screen centre, 640 by 360. By default the gesture is picked on the
 * touch pad. The tests then read the flags and graphics on the level's user control. Frame steps
 * between events stand in for how long a finger is held.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Xunit;

public class InputTests : SceneTest
{
    readonly Level level;

    public InputTests() { level = Level.Build(); }

    /// <summary>
    /// actionTime 0.6 is the held time that the long-tap display prints; dx sets the horizontal
    /// step of a swipe.
    /// </summary>
    Gesture On(GameObject picked, float dx = 12) { return new Gesture { pickedObject = picked, position = new Vector2(640, 360), deltaPosition = new Vector2(dx, 0), actionTime = 0.6f }; }

    void Raise(EasyTouch.EvtType type, GameObject picked = null) { EasyTouch.RaiseEvent(type, On(picked ?? level.touchPad.gameObject)); }

    [Fact]
    public void QuickTap_TapsWithGfx_SlowReleaseOtherObjectAndPauseDoNot()
    {
        EngineHost.Step();
        Raise(EasyTouch.EvtType.On_TouchStart);
        // Three frames between down and up count as a tap; twelve frames do not.
        EngineHost.Steps(3);
        Raise(EasyTouch.EvtType.On_TouchUp);
        Assert.True(level.userControl.isTap);
        Assert.True(level.touchPad.tapGfx.gameObject.activeSelf);
        EngineHost.Steps(20);
        Assert.False(level.touchPad.tapGfx.gameObject.activeSelf);

        level.userControl.isTap = false;
        Raise(EasyTouch.EvtType.On_TouchStart);
        EngineHost.Steps(12);
        Raise(EasyTouch.EvtType.On_TouchUp);
        // A touch picked on the hero rather than the pad never counts as a tap.
        Raise(EasyTouch.EvtType.On_TouchStart, level.hero);
        Raise(EasyTouch.EvtType.On_TouchUp, level.hero);
        Assert.False(level.userControl.isTap);

        Raise(EasyTouch.EvtType.On_TouchStart);
        // With time scale 0 the release is not taken as a tap, even right after the press.
        Time.timeScale = 0;
        Raise(EasyTouch.EvtType.On_TouchUp);
        Assert.False(level.userControl.isTap);
    }

    [Fact]
    public void LongTap_HoldsWithPressGfx_EndResetsInput_AndCancelsTap()
    {
        EngineHost.Step();
        Raise(EasyTouch.EvtType.On_TouchStart);
        Raise(EasyTouch.EvtType.On_LongTapStart);
        Assert.True(level.userControl.isLongTap);
        Assert.True(level.touchPad.pressGfx.gameObject.activeSelf);
        Raise(EasyTouch.EvtType.On_LongTap);
        // The duration is the gesture's actionTime of 0.6, formatted with two decimals.
        Assert.Equal("0.60", level.touchPad.LongTapDuration);
        Raise(EasyTouch.EvtType.On_LongTapEnd);
        Raise(EasyTouch.EvtType.On_TouchUp);
        Assert.False(level.userControl.isLongTap);
        Assert.False(level.userControl.isTap);
        Assert.False(level.touchPad.pressGfx.gameObject.activeSelf);
    }

    [Fact]
    public void Swipe_SendsFifteenthBufferedStep_ShortStepsIgnored_NotWhileStopped()
    {
        EngineHost.Step();
        // This tiny step is below the threshold and is not buffered.
        level.swipePad.On_Swipe(On(level.touchPad.gameObject, 0.001f));
        for (int i = 1; i <= 20; i++) level.swipePad.On_Swipe(On(level.touchPad.gameObject, i));
        level.swipePad.On_SwipeEnd(On(level.touchPad.gameObject, 99));
        // The sent delta, 16, comes from the steps of 1 to 20; neither the 0.001 step nor the end
        // gesture's 99 is used.
        Assert.Equal(16, level.userControl.swipeDelta.x);
        Assert.Equal(999, level.touchPad.touchDownTime);

        // While play is stopped the buffered steps are not used, and the delta becomes the end
        // gesture's 7.
        AppManager.isGamePlaying = false;
        for (int i = 1; i <= 20; i++) level.swipePad.On_Swipe(On(level.touchPad.gameObject, i));
        level.swipePad.On_SwipeEnd(On(level.touchPad.gameObject, 7));
        Assert.Equal(7, level.userControl.swipeDelta.x);
    }
}
