/*
 * Runs the leaderboard and promo web code against a local test server, or against a port with
 * nothing listening. Each test gets a freshly built, once-stepped level. Run hands the method
 * under test a completion callback and steps the engine until it fires or the timeout passes, so
 * false means the callback never came. Results are read back from static flags, global XML data
 * and player preferences.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class WebTests : SceneTest
{
    readonly Level level;

    public WebTests() { level = Level.Build(); EngineHost.Step(); }

    /// <summary>
    /// Steps at 1/60 of a second until done is set or timeoutSeconds runs out, and returns what
    /// RunUntil reports.
    /// </summary>
    bool Run(Action<Action> call, float timeoutSeconds = 10)
    {
        bool done = false;
        call(() => done = true);
        return EngineHost.RunUntil(() => done, 1f / 60f, timeoutSeconds);
    }

    [Fact]
    public void Leaderboard_CheckSubmitAndLoad_AgainstServer()
    {
        StartServer();
        Assert.True(Run(cb => level.leaderboard.CheckIfCanEnter(42, cb)));
        Assert.True(LeaderboardCom.CAN_ENTER);
        Assert.True(Run(cb => level.leaderboard.Submit(42, "runner", cb)));
        Assert.True(LeaderboardCom.IS_SUBMIT_SUCCESS);
        Assert.True(Run(cb => level.leaderboard.LoadXML(cb)));
        Assert.Equal("runner", GlobalData.xmlLeaderboardData.SelectSingleNode("entry/name").InnerText);

        // Right after a successful load, LoadXML does not fetch again, so the cleared data stays
        // null. After 11 steps of one second it fetches again.
        GlobalData.xmlLeaderboardData = null;
        Assert.True(Run(cb => level.leaderboard.LoadXML(cb)));
        Assert.Null(GlobalData.xmlLeaderboardData);
        EngineHost.Steps(11, 1f);
        Assert.True(Run(cb => level.leaderboard.LoadXML(cb)));
        Assert.NotNull(GlobalData.xmlLeaderboardData);
    }

    [Fact]
    public void Leaderboard_Unreachable_SubmitAndLoadCallBack_SubmitCanBeTriedAgain()
    {
        // Nothing listens on the port FreePort returns, so every request fails.
        PointServerAt(FreePort());
        // Preset to true so the test proves that a failed submit clears the flag and leaves
        // canSubmit open for another try.
        LeaderboardCom.IS_SUBMIT_SUCCESS = true;
        Assert.True(Run(cb => level.leaderboard.Submit(42, "runner", cb)));
        Assert.False(LeaderboardCom.IS_SUBMIT_SUCCESS);
        Assert.True(level.leaderboard.canSubmit);
        Assert.True(Run(cb => level.leaderboard.LoadXML(cb)));
    }

    [Fact]
    public void Submit_KeyNotMatchingServerSalt_IsRefused_AndSubmitsOnlyOnce()
    {
        // The server's salt differs from the game's key salt, so the key is refused. A second
        // Submit with a one-second timeout never calls back, so only one submit is made.
        StartServer("another salt");
        Assert.True(Run(cb => level.leaderboard.Submit(42, "runner", cb)));
        Assert.False(LeaderboardCom.IS_SUBMIT_SUCCESS);
        Assert.False(Run(cb => level.leaderboard.Submit(42, "runner", cb), 1));
    }

    [Fact]
    public void CheckIfCanEnter_Unreachable_RetriesThrice_ThenShowsMessage_AndCannotEnter()
    {
        PointServerAt(FreePort());
        LeaderboardCom.CAN_ENTER = true;
        bool done = false;
        string log = Captured(() => level.leaderboard.CheckIfCanEnter(42, () => done = true));
        // Keeps stepping until the error message is more than half visible, collecting the log.
        // Three error entries mean three attempts, and the callback waits until the message is
        // gone.
        log += Captured(() => EngineHost.RunUntil(() => level.leaderboard.errorMSG.color.a > 0.5f));
        Assert.Equal(3, log.Split("OnCheckIfCanEnterError").Length - 1);
        Assert.True(level.leaderboard.errorMSG.gameObject.activeSelf);
        Assert.False(done);
        Assert.True(EngineHost.RunUntil(() => done));
        Assert.False(LeaderboardCom.CAN_ENTER);
        Assert.False(level.leaderboard.errorMSG.gameObject.activeSelf);
    }

    [Fact]
    public void DebugTraceKey_LogsTheSubmitKey()
    {
        // The expected key is the lowercase hex SHA-256 of the default test salt joined to the
        // text after it.
        string key = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("SALT_PLACEHOLDERtester10666"))).ToLowerInvariant();
        Assert.Contains("KEY : " + key, Captured(level.leaderboard.Debug_TraceKey));
    }

    [Fact]
    public void Promo_LoadsOrderTimeAndList_ImagesOneAfterAnother()
    {
        StartServer();
        // CreatePromoList runs only after the XML has loaded, and the completion callback after
        // that.
        Assert.True(Run(cb => level.promo.LoadXML(() => { level.promoList.CreatePromoList(); cb(); })));
        Assert.Equal(1, UI_Manager.instance.isPromoOrderTime);
        Assert.Equal(1, AppManager.GetPlayerPref_int(PromoCom.IS_PROMO_ORDER_TIME_PlayerPrefName));
        Assert.DoesNotContain(GlobalData.xmlPromoData.ChildNodes.Cast<System.Xml.XmlNode>(), n => n is System.Xml.XmlComment);

        PromoScrollItem[] items = Level.Rows<PromoScrollItem>(level.promoList.manualScrollableArea);
        Assert.Equal(new[] { "Item 1", "Item 2" }, items.Select(i => i.nameText.text));
        Assert.Equal("https://leaderboard-host.example/promo/ld/img/item2.png", items[1].imgUrl);
        // Waiting for the second image also covers the first, since images load one after another.
        // The first image is 200 wide with imgHeight 100.
        Assert.True(EngineHost.RunUntil(() => items[1].img != null));
        Assert.Equal((200, 100), (items[0].img.width, items[0].imgHeight));
        Assert.False(level.promoList.loadingMsg.activeSelf);
        Assert.Equal(3, level.promoList.manualScrollableArea.ContentLength);

        // After the data is cleared, 11 one-second steps pass the reload delay, and LoadXML
        // fetches again.
        GlobalData.xmlPromoData = null;
        EngineHost.Steps(11, 1f);
        Assert.True(Run(cb => level.promo.LoadXML(cb)));
        Assert.NotNull(GlobalData.xmlPromoData);
    }

    [Fact]
    public void PromoOrderTime_FromStoredPreference_DefaultsToOne()
    {
        // With no stored preference the order time defaults to 1, and a stored 0 is read back as
        // 0.
        level.promo.PlayerPrefCheck_isPromoOrderTime();
        Assert.Equal(1, UI_Manager.instance.isPromoOrderTime);
        AppManager.SetPlayerPref_int(PromoCom.IS_PROMO_ORDER_TIME_PlayerPrefName, 0);
        level.promo.PlayerPrefCheck_isPromoOrderTime();
        Assert.Equal(0, UI_Manager.instance.isPromoOrderTime);
    }

    [Fact]
    public void PromoList_Offline_ShowsAlternateBoard()
    {
        // Offline, CreatePromoList shows the alternate board at once and hides the loading
        // message.
        Application.internetReachability = NetworkReachability.NotReachable;
        level.promoList.CreatePromoList();
        Assert.True(level.promoList.altLeaderBoard.activeSelf);
        Assert.False(level.promoBoard.activeSelf);
        Assert.False(level.promoList.loadingMsg.activeSelf);
    }
}
