using System;
using System.Collections;

/// <summary>
/// Holds the interstitial slot when interstitials are off: it never has an ad, and every show reports
/// an unfilled show, as AdmobInterstitialAd does when it has no ad.
/// </summary>
public class EmptyInterstitialAd : BaseInterstitialAd
{
    public override void Init()
    {
        IsInitialized = true;
    }

    public override bool IsAvailable()
    {
        return false;
    }

    public override bool IsReady()
    {
        return true;
    }

    public override bool IsPlaying()
    {
        return false;
    }

    public override void Load(Action completeAction = null)
    {
        if (completeAction != null)
            completeAction();
    }

    public override IEnumerator ProcessLoad(Action completeAction = null)
    {
        Load(completeAction);
        yield break;
    }

    public override void Show(string place = "")
    {
        G.EventSystem.Trigger(new OnShowAd()
        {
            Type = AdsType.AdmobInterstitial,
            Place = place,
            IsFilled = false,
        });
    }

    public override IEnumerator ProcessShow(string place = "")
    {
        Show(place);
        yield break;
    }
}
