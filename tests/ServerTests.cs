/*
 * Tests the server link on the one game that Host starts for all tests: ad settings from the
 * server, error logs in player prefs, a link with no server behind it, and Tapjoy payouts. Because
 * that state is shared, the tests read counts or request marks first and assert on differences.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class ServerTests
{
    public ServerTests()
    {
        // Calling any Host member runs its static constructor, so the game starts only once.
        Host.Start();
    }

    [Fact]
    public void FacebookAdSettingsComeFromTheServerAndABadValueLeavesThem()
    {
        Assert.Equal(30f, G.AdsSettings.FacebookNativeAdRefreshInterval);
        // Neither a value that isn't in count form nor a missing key may change the 30 and 5 set
        // at startup.
        Net_ST.I.Call_PublicValue(G.Ads, "facebook_ad_bad");
        Net_ST.I.Call_PublicValue(G.Ads, "no_such_key");
        // Waits until both replies are handled before checking.
        Host.Mark();
        Assert.Equal(30f, G.AdsSettings.FacebookNativeAdRefreshInterval);
        Assert.Equal(5, G.AdsSettings.FacebookNativeAdCacheCount);
    }

    [Fact]
    public void ErrorLogsAreKeptAsAStackAcrossRuns()
    {
        var count = G.App.GetErrorLogCount();
        G.App.SaveErrorLog("first error");
        G.App.SaveErrorLog("second error");
        // Setting the path to itself marks the crossing into a new run, and the count and order
        // must survive it.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        Assert.Equal(count + 2, G.App.GetErrorLogCount());
        Assert.Equal("second error", G.App.GetLastErrorLog());
        G.App.RemoveLastErrorLog();
        Assert.Equal("first error", G.App.GetLastErrorLog());
        Assert.Equal(count + 1, G.App.GetErrorLogCount());
    }

    [Fact]
    public void WithNoServerTheLinkIsDisconnectedAndCallsAreDropped()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var freePort = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var serverPort = G.BuildSettings.ServerPort;
        // The port is swapped only while the component is added and is then put back, so only this
        // Net_ST dials the free port.
        G.BuildSettings.ServerPort = freePort;
        var net = new GameObject("_NoServer").AddComponent<Net_ST>();
        G.BuildSettings.ServerPort = serverPort;

        var alerts = NPBinding.UI.Alerts.Count;
        Host.Until(() => net.Get_State() == SOCKET_STATE.DISCONNECT);
        net.Call_PayAdLog(G.Ads, AD_TYPE.full, "nowhere", 1);
        Host.Frames(2);
        Assert.Equal(SOCKET_STATE.DISCONNECT, net.Get_State());
        Assert.Equal(alerts, NPBinding.UI.Alerts.Count);
    }

    [Fact]
    public void TapjoyCurrencyEarnedIsSpentAtConnectAndLogged()
    {
        var mark = Host.Mark();
        Tapjoy.Balance = 120;
        new GameObject("_Tapjoy120").AddComponent<TapjoyManager>().Init();
        // Init spends the whole balance before it returns, while the log reaches the server only
        // on later frames.
        Assert.Equal(0, Tapjoy.Balance);
        Host.Frames(1);
        Assert.Equal(new[] { "PAY_AD_LOG|offerwall|offerwall_main|120" }, Host.PayAdLogsSince(mark));

        new GameObject("_Tapjoy0").AddComponent<TapjoyManager>().Init();
        Host.Frames(1);
        Assert.Single(Host.PayAdLogsSince(mark));
    }
}
