using System.Collections;
using System.Collections.Generic;
using AudienceNetwork;
using UnityEngine;

/// <summary>
/// Keeps a cache of loaded Facebook native ads, filled one ad at a time by a coroutine on G.Ads. The
/// intervals and the cache size are read at each step, so values from the server apply.
/// </summary>
public class CustomFbNativeAd
{
    private readonly List<NativeAd> _loadedAds = new List<NativeAd>();
    private bool _isInitialized;

    public int LoadedAdCount
    {
        get { return _loadedAds.Count; }
    }

    public void Init()
    {
        if (_isInitialized)
        {
            return;
        }

        _isInitialized = true;
        G.Ads.StartCoroutine(ProcessLoad());
    }

    private IEnumerator ProcessLoad()
    {
        while (true)
        {
            float waitTime;
            if (_loadedAds.Count < G.AdsSettings.FacebookNativeAdCacheCount)
            {
                var nativeAd = new NativeAd(G.AdsSettings.AndroidFacebookNativeAdPlacementId);
                bool? isLoaded = null;
                nativeAd.NativeAdDidLoad = () => isLoaded = true;
                nativeAd.NativeAdDidFailWithError = error =>
                {
                    Debug.Log("FbNativeAd failed to load: " + error);
                    isLoaded = false;
                };
                nativeAd.LoadAd();
                while (isLoaded == null)
                {
                    yield return null;
                }

                if (isLoaded == true)
                {
                    _loadedAds.Add(nativeAd);
                    continue;
                }
                waitTime = G.AdsSettings.FacebookNativeAdFailRefreshInterval;
            }
            else
            {
                waitTime = G.AdsSettings.FacebookNativeAdRefreshInterval;
            }

            var targetTime = Time.time + waitTime;
            while (Time.time < targetTime)
            {
                yield return null;
            }
        }
    }
}
