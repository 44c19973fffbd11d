/*
 * Wraps a Google Mobile Ads interstitial in a small state machine that is driven by coroutines
 * started on G.Ads. LoadInternal builds a fresh ad object and sends a request, and the SDK
 * handlers move State through G.App.ExecuteOnMainThread. ProcessLoad polls State once per frame
 * until the load has settled. ProcessShow blocks overlapping shows, waits for a load, shows the ad
 * and then waits for the close callback, which also starts preloading the next ad. Show outcomes
 * go out as OnShowAd events with IsFilled, and clicks go out as OnClickAd.
 */
using System;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobInterstitialAd : BaseInterstitialAd
{
    public enum AdState
    {
        None,
        Initialized,
        Loading,
        FailedToLoad,
        Loaded,
        Showing,
        Shown,
    }

    private InterstitialAd _interstitialAdObject;
    /// <summary>
    /// True for the whole of a ProcessShow run, from before the load wait until the ad closes; a
    /// second show request made meanwhile is reported as unfilled.
    /// </summary>
    private bool _isShowing;

    /// <summary>
    /// Set only when an ad is actually shown, and reused by the later open and click events.
    /// </summary>
    public string Place { get; protected set; }

    public AdState State { get; protected set; }

    /// <summary>
    /// Repeated calls do nothing; the first call also starts a background load.
    /// </summary>
    public override void Init()
    {
        if (IsInitialized)
        {
            return;
        }

        IsInitialized = true;
        State = AdState.Initialized;
        Load();
    }

    public override bool IsAvailable()
    {
        return State == AdState.Loaded;
    }

    public override bool IsReady()
    {
        // The load has settled either way, so ProcessLoad also stops waiting on a failure.
        return State == AdState.Loaded || State == AdState.FailedToLoad;
    }

    public override bool IsPlaying()
    {
        return State == AdState.Showing;
    }

    private void OnAdOpening(object sender, EventArgs eventArgs)
    {
        // Like every SDK handler here, it hands its work to G.App.ExecuteOnMainThread, so State
        // and the events change from there.
        G.App.ExecuteOnMainThread(() =>
        {
            G.EventSystem.Trigger(new OnShowAd()
            {
                Type = AdsType.AdmobInterstitial,
                Place = Place,
                IsFilled = true,
            });
            Debug.Log("InterstitialAd OnAdOpening");
        });
    }

    private void OnAdLoaded(object sender, EventArgs eventArgs)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("InterstitialAd OnAdLoaded");
            State = AdState.Loaded;
        });
    }

    private void OnAdLeavingApplication(object sender, EventArgs eventArgs)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("InterstitialAd OnAdLeavingApplication");
            G.EventSystem.Trigger(new OnClickAd()
            {
                Type = AdsType.AdmobInterstitial,
                Place = Place,
            });
        });
    }

    private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs adFailedToLoadEventArgs)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("InterstitialAd OnadFailedToLoad");
            State = AdState.FailedToLoad;
        });
    }

    private void OnAdClosed(object sender, EventArgs eventArgs)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("InterstitialAd OnAdClosed");
            // Shown ends ProcessShow's wait loop, and it is a state LoadInternal accepts, so the
            // Load call that follows begins fetching the next ad.
            State = AdState.Shown;
            Load();
        });
    }

    private void LoadInternal()
    {
        // Only a state of Loaded, Loading or Showing blocks a new request; a previous failure or a
        // closed ad is retried.
        if (State == AdState.Loaded || State == AdState.Loading || State == AdState.Showing)
        {
            return;
        }

        State = AdState.Loading;

        // Every request uses the Android interstitial unit id from G.AdsSettings.
        var adUnitId = G.AdsSettings.AndroidAdmobInterstitialsAdId;

        // Each load makes a fresh ad object with its own handlers; the one before it is destroyed.
        if (_interstitialAdObject != null)
        {
            _interstitialAdObject.Destroy();
        }
        _interstitialAdObject = new InterstitialAd(adUnitId);

        _interstitialAdObject.OnAdOpening += OnAdOpening;
        _interstitialAdObject.OnAdClosed += OnAdClosed;
        _interstitialAdObject.OnAdFailedToLoad += OnAdFailedToLoad;
        _interstitialAdObject.OnAdLeavingApplication += OnAdLeavingApplication;
        _interstitialAdObject.OnAdLoaded += OnAdLoaded;

        AdRequest request = new AdRequest.Builder()
            .Build();

        _interstitialAdObject.LoadAd(request);
    }

    public override void Load(Action completeAction = null)
    {
        // Runs ProcessLoad on G.Ads so that callers need not be coroutines; completeAction runs
        // once the load succeeds or fails.
        G.Ads.StartCoroutine(ProcessLoad(completeAction));
    }

    public override IEnumerator ProcessLoad(Action completeAction = null)
    {
        LoadInternal();

        // There is no timeout: the loop waits for as long as neither load callback has arrived.
        while (!IsReady())
        {
            yield return null;
        }

        if (completeAction != null)
            completeAction();
    }

    public override void Show(string place = "")
    {
        G.Ads.StartCoroutine(ProcessShow(place));
    }

    public override IEnumerator ProcessShow(string place = "")
    {
        // While another show is running, the request is answered at once with an unfilled event
        // and no ad is shown.
        if (_isShowing)
        {
            G.EventSystem.Trigger(new OnShowAd()
            {
                Type = AdsType.AdmobInterstitial,
                Place = place,
                IsFilled = false,
            });
            yield break;
        }

        _isShowing = true;

        // If an ad is already Loaded, LoadInternal returns at once and this wait ends on its first
        // check.
        yield return G.Ads.StartCoroutine(ProcessLoad());

        if (State == AdState.FailedToLoad)
        {
            _isShowing = false;
            G.EventSystem.Trigger(new OnShowAd()
            {
                Type = AdsType.AdmobInterstitial,
                Place = place,
                IsFilled = false,
            });
            yield break;
        }

        // Setting Showing before the call keeps IsPlaying true and makes LoadInternal refuse new
        // loads while the ad is on screen.
        State = AdState.Showing;
        Place = place;

        _interstitialAdObject.Show();

        // Waits until OnAdClosed sets Shown.
        while (State == AdState.Showing)
        {
            yield return null;
        }

        _isShowing = false;
    }
}
