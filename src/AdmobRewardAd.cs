/*
 * Drives the RewardBasedVideoAd.Instance object through the same Loading, Loaded and Showing
 * states as the interstitial, adding a reward outcome. Init subscribes the SDK handlers and loads
 * only if no instance has loaded yet, which it checks with the static _globalAdUnitId. ProcessShow
 * waits for a load, stores the caller's callback, shows the ad and then waits until State leaves
 * Showing. The callback receives true from OnAdRewarded, or false on a close with no reward, in
 * the editor, while busy, or after a failed load. It is cleared after its first call.
 */
using System;
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobRewardAd : BaseRewardAd
{
    /// <summary>
    /// Holds the caller's callback only while an ad is on screen; whichever of OnAdRewarded or
    /// OnAdClosed runs first calls it and clears it, so one show calls it at most once.
    /// </summary>
    private Action<bool> _rewardedAction;
    private string _androidAdUnitId;
    private string _iosAdUnitId;
    private RewardBasedVideoAd _rewardVideoAdObject;
    private string _currentAdUnitId;
    private bool _isShowing;

    /// <summary>
    /// The last unit id that any instance passed to LoadAd. Init skips its own load when this is
    /// set, and OnAdClosed reloads only when it still equals this instance's _currentAdUnitId.
    /// </summary>
    private static string _globalAdUnitId;

    public enum AdState
    {
        None,
        Initialized,
        Loading,
        FailedToLoad,
        Loaded,
        Showing,
        Shown,
        /// <summary>
        /// Set by OnAdRewarded; OnAdClosed keeps it instead of overwriting it with Shown. Like
        /// Shown, it ends the show wait and permits a new Load.
        /// </summary>
        Rewarded,
    }

    public AdState State { get; protected set; }

    public bool IsInitialized { get; protected set; }

    public string Place { get; protected set; }

    public override void Init()
    {
        if (IsInitialized)
        {
            return;
        }

        IsInitialized = true;

        _androidAdUnitId = G.AdsSettings.AndroidAdmobRewardAdId;
        _iosAdUnitId = G.AdsSettings.IosAdmobRewardAdId;

        // Only Test builds write the configured unit ids to the log.
        if (BuildSettings.Build == BuildType.Test)
        {
            Debug.Log("AndroidAdUnitId: " + _androidAdUnitId);
            Debug.Log("IosAdUnitId: " + _iosAdUnitId);
        }

        _rewardVideoAdObject = RewardBasedVideoAd.Instance;
        _rewardVideoAdObject.OnAdClosed += OnAdClosed;
        _rewardVideoAdObject.OnAdFailedToLoad += OnAdFailedToLoad;
        _rewardVideoAdObject.OnAdLeavingApplication += OnAdLeavingApplication;
        _rewardVideoAdObject.OnAdLoaded += OnAdLoaded;
        _rewardVideoAdObject.OnAdOpening += OnAdOpening;
        _rewardVideoAdObject.OnAdRewarded += OnAdRewarded;
        _rewardVideoAdObject.OnAdStarted += OnAdStarted;

        State = AdState.Initialized;
        if (String.IsNullOrEmpty(_globalAdUnitId))
        {
            Load();
        }
    }

    public override bool IsAvailable()
    {
        return State == AdState.Loaded;
    }

    public override bool IsReady()
    {
        return State == AdState.Loaded || State == AdState.FailedToLoad;
    }

    public override bool IsPlaying()
    {
        return State == AdState.Showing;
    }

    /// <summary>
    /// Only logs, and does so without going through the main-thread dispatch.
    /// </summary>
    private void OnAdStarted(object sender, EventArgs eventArgs)
    {
        Debug.Log("RewardVideoAd OnAdStarted");
    }

    private void OnAdRewarded(object sender, Reward reward)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("RewardVideoAd OnAdRewarded");
            // Leaving Showing here lets ProcessShow finish even before the close callback arrives.
            State = AdState.Rewarded;
            if (_rewardedAction != null)
            {
                _rewardedAction(true);
                _rewardedAction = null;
            }
            G.EventSystem.Trigger(new OnRewardAd()
            {
                Type = AdsType.AdmobRewardVideo,
                Place = Place,
            });
        });
    }

    private void OnAdOpening(object sender, EventArgs eventArgs)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("RewardVideoAd OnAdOpening");
            G.EventSystem.Trigger(new OnShowAd()
            {
                Type = AdsType.AdmobRewardVideo,
                Place = Place,
                IsFilled = true,
            });
        });
    }

    private void OnAdLoaded(object sender, EventArgs eventArgs)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("RewardVideoAd OnAdLoaded");
            State = AdState.Loaded;
        });
    }

    private void OnAdLeavingApplication(object sender, EventArgs eventArgs)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("RewardVideoAd OnAdLeavingApplication");
            G.EventSystem.Trigger(new OnClickAd()
            {
                Type = AdsType.AdmobRewardVideo,
                Place = Place,
            });
        });
    }

    private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs adFailedToLoadEventArgs)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("RewardVideoAd OnAdFailedToLoad: " + adFailedToLoadEventArgs.Message);
            State = AdState.FailedToLoad;
        });
    }

    private void OnAdClosed(object sender, EventArgs eventArgs)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("RewardVideoAd OnAdClosed");
            // The check keeps Rewarded, so a close that follows a reward does not hide that the
            // reward was given.
            if (State != AdState.Rewarded)
            {
                State = AdState.Shown;
            }

            // If the callback is still set here, no reward came before the close, so the caller is
            // told false.
            if (_rewardedAction != null)
            {
                _rewardedAction(false);
                _rewardedAction = null;
            }
            // The reload happens only when no other unit id has been loaded since this instance's
            // own request.
            if (_currentAdUnitId == _globalAdUnitId)
            {
                Load();
            }
        });
    }

    public override void Load()
    {
        // Only a state of Loaded or Loading is skipped; every other state, Showing included, sends
        // a new request.
        if (State == AdState.Loaded || State == AdState.Loading)
        {
            return;
        }

        State = AdState.Loading;
        // Requests always use the Android id; _iosAdUnitId is only read for logging.
        var adUnitId = _androidAdUnitId;
        AdRequest request = new AdRequest.Builder()
            .Build();
        _rewardVideoAdObject.LoadAd(request, adUnitId);
        _globalAdUnitId = adUnitId;
        _currentAdUnitId = adUnitId;
    }

    public override IEnumerator ProcessLoad()
    {
        Load();

        while (!IsReady())
        {
            yield return null;
        }
    }

    public override IEnumerator ProcessShow(Action<bool> rewardedAction, string place = "")
    {
        // In the editor the caller gets false at once, and no event is raised.
        if (Application.isEditor)
        {
            rewardedAction(false);
            yield break;
        }

        // A show already running answers this request with false and an unfilled event.
        if (_isShowing)
        {
            rewardedAction(false);
            G.EventSystem.Trigger(new OnShowAd()
            {
                Type = AdsType.AdmobRewardVideo,
                Place = place,
                IsFilled = false,
            });
            yield break;
        }

        _isShowing = true;

        yield return G.Ads.StartCoroutine(ProcessLoad());

        // After ProcessLoad the state is either Loaded or FailedToLoad, so only the failure needs
        // a check.
        if (State == AdState.FailedToLoad)
        {
            _isShowing = false;
            rewardedAction(false);
            G.EventSystem.Trigger(new OnShowAd()
            {
                Type = AdsType.AdmobRewardVideo,
                Place = place,
                IsFilled = false,
            });
            yield break;
        }

        // The callback is stored before Show, so the reward and close handlers can find it.
        _rewardedAction = rewardedAction;
        Place = place;
        _rewardVideoAdObject.Show();
        // The loop below waits until OnAdRewarded sets Rewarded or OnAdClosed sets Shown.
        State = AdState.Showing;

        while (State == AdState.Showing)
        {
            yield return null;
        }

        _isShowing = false;
    }
}
