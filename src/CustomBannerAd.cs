/*
 * Manages one Google Mobile Ads BannerView whose visibility depends on a reference count and an
 * enable flag. SetViewStateRef raises or lowers _showRefCount; the banner is shown while the count
 * is zero or more and hidden while it is negative, and Hide(time) lowers it for a set period. Each
 * show destroys the previous view and loads a new BannerView at the chosen position, sized from
 * the screen's pixels and dpi. The view is shown once loaded, unless Hide ran during the load.
 * OnShowAd events for native ads switch the banner off when filled, and Show does nothing while
 * G.Ads.FbNativeAd reports any loaded ads.
 */
using System;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

public class CustomBannerAd
{
    public enum AdState
    {
        None,
        Initialized,
        Loading,
        FailedToLoad,
        Loaded,
        Showing,
        Hide,
    }

    private BannerView _bannerAdObject;
    /// <summary>
    /// Starts at 0, which already counts as shown. Two screens that each pass false bring it to -2,
    /// and both must pass true before it reaches 0 again.
    /// </summary>
    private int _showRefCount;
    private AdPosition _bannerShowingPosition;
    private bool _isActive;
    /// <summary>
    /// Lets OnAdLoaded run its first-load branch only once.
    /// </summary>
    private bool _isFirstLoaded;
    /// <summary>
    /// Set as soon as a show starts, before the load finishes, and cleared by Hide. If Hide clears
    /// it during the load, ProcessShow destroys the new view instead of showing it.
    /// </summary>
    private bool _isShowing;
    private bool _isResumeToShow;

    /// <summary>
    /// The Time.time value until which a timed hide lasts.
    /// </summary>
    private float _hideTargetTime;

    public AdState State { get; private set; }

    public bool IsInitialized { get; private set; }

    public string Place { get; private set; }

    public BannerAdPositionType DefaultAdPosition { get; private set; }

    /// <summary>
    /// Starts false, and ProcessShow does nothing until SetEnable(true) is called.
    /// </summary>
    public bool IsEnabled { get; private set; }

