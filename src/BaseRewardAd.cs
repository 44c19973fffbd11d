/*
 * Abstract contract for rewarded-video providers: Init, state queries, Load, and coroutine forms
 * of loading and of showing with a bool callback.
 */
using System;
using System.Collections;

public abstract class BaseRewardAd
{
    public abstract void Init();
    public abstract bool IsAvailable();
    public abstract bool IsReady();
    public abstract bool IsPlaying();
    public abstract void Load();
    public abstract IEnumerator ProcessLoad();
    public abstract IEnumerator ProcessShow(Action<bool> rewardedAction, string place = "");
}
