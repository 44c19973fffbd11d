/*
 * Owns the ad network wrappers, picks at startup which ones to initialize from the platform and
 * the publisher type, and stores the banner and interstitial on/off switches in PlayerPrefs. Init
 * must run before either enable setter is used, because SetInterstitial reads the two interstitial
 * fields that Init fills. While enabled, it turns ad show, reward and click events from the event
 * system into pay-ad log calls on Net_ST. Once the socket is ready it requests the Facebook native
 * ad settings, which Event parses into G.AdsSettings. Vungle and the banner are paused and resumed
 * with the application.
 */
using System.Collections;
using UnityEngine;


public class AdsManager : MonoBehaviour, MonoBehaviour_Event
{
    /// <summary>
    /// Interstitial used when interstitials are enabled: an AdmobInterstitialAd on mobile, an
    /// EmptyInterstitialAd elsewhere.
    /// </summary>
    private BaseInterstitialAd _targetInterstitialAd;
    /// <summary>
    /// Interstitial swapped in when interstitials are disabled; Init always sets it to an
    /// EmptyInterstitialAd.
    /// </summary>
    private BaseInterstitialAd _emptyInterstitialAd;

    public CustomBannerAd BannerAd { get; private set; }

    public BaseInterstitialAd InterstitialAd { get; private set; }

    public BaseRewardAd RewardAd { get; private set; }

    public CustomFbNativeAd FbNativeAd { get; private set; }

    public CustomUnityAds UnityAds { get; private set; }

    public CustomVungleAd VungleAd { get; private set; }

    public CustomAdColonyAd AdColonyAd { get; private set; }

    public CustomOguryAd OguryAd { get; private set; }