    public void SetEnable(bool isEnable)
    {
        // Calls made before Init are ignored, and the flag is not stored.
        if (!IsInitialized)
        {
            return;
        }

        IsEnabled = isEnable;

        if (IsEnabled)
        {
            // Enabling still follows the reference count: a negative count keeps the banner
            // hidden.
            if (_showRefCount >= 0)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
        else
        {
            Hide();
        }
    }

    public void Start()
    {
        if (!IsInitialized)
        {
            return;
        }

        // Only the first call shows the banner, because _isActive stays true afterwards.
        if (!_isActive)
        {
            Show();
        }

        _isActive = true;
    }

    public void ChangeAdPosition(BannerAdPositionType positionType)
    {
        DefaultAdPosition = positionType;
        // A banner that is showing moves; the reference count is left as it was.
        if (_isShowing)
        {
            Show(positionType);
        }
    }

    /// <summary>
    /// The count changes even before Init, so earlier requests are counted, but the banner is shown
    /// or hidden only after Init.
    /// </summary>
    public void SetViewStateRef(bool viewState, BannerAdPositionType positionType = BannerAdPositionType.Default, int height = -1)
    {
        if (viewState)
        {
            _showRefCount++;
        }
        else
        {
            _showRefCount--;
        }
        Debug.Log("bannerRef: " + _showRefCount);

        if (!IsInitialized)
        {
            return;
        }

        if (_showRefCount >= 0)
        {
            Show(positionType, height);
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Overlapping calls extend one hide. At Time.time 10, Hide(3) sets the target to 13 and starts
    /// one coroutine; Hide(2) at 11 moves the target to 15 without a second coroutine, so the count
    /// drops by only one.
    /// </summary>
    public void Hide(float time)
    {
        if (_hideTargetTime > Time.time)
        {
            _hideTargetTime += time;
        }
        else
        {
            _hideTargetTime = Time.time + time;
            G.Ads.StartCoroutine(ProcessHide());
        }
    }

    private IEnumerator ProcessHide()
    {
        SetViewStateRef(false);
        // Checked once per frame until the target time has passed, then the count is restored.
        while (_hideTargetTime >= Time.time)
        {
            yield return null;
        }
        SetViewStateRef(true);
    }

    public void Init()
    {
        if (IsInitialized)
        {
            return;
        }

        IsInitialized = true;
        State = AdState.Initialized;
        DefaultAdPosition = G.AdsSettings.BannerAdPositionType;
        _isActive = false;
        _isFirstLoaded = false;
        // Lets native-ad show results switch the banner on or off.
        G.EventSystem.RegisterListener<OnShowAd>(OnShowAd);
    }

    private AdPosition GetAdPosition(BannerAdPositionType positionType)
    {
        // Default resolves through DefaultAdPosition; any value other than Bottom maps to Top.
        if (positionType == BannerAdPositionType.Default)
        {
            if (DefaultAdPosition == BannerAdPositionType.Bottom)
                return AdPosition.Bottom;
            return AdPosition.Top;
        }
        else
        {
            if (positionType == BannerAdPositionType.Bottom)
                return AdPosition.Bottom;
            return AdPosition.Top;
        }
    }

    private void OnShowAd(OnShowAd e)
    {
        // A filled native ad disables the banner, and an unfilled one enables it again.
        if (e.Type == AdsType.Native)
        {
            SetEnable(!e.IsFilled);
        }
    }

    private void Load(BannerAdPositionType positionType = BannerAdPositionType.Default, int height = -1)
    {
        // Only a load in progress blocks; in any other state a new view is created, replacing the
        // field's reference.
        if (State == AdState.Loading)
        {
            Debug.Log("Skip loading, BannerAd is already loading");
            return;
        }

        State = AdState.Loading;

        var adUnitId = G.AdsSettings.AndroidAdmobBannerAdId;

        // A height of -1 means the height is picked from the screen size.
        var bannerSize = new AdSize(CalculateBannerWidth(), height == -1 ? CalculateBannerHeight(): height);

        _bannerAdObject = new BannerView(adUnitId, bannerSize, GetAdPosition(positionType));

        _bannerAdObject.OnAdLoaded += OnAdLoaded;
        _bannerAdObject.OnAdFailedToLoad += OnAdFailedToLoad;
        _bannerAdObject.OnAdOpening += OnAdOpening;
        _bannerAdObject.OnAdClosed += OnAdClosed;
        _bannerAdObject.OnAdLeavingApplication += OnAdLeavingApplication;

        AdRequest request = new AdRequest.Builder()
            .Build();

        _bannerAdObject.LoadAd(request);

        if (BuildSettings.Build == BuildType.Test)
        {
            Debug.Log("ASNDLK2nklsad: Load");
        }
    }

    private int CalculateBannerWidth()
    {
        if (BuildSettings.Build == BuildType.Test)
        {
            Debug.Log(string.Format("ASNDLK2nklsad: width: {0}", Screen.width));
            Debug.Log(string.Format("ASNDLK2nklsad: dpi: {0}", Screen.dpi));
        }
        // Pixels to density-independent units: 1080 px at 480 dpi gives 1080/3 = 360. Below 80 dpi,
        // or an unknown dpi of 0, the pixels are taken as they are.
        return Screen.width / Math.Max(1, Mathf.RoundToInt(Screen.dpi / 160f));
    }

    private int CalculateBannerHeight()
    {
        if (BuildSettings.Build == BuildType.Test)
        {
            Debug.Log(string.Format("ASNDLK2nklsad: dpi: {0}", Screen.dpi));
        }
        // For a screen 1920 px tall at 480 dpi: 480/160 rounds to 3, and 1920/3 = 640, which falls
        // in the 401 to 800 band, so the height is 50.
        var height = Screen.height / Math.Max(1, Mathf.RoundToInt(Screen.dpi / 160f));
        if (height <= 400)
        {
            return 32;
        }
        else if (height <= 800)
        {
            return 50;
        }
        else
        {
            return 90;
        }
    }

    /// <summary>
    /// On the first successful load Start runs, provided _isActive is already set; _isFirstLoaded
    /// then blocks this branch for later loads.
    /// </summary>
    private void OnAdLoaded(object sender, EventArgs e)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("BannerAd OnAdLoaded");
            State = AdState.Loaded;
            if (!_isFirstLoaded)
            {
                if (_isActive)
                {
                    Start();
                }

                _isFirstLoaded = true;
            }
            if (BuildSettings.Build == BuildType.Test)
            {
                Debug.Log("ASNDLK2nklsad: OnAdLoaded");
            }
        });
    }

