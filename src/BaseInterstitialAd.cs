/*
 * Abstract contract for interstitial providers: Init, three state queries, and Load and Show, each
 * paired with a coroutine form; only subclasses can set IsInitialized.
 */
using System;
using System.Collections;

public abstract class BaseInterstitialAd
{
    public bool IsInitialized { get; protected set; }

    public abstract void Init();
    public abstract bool IsAvailable();
    public abstract bool IsReady();
    public abstract bool IsPlaying();
    public abstract void Load(Action completeAction = null);
    public abstract IEnumerator ProcessLoad(Action completeAction = null);
    public abstract void Show(string place = "");
    public abstract IEnumerator ProcessShow(string place = "");
}
