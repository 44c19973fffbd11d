/*
 * Drives one Vungle rewarded placement. Init subscribes to the SDK's Loaded, Started and Finished
 * callbacks, each of which ignores other placements and runs its work on the main thread through
 * G.App, and then starts a load. ProcessShow waits for the load, plays the ad, and waits until the
 * Finished callback moves State out of Showing. That callback reports the result, raises
 * OnRewardAd on a completed view and starts the next load. State is the shared record that the
 * callbacks write and the coroutines poll.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Rewarded video on a Vungle placement, in the shape of AdmobRewardAd. The result callback fires
/// once: true when the view was completed, false when it was not, or on failure.
/// </summary>
public class VungleRewardAd : BaseRewardAd
{
    /// <summary>
    /// Held only between Play and the Finished callback, and cleared after one call, so a repeated
    /// Finished cannot answer twice.
    /// </summary>
    private Action<bool> _rewardedAction;
    private string _placementId;
    /// <summary>
    /// Covers the whole load-and-play span of ProcessShow, which State alone does not guard while a
    /// load is running.
    /// </summary>
    private bool _isShowing;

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

    public AdState State { get; protected set; }

    public bool IsInitialized { get; protected set; }

    /// <summary>
    /// The place of the current show, read by the Started and Finished callbacks because those
    /// callbacks receive only the placement id.
    /// </summary>
    public string Place { get; protected set; }

    public override void Init()
    {
        if (IsInitialized)
        {
            return;
        }

        IsInitialized = true;
        State = AdState.Initialized;
        _placementId = G.AdsSettings.AndroidVungleRewardAdId;

        // The IsInitialized guard keeps these subscriptions to one each; a second subscription
        // would run every callback twice.
        Vungle.Loaded += OnAdLoaded;
        Vungle.Started += OnAdStarted;
        Vungle.Finished += OnAdFinished;

        Load();
    }

    public override bool IsAvailable()
    {
        return State == AdState.Loaded;
    }

    public override bool IsReady()
    {
        // FailedToLoad counts as ready so that ProcessLoad stops waiting on a failure; ProcessShow
        // then checks which of the two states it got.
        return State == AdState.Loaded || State == AdState.FailedToLoad;
    }

    public override bool IsPlaying()
    {
        return State == AdState.Showing;
    }

    private void OnAdLoaded(string placementId, bool isLoaded)
    {
        if (placementId != _placementId)
            return;

        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("VungleRewardAd loaded: " + isLoaded);
            // State is written only on the main thread, the same thread the polling coroutines
            // read it from.
            State = isLoaded ? AdState.Loaded : AdState.FailedToLoad;
        });
    }

    private void OnAdStarted(string placementId)
    {
        if (placementId != _placementId)
            return;

        G.App.ExecuteOnMainThread(() =>
        {
            G.EventSystem.Trigger(new OnShowAd()
            {
                Type = AdsType.VungleRewardVideo,
                Place = Place,
                IsFilled = true,
            });
        });
    }

    private void OnAdFinished(string placementId, bool isCompletedView)
    {
        if (placementId != _placementId)
            return;

        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("VungleRewardAd finished, completed view: " + isCompletedView);
            // Leaving Showing releases the wait loop in ProcessShow. Shown is neither Loaded nor
            // Loading, so the Load call below goes ahead.
            State = AdState.Shown;
            if (_rewardedAction != null)
            {
                _rewardedAction(isCompletedView);
                _rewardedAction = null;
            }
            if (isCompletedView)
            {
                G.EventSystem.Trigger(new OnRewardAd()
                {
                    Type = AdsType.VungleRewardVideo,
                    Place = Place,
                });
            }
            Load();
        });
    }

    public override void Load()
    {
        // Skips when a load is running or has finished. From Initialized, FailedToLoad or Shown it
        // starts a new load, so a failed load is retried on the next call.
        if (State == AdState.Loaded || State == AdState.Loading)
        {
            return;
        }

        State = AdState.Loading;
        Vungle.Load(_placementId);
    }

    public override IEnumerator ProcessLoad()
    {
        Load();

        // There is no timeout, so this keeps waiting for as long as the SDK does not answer
        // Loaded.
        while (!IsReady())
        {
            yield return null;
        }
    }

    public override IEnumerator ProcessShow(Action<bool> rewardedAction, string place = "")
    {
        if (Application.isEditor)
        {
            // In the editor, the callback gets false at once and no event is raised.
            rewardedAction(false);
            yield break;
        }

        // A show requested while another one is loading or playing answers false with an unfilled
        // OnShowAd and leaves the running show alone.
        if (_isShowing)
        {
            rewardedAction(false);
            G.EventSystem.Trigger(new OnShowAd()
            {
                Type = AdsType.VungleRewardVideo,
                Place = place,
                IsFilled = false,
            });
            yield break;
        }

        _isShowing = true;

        // Runs the load as a nested coroutine on G.Ads and resumes once State is Loaded or
        // FailedToLoad.
        yield return G.Ads.StartCoroutine(ProcessLoad());

        if (State == AdState.FailedToLoad)
        {
            // Clearing the flag lets a later show retry, and that retry starts a fresh load
            // because State is FailedToLoad.
            _isShowing = false;
            rewardedAction(false);
            G.EventSystem.Trigger(new OnShowAd()
            {
                Type = AdsType.VungleRewardVideo,
                Place = place,
                IsFilled = false,
            });
            yield break;
        }

        _rewardedAction = rewardedAction;
        Place = place;
        // Set before Play so the callbacks find Place and _rewardedAction. The filled OnShowAd
        // comes from the Started callback, not from this method.
        State = AdState.Showing;
        Vungle.Play(_placementId);

        while (State == AdState.Showing)
        {
            yield return null;
        }

        // Reached once Finished has run, and by then the next load has already been started.
        _isShowing = false;
    }
}