    private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            Debug.Log("BannerAd OnadFailedToLoad");
            State = AdState.FailedToLoad;
        });
    }

    private void OnAdOpening(object sender, EventArgs e)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            G.EventSystem.Trigger(new OnShowAd()
            {
                Type = AdsType.Banner,
                Place = Place,
                IsFilled = true,
            });
            Debug.Log("BannerAd OnAdOpening");
        });
    }

    private void OnAdClosed(object sender, EventArgs e)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            // The user came back from the banner's page; the view is still up, so State stays.
            Debug.Log("BannerAd OnAdClosed");
        });
    }

    private void OnAdLeavingApplication(object sender, EventArgs e)
    {
        G.App.ExecuteOnMainThread(() =>
        {
            G.EventSystem.Trigger(new OnClickAd()
            {
                Type = AdsType.Banner,
                Place = Place,
            });
            Debug.Log("BannerAd OnAdLeavingApplication");
        });
    }

    private void Show(BannerAdPositionType positionType = BannerAdPositionType.Default, int height = -1)
    {
        // While any native ad is loaded, show requests are dropped and the count and flags stay as
        // they are.
        if (G.Ads.FbNativeAd.LoadedAdCount > 0)
        {
            return;
        }
        G.Ads.StartCoroutine(ProcessShow(positionType, height));
    } 

    private IEnumerator ProcessShow(BannerAdPositionType positionType = BannerAdPositionType.Default, int height = -1)
    {
        if (BuildSettings.Build == BuildType.Test)
        {
            Debug.Log("ASNDLK2nklsad: StartShow()");
        }

        // When disabled it returns before touching _isShowing, so a later Hide call has nothing to
        // undo.
        if (!IsEnabled)
        {
            yield break;
        }

        var targetAdPosition = GetAdPosition(positionType);
        // A banner already shown at the same resolved position is left alone; a different position
        // rebuilds the view.
        if (_isShowing && _bannerShowingPosition == targetAdPosition)
        {
            yield break;
        }
        _isShowing = true;

        // An old view still showing, loading or failed is destroyed before a new one is made.
        if (State == AdState.Showing || State == AdState.Loading || State == AdState.FailedToLoad)
        {
            _bannerAdObject.Destroy();
            State = AdState.Initialized;
        }

        Load(positionType, height);
        // Waits once per frame for OnAdLoaded or OnAdFailedToLoad to change State.
        while (State == AdState.Loading)
        {
            yield return null;
        }

        // On failure nothing is shown and _isShowing keeps its value.
        if (State == AdState.FailedToLoad)
        {
            yield break;
        }

        if (BuildSettings.Build == BuildType.Test)
        {
            Debug.Log("ASNDLK2nklsad: Show()");
        }
        
        // Hide ran during the load wait, so the new view is destroyed rather than shown.
        if (!_isShowing)
        {
            _bannerAdObject.Destroy();
            State = AdState.Hide;
        }
        else
        {
            _bannerAdObject.Show();
            _bannerShowingPosition = targetAdPosition;
            State = AdState.Showing;
        }
    }

    private void Hide()
    {
        // Does nothing unless a show has begun. The view is destroyed rather than hidden, so the
        // next show loads a new one.
        if (!_isShowing)
        {
            return;
        }
        if (BuildSettings.Build == BuildType.Test)
        {
            Debug.Log("ASNDLK2nklsad: Hide()");
        }
        if (_bannerAdObject != null)
        {
            _bannerAdObject.Destroy();
            State = AdState.Hide;
            _isShowing = false;
        }
    }

    /// <summary>
    /// Pause and Resume just turn the enable flag off and on, and Resume shows the banner again if
    /// the count allows it.
    /// </summary>
    public void Pause()
    {
        SetEnable(false);
    }

    public void Resume()
    {
        SetEnable(true);
    }
}
