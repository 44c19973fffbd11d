/*
 * Payloads handed to ScriptEventSystem.Trigger, which routes each one by its exact type to that
 * type's listeners. Ad events carry the AdsType and the place string the caller gave; the two
 * state-changed events carry no data.
 */
using UnityEngine;

/// <summary>
/// Game events, handed out through G.EventSystem.
/// </summary>
public class OnShowAd
{
    public AdsType Type { get; set; }
    public string Place { get; set; }
    public bool IsFilled { get; set; }
}

public class OnClickAd
{
    public AdsType Type { get; set; }
    public string Place { get; set; }
}

public class OnRewardAd
{
    public AdsType Type { get; set; }
    public string Place { get; set; }
}

public class OnBannerAdStateChanged
{
}

public class OnInterstitialAdStateChanged
{
}

public class OnSpendTapjoyCurrency
{
    public string PlacementName { get; set; }
    public int Balance { get; set; }
}

public class OnInternetReachabilityChanged
{
    public NetworkReachability State { get; set; }
}
