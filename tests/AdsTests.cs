/*
 * Drives the ad managers through the simulated engine and ad SDKs and checks what they report: the
 * events gathered by Host.Listen, the PAY_AD_LOG lines written since Host.Mark, and the banner
 * views left in BannerView.Showing. G, PlayerPrefs and the SDK switches are static and outlive a
 * test, so a test that changes a setting mostly puts it back in a finally block. Reward shows go
 * through ShowReward.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdsTests
{
    public AdsTests()
    {
        Host.Start();
    }

    [Fact]
    public void InterstitialIsShownFilledAClickIsLoggedAndTheNextAdLoads()
    {
        var shows = Host.Listen<OnShowAd>();
        var clicks = Host.Listen<OnClickAd>();
        var mark = Host.Mark();
        SimulatedUser.Clicks = true;
        try
        {
            G.Ads.InterstitialAd.Show("stage_clear");
            Host.Frames(3);
        }
        finally
        {
            SimulatedUser.Clicks = false;
        }
        var shown = shows.Single();
        Assert.True(shown.IsFilled);
        Assert.Equal("stage_clear", shown.Place);
        Assert.Equal(AdsType.AdmobInterstitial, clicks.Single().Type);
        // One click gives exactly one PAY_AD_LOG line, of kind full with count 1, and the State
        // check then expects a new ad already Loaded after the show.
        Assert.Equal(new[] { "PAY_AD_LOG|full|stage_clear|1" }, Host.PayAdLogsSince(mark));
        Assert.Equal(AdmobInterstitialAd.AdState.Loaded, ((AdmobInterstitialAd)G.Ads.InterstitialAd).State);
    }

    [Fact]
    public void InterstitialThatFailedToLoadReportsAnUnfilledShow()
    {
        var shows = Host.Listen<OnShowAd>();
        var adUnitId = G.AdsSettings.AndroidAdmobInterstitialsAdId;
        // The empty ad unit id is expected to fail the load: right after Init the ad is still
        // Loading, and the failure only shows as an unfilled OnShowAd once frames have run.
        G.AdsSettings.AndroidAdmobInterstitialsAdId = "";
        try
        {
            var interstitial = new AdmobInterstitialAd();
            interstitial.Init();
            Assert.Equal(AdmobInterstitialAd.AdState.Loading, interstitial.State);
            interstitial.Show("no_fill");
            Host.Frames(3);
        }
        finally
        {
            G.AdsSettings.AndroidAdmobInterstitialsAdId = adUnitId;
        }
        Assert.False(shows.Single().IsFilled);
    }

    [Fact]
    public void InterstitialSwitchOffSwapsInTheEmptyAd()
    {
        var changes = Host.Listen<OnInterstitialAdStateChanged>();
        var shows = Host.Listen<OnShowAd>();
        G.Ads.InterstitialAdEnabled = false;
        try
        {
            Assert.Equal(0, PlayerPrefs.GetInt("InterstitialEnabled", 1));
            // Engine.Quit saves the PlayerPrefs file, and reassigning FilePath reads it back, so
            // the second check proves the 0 reached the file.
            Engine.Quit();
            PlayerPrefs.FilePath = PlayerPrefs.FilePath;
            Assert.Equal(0, PlayerPrefs.GetInt("InterstitialEnabled", 1));
            G.Ads.InterstitialAd.Show("switched_off");
            Host.Frames(2);
        }
        finally
        {
            G.Ads.InterstitialAdEnabled = true;
        }
        // There are two changes: off above, and on again in the finally block, which also puts an
        // AdmobInterstitialAd back in place.
        Assert.Equal(2, changes.Count);
        Assert.False(shows.Single().IsFilled);
        Assert.IsType<AdmobInterstitialAd>(G.Ads.InterstitialAd);
    }

    /// <summary>
    /// Runs rewardAd.ProcessShow as a coroutine on G.Ads and waits through Host.Until until the
    /// callback has set result, which it then returns.
    /// </summary>
    private static bool? ShowReward(BaseRewardAd rewardAd, string place)
    {
        bool? result = null;
        G.Ads.StartCoroutine(rewardAd.ProcessShow(r => result = r, place));
        Host.Until(() => result != null);
        return result;
    }

    [Fact]
    public void RewardVideoAnswersTrueOnlyWhenWatchedToTheEnd()
    {
        var rewards = Host.Listen<OnRewardAd>();
        var shows = Host.Listen<OnShowAd>();
        var mark = Host.Mark();
        // Watched to the end, the show answers true, raises one OnRewardAd, and logs a movie_s
        // line followed by a movie_e line.
        Assert.True(ShowReward(G.Ads.RewardAd, "bonus"));
        Assert.Equal("bonus", rewards.Single().Place);
        Assert.Equal(new[] { "PAY_AD_LOG|movie_s|bonus|1", "PAY_AD_LOG|movie_e|bonus|1" }, Host.PayAdLogsSince(mark));

        SimulatedUser.WatchesToEnd = false;
        try
        {
            Assert.False(ShowReward(G.Ads.RewardAd, "closed_early"));
        }
        finally
        {
            SimulatedUser.WatchesToEnd = true;
        }

        // The empty id is in place only around this ad's Init, and the show still fails after the
        // id is restored, so the id is read at Init.
        var adUnitId = G.AdsSettings.AndroidAdmobRewardAdId;
        G.AdsSettings.AndroidAdmobRewardAdId = "";
        var failing = new AdmobRewardAd();
        failing.Init();
        G.AdsSettings.AndroidAdmobRewardAdId = adUnitId;
        shows.Clear();
        Assert.False(ShowReward(failing, "no_fill"));
        Assert.False(shows.Single().IsFilled);
        Assert.Single(rewards);

        // A show asked for while another runs answers false at once.
        bool? first = null, second = null;
        G.Ads.StartCoroutine(G.Ads.RewardAd.ProcessShow(r => first = r, "bonus"));
        G.Ads.StartCoroutine(G.Ads.RewardAd.ProcessShow(r => second = r, "bonus_again"));
        Host.Until(() => first != null && second != null);
        Assert.True(first);
        Assert.False(second);
    }

    [Fact]
    public void BannerFollowsItsSwitchReferencesHidePositionPauseAndNativeAds()
    {
        var changes = Host.Listen<OnBannerAdStateChanged>();
        var banner = G.Ads.BannerAd;
        Assert.False(banner.IsInitialized);

        G.Ads.BannerAdEnabled = true;
        // Turning the switch on initializes the banner, stores 1 under BannerEnabled (default 0
        // here) and raises one state change.
        Assert.Equal(1, PlayerPrefs.GetInt("BannerEnabled", 0));
        Assert.Single(changes);
        Host.Frames(2);
        var view = BannerView.Showing.Single();
        Assert.Equal(new[] { 360, 50 }, new[] { view.Size.Width, view.Size.Height });
        Assert.Equal(AdPosition.Bottom, view.Position);

        // Clearing the view reference takes the view down at once, and setting it back brings a
        // view after two frames.
        banner.SetViewStateRef(false);
        Assert.Empty(BannerView.Showing);
        banner.SetViewStateRef(true);
        Host.Frames(2);
        Assert.Single(BannerView.Showing);

        // Hidden for 1 second, the view is still gone after 45 frames and is back within the next
        // 10.
        banner.Hide(1f);
        Host.Frames(45);
        Assert.Empty(BannerView.Showing);
        Host.Frames(10);
        Assert.Single(BannerView.Showing);

        banner.ChangeAdPosition(BannerAdPositionType.Top);
        Host.Frames(2);
        Assert.Equal(AdPosition.Top, BannerView.Showing.Single().Position);
        banner.SetViewStateRef(false);
        Assert.Empty(BannerView.Showing);
        banner.SetViewStateRef(true);
        Host.Frames(2);

        // Back from the banner's page, a move still replaces the view.
        BannerView.Showing.Single().Tap();
        Host.Frames(1);
        banner.ChangeAdPosition(BannerAdPositionType.Bottom);
        Host.Frames(2);
        Assert.Equal(AdPosition.Bottom, BannerView.Showing.Single().Position);

        Engine.Pause(true);
        Assert.Empty(BannerView.Showing);
        Engine.Pause(false);
        Host.Frames(2);
        Assert.Single(BannerView.Showing);

        // A filled native ad takes the banner away at once, and an unfilled one lets it return
        // after two frames.
        G.EventSystem.Trigger(new OnShowAd() { Type = AdsType.Native, IsFilled = true });
        Assert.Empty(BannerView.Showing);
        G.EventSystem.Trigger(new OnShowAd() { Type = AdsType.Native, IsFilled = false });
        Host.Frames(2);
        Assert.Single(BannerView.Showing);

        // Once the FbNativeAd is initialized, a pause and resume no longer bring the banner back.
        G.Ads.FbNativeAd.Init();
        Engine.Pause(true);
        Engine.Pause(false);
        Host.Frames(2);
        Assert.Empty(BannerView.Showing);
    }

    [Fact]
    public void NativeAdCacheFillsToTheCountAndRetriesAfterAFailure()
    {
        var placementId = G.AdsSettings.AndroidFacebookNativeAdPlacementId;
        var nativeAd = new CustomFbNativeAd();
        G.AdsSettings.AndroidFacebookNativeAdPlacementId = "";
        try
        {
            nativeAd.Init();
        }
        finally
        {
            G.AdsSettings.AndroidFacebookNativeAdPlacementId = placementId;
        }
        // The expected counts are none within the first 450 frames, five after 100 more, and still
        // five after 1600 more, so the cache stops at five.
        Host.Frames(450);
        Assert.Equal(0, nativeAd.LoadedAdCount);
        Host.Frames(100);
        Assert.Equal(5, nativeAd.LoadedAdCount);
        Host.Frames(1600);
        Assert.Equal(5, nativeAd.LoadedAdCount);
    }

    [Fact]
    public void NativeAdClickIsLoggedAsBand()
    {
        var mark = Host.Mark();
        G.EventSystem.Trigger(new OnClickAd() { Type = AdsType.Native, Place = "lobby" });
        Host.Frames(1);
        Assert.Equal(new[] { "PAY_AD_LOG|band|lobby|1" }, Host.PayAdLogsSince(mark));
    }

    [Fact]
    public void LinevunglePublisherShowsVungleRewardVideosAndPausesVungle()
    {
        var publisher = G.BuildSettings.PublisherType;
        G.BuildSettings.PublisherType = PublisherType.Linevungle;
        // A second AdsManager on its own object is initialized while the publisher is Linevungle,
        // which is set back right after Init, so only this manager gets the Vungle setup.
        var ads = new GameObject("_LinevungleAdManager").AddComponent<AdsManager>();
        try
        {
            ads.Init();
        }
        finally
        {
            G.BuildSettings.PublisherType = publisher;
        }
        try
        {
            var mark = Host.Mark();
            Assert.True(ShowReward(ads.RewardAd, "vungle_bonus"));
            // G.Ads logs each show as well, so each log comes twice.
            Assert.Equal(new[] { "PAY_AD_LOG|movie_s|vungle_bonus|1", "PAY_AD_LOG|movie_e|vungle_bonus|1" }, Host.PayAdLogsSince(mark).Distinct());
        }
        finally
        {
            // Unregistering this manager's listeners keeps it from answering events in later
            // tests.
            G.EventSystem.UnregisterListenerAll(ads);
        }

        Vungle.UserWatchesToEnd = false;
        try
        {
            Assert.False(ShowReward(ads.RewardAd, "vungle_closed"));
        }
        finally
        {
            Vungle.UserWatchesToEnd = true;
        }

        // Application pause and resume reach Vungle.Pause and Vungle.Resume, which the stub
        // records in IsPaused.
        Engine.Pause(true);
        Assert.True(Vungle.IsPaused);
        Engine.Pause(false);
        Assert.False(Vungle.IsPaused);

        var shows = Host.Listen<OnShowAd>();
        // As in the AdMob case, the empty placement id matters only at Init, and the show answers
        // false with an unfilled OnShowAd.
        var placementId = G.AdsSettings.AndroidVungleRewardAdId;
        G.AdsSettings.AndroidVungleRewardAdId = "";
        var failing = new VungleRewardAd();
        failing.Init();
        G.AdsSettings.AndroidVungleRewardAdId = placementId;
        Assert.False(ShowReward(failing, "vungle_no_fill"));
        Assert.False(shows.Single().IsFilled);
    }
}
