/*
 * Exercises UI components on the simulated engine: the fader's timing, callbacks and interruption,
 * the return to the first scene, the badge list built from stored badge preferences, camera zoom
 * tweening, the share capture and inspector attributes. Time-based checks advance the engine by
 * fixed step counts and compare floats to two or three decimals.
 */
using UnityEngine;
using Xunit;

public class UiTests : SceneTest
{
    [Fact]
    public void BlackFader_TestFadesOutOnUnscaledTime_ThenCallsBackAndHides()
    {
        Level level = Level.Build();
        // Scaled time is frozen, so the fader can only finish by running on unscaled time. The
        // captured console must show the fader's built-in test callback.
        Time.timeScale = 0;
        string log = Captured(() => EngineHost.Steps(190));
        Assert.Equal(0, level.fader.GetComponent<Renderer>().material.color.a, 3);
        Assert.Contains("CallBackTest  : OK", log);
        Assert.False(level.fader.gameObject.activeSelf);

        bool called = false;
        // A fade up to full alpha calls back but keeps the fader visible, unlike the fade out
        // above, which hid it.
        BlackFader.FadeTo(1, 0.5f, () => called = true, 0.5f);
        Assert.True(level.fader.gameObject.activeSelf);
        EngineHost.Steps(70);
        Assert.True(called);
        Assert.True(level.fader.gameObject.activeSelf);
    }

    [Fact]
    public void BlackFader_NewFadeStopsTheRunningOne_WhichNeitherCallsBackNorHides()
    {
        GameObject black = Obj("fader");
        black.AddComponent<Renderer>();
        black.AddComponent<BlackFader>();
        int called = 0;
        BlackFader.FadeTo(0, 1);
        EngineHost.Steps(30);
        // Starting a second fade 30 steps into the first stops the first. Forty steps later the
        // new fade has not finished. Only after 30 more does its callback run exactly once, with
        // the alpha at 1.
        BlackFader.FadeTo(1, 1, () => called++);
        EngineHost.Steps(40);
        Assert.Equal(0, called);
        Assert.True(black.activeSelf);
        EngineHost.Steps(30);
        Assert.Equal(1, called);
        Assert.Equal(1, black.GetComponent<Renderer>().material.color.a, 3);
    }

    [Fact]
    public void BlackFader_WithoutColorProperty_SwitchesRendererAtOnce_WithoutCallback()
    {
        GameObject text = Obj("textFader");
        // Clearing the material properties removes the color property. FadeTo then disables the
        // renderer at once and never calls back, even after 90 steps.
        text.AddComponent<Renderer>().material.properties.Clear();
        text.AddComponent<BlackFader>();
        bool called = false;
        BlackFader.FadeTo(0, 1, () => called = true);
        Assert.False(text.GetComponent<Renderer>().enabled);
        EngineHost.Steps(90);
        Assert.False(called);
    }

    [Fact]
    public void BackToStart_RestoresTimeScale_LoadsFirstSceneAfterHalfSecond()
    {
        // The scene index starts at 3 so that a later load of scene 0 can be seen. Adding
        // BackToStart restores timeScale immediately, while the load lands between 25 and 35
        // steps.
        Application.LoadLevel(3);
        Time.timeScale = 0;
        Obj("back").AddComponent<BackToStart>();
        Assert.Equal(1, Time.timeScale);
        EngineHost.Steps(25);
        Assert.Equal(3, Application.loadedLevel);
        EngineHost.Steps(10);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void BadgeList_ShowsEarnedBadgesByTickTwoPerRow_OddCountHidesSecondBox()
    {
        // Three badges have nonzero values; Magic has 0 and is left out. The rows list the badges
        // by ascending value (120, 200, 300), two per row, so the second row holds one badge and
        // hides its second box.
        PlayerPrefs.SetInt("badge_Kills_Silver", 300);
        PlayerPrefs.SetInt("badge_Boss_Bronze", 120);
        PlayerPrefs.SetInt("badge_Pickup_Bronze", 200);
        PlayerPrefs.SetInt("badge_Magic_Gold", 0);
        Level level = Level.Build();
        EngineHost.Step();
        BadgeBoxGroup[] rows = Level.Rows<BadgeBoxGroup>(level.badgeList.manualScrollableArea);
        Assert.Equal(2, rows.Length);
        Assert.Equal("badge_Boss_Bronze badge_Pickup_Bronze badge_Kills_Silver",
            rows[0].icon1.spriteName + " " + rows[0].icon2.spriteName + " " + rows[1].icon1.spriteName);
        Assert.Equal("Kill\n1 boss", rows[0].text1b.text);
        Assert.True(rows[0].box2.activeSelf);
        Assert.False(rows[1].box2.activeSelf);
        Assert.False(level.badgeAlt.activeSelf);
        Assert.Equal(-2, level.badgeList.lastListItem.transform.localPosition.y);
        Assert.Equal(0, level.badgeList.lastListItem.transform.localPosition.x);
        Assert.Equal(3, level.badgeList.manualScrollableArea.ContentLength);
    }

    [Fact]
    public void BadgeList_NoBadges_ShowsAlternateContent()
    {
        Level level = Level.Build();
        EngineHost.Step();
        Assert.True(level.badgeAlt.activeSelf);
        Assert.False(level.badgeList.gameObject.activeSelf);
    }

    [Fact]
    public void ZoomFactor_FadesInGameZoomOnBothCameras_ClearTweenStops()
    {
        Level level = Level.Build();
        // A second camera is attached so the fade has to drive both.
        level.zoom.tk2dCam_2 = Obj("uiCam").AddComponent<tk2dCamera>();
        EngineHost.Step();
        // Thirty steps into the fade, the test expects 1.5 on both cameras and in zoomFactor.
        // After ClearTween the zoom stays at that value.
        level.zoom.Fade(2f, 1f);
        EngineHost.Steps(30);
        float half = level.zoom.tk2dCam.ZoomFactorInGame;
        Assert.Equal(1.5f, half, 2);
        Assert.Equal(half, level.zoom.tk2dCam_2.ZoomFactorInGame);
        Assert.Equal(half, level.zoom.zoomFactor);
        level.zoom.ClearTween();
        EngineHost.Steps(30);
        Assert.Equal(half, level.zoom.tk2dCam.ZoomFactorInGame);
    }

    [Fact]
    public void ShareButton_SharesTheSpriteRectangle()
    {
        tk2dSpriteToTextureConvertor share = Obj("share").AddComponent<tk2dSpriteToTextureConvertor>();
        // The captured console output names the share image together with the sprite's rectangle.
        Assert.Contains("ShareImg2 (x:0, y:0, width:100, height:100)", Captured(share.SpriteToTexture));
    }

    [Fact]
    public void InspectorAttributes_AreUnityPropertyAttributes_AndMenuPath()
    {
        Assert.True(typeof(PropertyAttribute).IsAssignableFrom(typeof(ReadOnlyAttribute)));
        Assert.True(typeof(PropertyAttribute).IsAssignableFrom(typeof(ShowOnlyAttribute)));
        // Reflection checks that the private fire sword charge field carries ReadOnlyAttribute.
        Assert.True(typeof(WeaponGroup).GetField("_fireSwordVal", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).IsDefined(typeof(ReadOnlyAttribute), false));
        Assert.True(typeof(AlwaysSelectMyParent).IsDefined(typeof(AddComponentMenu), false));
        Assert.Equal(123.45678f, Obj("example").AddComponent<ShowOnlyExample>().aaa);
    }
}
