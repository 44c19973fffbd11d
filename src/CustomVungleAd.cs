/// <summary>
/// The Vungle SDK for the Linevungle publisher: started once, paused and resumed with the app.
/// </summary>
public class CustomVungleAd
{
    public bool IsInitialized { get; private set; }

    public void Init()
    {
        if (IsInitialized)
        {
            return;
        }

        IsInitialized = true;
        Vungle.Init(G.AdsSettings.AndroidVungleId);
    }

    public void Pause()
    {
        Vungle.Pause();
    }

    public void Resume()
    {
        Vungle.Resume();
    }
}
