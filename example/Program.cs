/*
 * The start: loads the level as the engine would (Level.Build), then steps frames, plays the
 * player's touches and the physics' trigger contacts, and prints what the game's scripts do.
 * The leaderboard and promo calls reach the server that GAME_SERVER_URL points at.
 */
using System;
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Set by Main before any helper runs; Touch, Status and Web all read it.
    /// </summary>
    static Level level;

    public static void Main()
    {
        // Badges earned in earlier runs, stored with the tick they were earned at.
        PlayerPrefs.SetInt("badge_Kills_Silver", 300);
        PlayerPrefs.SetInt("badge_Boss_Bronze", 120);
        PlayerPrefs.SetInt("badge_Pickup_Bronze", 200);
        // Built before the EasyTouch handlers are added, since the swipe pad exists only after
        // Build.
        level = Level.Build();
        // The scene's swipe component hands EasyTouch swipes to the pad.
        EasyTouch.On_Swipe += level.swipePad.On_Swipe;
        EasyTouch.On_SwipeEnd += level.swipePad.On_SwipeEnd;

        // Components that get a trigger contact when the hero reaches their x.
        Component[] triggers = { level.scorePickup, level.healthPickup, level.axePickup, level.firePickup, level.swapZone, level.bossZone };
        for (int frame = 1; frame <= 480; frame++)
        {
            // Each frame steps the engine first, then plays contacts and touches against the
            // positions that step left.
            EngineHost.Step();
            // A destroyed component tests false under Unity's bool conversion, so a trigger
            // removed after its contact drops out; any other fires on each frame the hero is
            // within 0.13 of its x.
            foreach (Component t in triggers.Where(t => t && Mathf.Abs(t.transform.position.x - level.hero.transform.position.x) < 0.13f))
            {
                Console.WriteLine("-- hero enters " + t.name);
                EngineHost.Trigger2D(level.hero, t.gameObject);
            }
            // A tap at frame 20, a long tap at frame 40 and a swipe of four moves at frame 70.
            if (frame == 20) Touch(EasyTouch.EvtType.On_TouchStart, EasyTouch.EvtType.On_TouchUp);
            if (frame == 40) Touch(EasyTouch.EvtType.On_LongTapStart, EasyTouch.EvtType.On_LongTap, EasyTouch.EvtType.On_LongTapEnd);
            if (frame == 70) Touch(EasyTouch.EvtType.On_Swipe, EasyTouch.EvtType.On_Swipe, EasyTouch.EvtType.On_Swipe, EasyTouch.EvtType.On_Swipe, EasyTouch.EvtType.On_SwipeEnd);
            // Every 60 frames, so eight reports over the 480.
            if (frame % 60 == 0) Status(frame);
        }
        level.zoom.Fade(1.5f, 1f);
        EngineHost.Steps(70);
        Console.WriteLine("zoom in game " + level.zoom.tk2dCam.ZoomFactorInGame + ", camera zoom " + level.zoom.zoomFactor);

        Console.WriteLine("-- restart");
        // Restart puts the hero back at the position AppManager.Start recorded and sends RESTART;
        // heroX is read before any frame runs.
        level.app.Restart();
        float heroX = level.hero.transform.position.x;
        // Two frames let the tiles' Update run after RESTART, where Tiling3 makes the rightmost
        // start tile the factory's latest again.
        EngineHost.Steps(2);
        Console.WriteLine("hero back at x " + heroX + ", ground factory back at " + level.ground.transform.localPosition + ", weapon " + level.weapons.currentWeaponName);

        Console.WriteLine("-- the run ends");
        // Speed 0 stops the hero before the score goes to the server.
        level.hero.GetComponent<MoveX_ground>().speed = 0;
        Web();

        Console.WriteLine("-- back to start");
        new GameObject("BackToStart").AddComponent<BackToStart>();
        EngineHost.Steps(40);
        Console.WriteLine("loaded level " + Application.loadedLevel);
    }

    static void Touch(params EasyTouch.EvtType[] events)
    {
        foreach (EasyTouch.EvtType e in events)
        {
            // Every event gets a new Gesture on the touch pad, with the same position, time, step
            // and rightward direction.
            Gesture g = new Gesture { pickedObject = level.touchPad.gameObject, position = new Vector2(640, 360), actionTime = 0.6f, deltaPosition = new Vector2(12, 3), swipe = EasyTouch.SwipeDirection.Right };
            EasyTouch.RaiseEvent(e, g);
            // Three frames pass after the press, so the events that follow come later than the
            // touch start.
            if (e == EasyTouch.EvtType.On_TouchStart) EngineHost.Steps(3);
        }
        var input = level.userControl;
        // Prints the input state left after the last event of the sequence.
        Console.WriteLine("input: tap " + input.isTap + ", long tap " + input.isLongTap + ", swipe " + input.swipeDirection + " " + input.swipeDelta);
    }

    static void Status(int frame)
    {
        Console.WriteLine("frame " + frame + ": hero x " + level.hero.transform.position.x.ToString("F1")
            + ", latest ground tile " + level.ground.latestTileRight.name + " at x " + level.ground.latestTileRight.transform.position.x
            + ", midground group " + level.midground.indexPrefabGroup + ", score " + ScoreHUD.score + ", health " + AppManager.player.health
            + ", weapon " + level.weapons.currentWeaponName + ", fader alpha " + level.fader.GetComponent<Renderer>().material.color.a.ToString("F2")
            + ", far layer x " + level.parallax.backgrounds[0].position.x.ToString("F2") + ", start sign shown " + level.marker.gameObject.activeSelf);
    }

    static void Web()
    {
        Console.WriteLine("-- web (" + LeanLoader.ServerSetting + "=" + Environment.GetEnvironmentVariable(LeanLoader.ServerSetting) + ")");
        // The flag is reset before each request, since all the callbacks share it.
        bool done = false;
        level.leaderboard.CheckIfCanEnter(ScoreHUD.score, () => done = true);
        EngineHost.RunUntil(() => done, 1f / 60f, 30);
        Console.WriteLine("can enter leaderboard: " + LeaderboardCom.CAN_ENTER);
        // Submits only when the check allowed entry.
        if (LeaderboardCom.CAN_ENTER)
        {
            done = false;
            level.leaderboard.Submit(ScoreHUD.score, "runner", () => done = true);
            EngineHost.RunUntil(() => done);
            Console.WriteLine("submitted: " + LeaderboardCom.IS_SUBMIT_SUCCESS);
        }
        done = false;
        level.leaderboard.LoadXML(() => done = true);
        if (EngineHost.RunUntil(() => done, 1f / 60f, 5)) Console.WriteLine("leaderboard: " + (GlobalData.xmlLeaderboardData == null ? "not loaded" : GlobalData.xmlLeaderboardData.OuterXml));

        done = false;
        // The list is built in the callback, so only after the promo XML has loaded.
        level.promo.LoadXML(() => { level.promoList.CreatePromoList(); done = true; });
        if (EngineHost.RunUntil(() => done, 1f / 60f, 5))
        {
            PromoScrollItem[] items = Level.Rows<PromoScrollItem>(level.promoList.manualScrollableArea);
            // PromoScrollItem sets img only when its image loads, so a failed image leaves img
            // null and keeps this condition false.
            EngineHost.RunUntil(() => items.All(i => i.img != null), 1f / 60f, 5);
            Console.WriteLine("promo order time " + UI_Manager.instance.isPromoOrderTime + ", items: "
                + string.Join(", ", items.Select(i => i.itemName + " " + (i.img == null ? "no image" : i.img.width + "x" + i.img.height))));
        }
        // One is taken from the child count for the footer that Level puts in the content.
        Console.WriteLine("promo board shown " + level.promoBoard.activeSelf + ", badge list shown " + level.badgeList.gameObject.activeSelf + ", rows "
            + (level.badgeList.manualScrollableArea.contentContainer.transform.childCount - 1));
    }
}
