/*
 * Checks what start-up leaves in G and the helpers it relies on: settings and managers, cleared
 * crash reports, test-build debug tools, the main-thread queue, error dialogs, JSON settings and
 * encryption. Each test begins with Host.Start.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class BootTests
{
    public BootTests()
    {
        Host.Start();
    }

    [Fact]
    public void StartLoadsSettingsAndJoinsTheManagers()
    {
        Assert.DoesNotContain(NPBinding.UI.Alerts, a => a.StartsWith("G.Init Error!"));
        Assert.Equal(PublisherType.Pelnono, G.BuildSettings.PublisherType);
        Assert.IsType<AdmobInterstitialAd>(G.Ads.InterstitialAd);
        Assert.IsType<AdmobRewardAd>(G.Ads.RewardAd);
        Assert.True(G.Store.IsInitialized());
        Assert.Equal(SOCKET_STATE.MSGREADY, Net_ST.I.Get_State());
    }

    [Fact]
    public void CrashReportsOfTheLastRunAreRemovedAtStart()
    {
        // lastReport is null only when no report is left, since it takes the last entry of the
        // list.
        Assert.Null(CrashReport.lastReport);
    }

    [Fact]
    public void TestBuildOnADeviceAttachesTheCudlrServerAndInstallsTheDebugPanel()
    {
        // Single demands exactly one CudlrObject among all scene behaviours, on an object named
        // _CudlrServer.
        Assert.Equal("_CudlrServer", Engine.Behaviours.OfType<CudlrObject>().Single().gameObject.name);
        Assert.True(Settings.Installer.Instance.EnableGesture);
        Assert.Equal(KeyCode.BackQuote, Settings.Installer.Instance.KeyboardShortcutForShow);
    }

    [Fact]
    public void MainThreadQueueRunsInTheNextFrameAndReachabilityChangesAreTriggered()
    {
        var changes = Host.Listen<OnInternetReachabilityChanged>();
        var ran = false;
        // The action is only queued here; it runs in a later frame.
        G.App.ExecuteOnMainThread(() => ran = true);
        Assert.False(ran);
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            Host.Frames(2);
        }
        finally
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        Assert.True(ran);
        Assert.Equal(NetworkReachability.NotReachable, changes.Single().State);

        // Ad SDK callbacks enqueue from their own thread while frames run.
        var count = 0;
        // A million actions are queued from another thread while the main thread keeps running
        // frames. The extra frame after the thread ends runs whatever was left, and a count of
        // exactly 1000000 means none was lost or run twice.
        var sdkThread = new Thread(() =>
        {
            for (var i = 0; i < 1000000; ++i)
                G.App.ExecuteOnMainThread(() => ++count);
        });
        sdkThread.Start();
        while (sdkThread.IsAlive)
            Engine.Frame();
        Host.Frames(1);
        Assert.Equal(1000000, count);
    }

    /// <summary>
    /// The first step stops at yield return null, so the throw comes on the next frame. There the
    /// coroutine stub logs it with LogException as "InvalidOperationException: broken coroutine".
    /// </summary>
    private static IEnumerator Throwing()
    {
        yield return null;
        throw new InvalidOperationException("broken coroutine");
    }

    [Fact]
    public void ErrorsOpenADialogInATestBuildOnly()
    {
        var alerts = NPBinding.UI.Alerts.Count;
        Debug.LogError("test build error");
        G.App.StartCoroutine(Throwing());
        Host.Frames(1);
        // With isDebugBuild false the error is expected to open no dialog, so only two alerts
        // follow the count taken first.
        Debug.isDebugBuild = false;
        try
        {
            Debug.LogError("live build error");
        }
        finally
        {
            Debug.isDebugBuild = true;
        }
        var shown = NPBinding.UI.Alerts.Skip(alerts).ToArray();
        Assert.Equal(2, shown.Length);
        Assert.StartsWith("Error! test build error", shown[0]);
        Assert.StartsWith("Error! InvalidOperationException: broken coroutine", shown[1]);
    }

    [Fact]
    public void Vector2IsWrittenAndReadAsAnArrayThroughTheDefaultSettings()
    {
        var json = JsonConvert.SerializeObject(new Vector2(1.5f, -2f));
        // Json.NET writes the float -2 as -2.0, giving [1.5,-2.0].
        Assert.Equal("[1.5,-2.0]", json);
        var back = JsonConvert.DeserializeObject<Vector2>(json);
        Assert.Equal(1.5f, back.x);
        Assert.Equal(-2f, back.y);
    }

    [Fact]
    public void GameSettingsTablesAreKeyedAndADuplicateKeyIsRefused()
    {
        Assert.Equal("star_collector", G.GameSettings.AchievementTable["star_collector"].Key);
        Assert.Equal("best_stage", G.GameSettings.LeaderboardTable["best_stage"].Key);
        Assert.Equal(ProductBuyType.Subscription, G.GameSettings.InAppProductTable["vip_monthly"].BuyType);

        // Json.NET accepts the single quotes, and the two entries keyed a make Init throw
        // ArgumentException.
        var settings = JsonConvert.DeserializeObject<GameSettings>(
            "{ 'Achievements': [ { 'Key': 'a' }, { 'Key': 'a' } ], 'Leaderboards': [], 'InAppProducts': [] }");
        Assert.Throws<ArgumentException>(() => settings.Init());
    }

    [Fact]
    public void BuildSettingsEncodeTheProductNameAndFollowTheDebugBuild()
    {
        // The space in the product name comes out as '+', as form encoding writes it.
        Assert.Equal("Sample+Game", G.BuildSettings.UrlEncodedProductName);
        // Build reads Debug.isDebugBuild each time: Test while it is true, Live while it is false.
        Assert.Equal(BuildType.Test, BuildSettings.Build);
        Debug.isDebugBuild = false;
        try
        {
            Assert.Equal(BuildType.Live, BuildSettings.Build);
        }
        finally
        {
            Debug.isDebugBuild = true;
        }
    }

    [Fact]
    public void EncryptionRoundTrips()
    {
        var plain = System.Text.Encoding.UTF8.GetBytes("saved game data");
        var cipher = EncryptionHelper.Encrypt(plain);
        // The cipher must differ from the plain bytes and decrypt back to them exactly.
        Assert.NotEqual(plain, cipher);
        Assert.Equal(plain, EncryptionHelper.Decrypt(cipher));
    }
}
