/// <summary>
/// Only records that it has been initialized, as CustomAdColonyAd does.
/// </summary>
public class CustomUnityAds
{
    public bool IsInitialized { get; private set; }

    public void Init()
    {
        if (IsInitialized)
        {
            return;
        }

        IsInitialized = true;
    }
}