    public bool BannerAdEnabled
    {
        // A missing key defaults to 1, so banners count as enabled until the player turns them
        // off.
        get { return PlayerPrefs.GetInt("BannerEnabled", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("BannerEnabled", value ? 1 : 0);
            // Banner initialization waits until the banner is first switched on, so switching it
            // off never initializes it; BannerAd must already exist from Init.
            if (value == true)
            {
                if (BannerAd.IsInitialized == false)
                {
                    BannerAd.Init();
                }
            }
            BannerAd.SetEnable(value);
            G.EventSystem.Trigger<OnBannerAdStateChanged>(new OnBannerAdStateChanged());
        }
    }

    public bool InterstitialAdEnabled
    {
        get { return PlayerPrefs.GetInt("InterstitialEnabled", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("InterstitialEnabled", value ? 1 : 0);
            // Swaps InterstitialAd between the target and empty instances, and initializes the
            // chosen one if it is not yet initialized.
            SetInterstitial();
            G.EventSystem.Trigger<OnInterstitialAdStateChanged>(new OnInterstitialAdStateChanged());
        }
    }

    public void Init()
    {
        FbNativeAd = new CustomFbNativeAd();
        UnityAds = new CustomUnityAds();
        AdColonyAd = new CustomAdColonyAd();
        VungleAd = new CustomVungleAd();
        OguryAd = new CustomOguryAd();
        // Unity Ads and AdColony are initialized only on mobile; Vungle is initialized only for
        // the Linevungle publisher, on any platform.
        if (Application.isMobilePlatform)
        {
            UnityAds.Init();
            AdColonyAd.Init();
        }
        if (G.BuildSettings.PublisherType == PublisherType.Linevungle)
        {
            VungleAd.Init();
        }
        
        BannerAd = new CustomBannerAd();
        if (Application.isMobilePlatform)
        {
            // The banner is created on every platform but initialized here only on mobile while
            // enabled; otherwise the BannerAdEnabled setter initializes it later.
            if (BannerAdEnabled)
                BannerAd.Init();
            _emptyInterstitialAd = new EmptyInterstitialAd();
            _targetInterstitialAd = new AdmobInterstitialAd();
            SetInterstitial();

            // Linevungle builds use Vungle for rewarded video and never initialize the Facebook
            // native ad; other builds use AdMob and initialize the native ad only when banners are
            // enabled.
            if (G.BuildSettings.PublisherType == PublisherType.Linevungle)
            {
                RewardAd = new VungleRewardAd();
            }
            else
            {
                if (BannerAdEnabled)
                    FbNativeAd.Init();
                RewardAd = new AdmobRewardAd();
            }
            
            RewardAd.Init();
        }
        else
        {
            // Off mobile both slots hold empty interstitials and RewardAd stays null.
            _emptyInterstitialAd = new EmptyInterstitialAd();
            _targetInterstitialAd = new EmptyInterstitialAd();
            SetInterstitial();
        }
        // Runs as a coroutine so that Init returns without waiting for the network socket.
        StartCoroutine(ProcessLoadFacebookAdSettings());
    }

    private void SetInterstitial()
    {
        // Example: with InterstitialEnabled stored as 0, InterstitialAd becomes the empty instance
        // and the AdMob one is left uninitialized.
        if (InterstitialAdEnabled == true)
        {
            InterstitialAd = _targetInterstitialAd;
        }
        else
        {
            InterstitialAd = _emptyInterstitialAd;
        }

        if (InterstitialAd.IsInitialized == false)
        {
            InterstitialAd.Init();
        }
    }

    private IEnumerator ProcessLoadFacebookAdSettings()
    {
        // Polls the socket state once per frame until it reports MSGREADY, then requests the
        // public value named facebook_ad with G.Ads as the target.
        if (Net_ST.I.Get_State() == SOCKET_STATE.MSGREADY)
        {
            Net_ST.I.Call_PublicValue(G.Ads, "facebook_ad");
        }
        else
        {
            while (Net_ST.I.Get_State() != SOCKET_STATE.MSGREADY) yield return null;
            Net_ST.I.Call_PublicValue(G.Ads, "facebook_ad");
        }
    }

    #region Event Listeners
    private void OnEnable()
    {
        G.EventSystem.RegisterListener<OnSpendTapjoyCurrency>(OnSpendTapjoyCurrency);
        G.EventSystem.RegisterListener<OnShowAd>(OnShowAd);
        G.EventSystem.RegisterListener<OnRewardAd>(OnRewardAd);
        G.EventSystem.RegisterListener<OnClickAd>(OnClickAd);
    }

    private void OnDisable()
    {
        // Removes every listener that OnEnable registered for this object.
        G.EventSystem.UnregisterListenerAll(this);
    }

    void OnSpendTapjoyCurrency(OnSpendTapjoyCurrency args)
    {
        Net_ST.I.Call_PayAdLog(this, AD_TYPE.offerwall, args.PlacementName, args.Balance);
    }

    void OnShowAd(OnShowAd args)
    {
        // Only the AdMob and Vungle reward videos are logged when shown, as movie_s with a count
        // of 1; other types are ignored.
        switch (args.Type)
        {
            case AdsType.Native:
                break;
            case AdsType.AdmobInterstitial:
                break;
            case AdsType.AdmobRewardVideo:
                Net_ST.I.Call_PayAdLog(this, AD_TYPE.movie_s, args.Place, 1);
                break;
            case AdsType.VungleInterstitial:
                break;
            case AdsType.VungleRewardVideo:
                Net_ST.I.Call_PayAdLog(this, AD_TYPE.movie_s, args.Place, 1);
                break;
            case AdsType.OguryInterstitial:
                break;
        }
    }

    void OnRewardAd(OnRewardAd args)
    {
        // A completed reward video logs movie_e, which pairs with the movie_s logged when it was
        // shown.
        switch (args.Type)
        {
            case AdsType.Native:
                break;
            case AdsType.AdmobInterstitial:
                break;
            case AdsType.AdmobRewardVideo:
                Net_ST.I.Call_PayAdLog(this, AD_TYPE.movie_e, args.Place, 1);
                break;
            case AdsType.VungleInterstitial:
                break;
            case AdsType.VungleRewardVideo:
                Net_ST.I.Call_PayAdLog(this, AD_TYPE.movie_e, args.Place, 1);
                break;
            case AdsType.OguryInterstitial:
                break;
        }
    }

    void OnClickAd(OnClickAd args)
    {
        // Clicks are logged as band for the native ad and as full for each interstitial type;
        // clicks on reward videos are not logged.
        switch (args.Type)
        {
            case AdsType.Native:
                Net_ST.I.Call_PayAdLog(this, AD_TYPE.band, args.Place, 1);
                break;
            case AdsType.AdmobInterstitial:
                Net_ST.I.Call_PayAdLog(this, AD_TYPE.full, args.Place, 1);
                break;
            case AdsType.AdmobRewardVideo:
                break;
            case AdsType.VungleInterstitial:
                Net_ST.I.Call_PayAdLog(this, AD_TYPE.full, args.Place, 1);
                break;
            case AdsType.VungleRewardVideo:
                break;
            case AdsType.OguryInterstitial:
                Net_ST.I.Call_PayAdLog(this, AD_TYPE.full, args.Place, 1);
                break;
        }
    }

    public void Event(MSG_TYPE msgType, MSG_paser msg)
    {
        switch (msgType)
        {
            case MSG_TYPE.PUBLIC_VALUE:
                try
                {
                    // Skips the first token and expects the next one to read interval:count; for
                    // example, 30:5 sets a refresh interval of 30 and a cache count of 5.
                    msg.Skip(1);
                    var data = msg.NextToken();
                    var pair = data.Split(':');
                    // Both values are parsed before either is assigned, so malformed input leaves
                    // both settings unchanged and the exception is swallowed.
                    var time = float.Parse(pair[0]);
                    var cachecount = int.Parse(pair[1]);
                    
                    G.AdsSettings.FacebookNativeAdRefreshInterval = time;
                    G.AdsSettings.FacebookNativeAdCacheCount = cachecount;
                }
                catch
                {
                }
                break;
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Only wrappers that are already initialized are paused when the app pauses and resumed
        // when it returns.
        if (VungleAd.IsInitialized == true)
        {
            if (pauseStatus == true)
            {
                VungleAd.Pause();
            }
            else
            {
                VungleAd.Resume();
            }
        }
        if (BannerAd.IsInitialized == true)
        {
            if (pauseStatus == true)
            {
                BannerAd.Pause();
            }
            else
            {
                BannerAd.Resume();
            }
        }
    }
    #endregion
}
