// Stand-in for the Vungle SDK: placements load from any id but an empty one, and a play is watched
// by the simulated user. Callbacks fire at once on the caller's thread; it prints what it does.
using System;

public static class Vungle
{
    /// <summary>
    /// Whether the user watches a video to the end; set by the host.
    /// </summary>
    public static bool UserWatchesToEnd = true;

    public static event Action<string, bool> Loaded;
    public static event Action<string> Started;
    public static event Action<string, bool> Finished;

    public static bool IsPaused { get; private set; }

    public static void Init(string appId)
    {
        Console.WriteLine("Vungle: initialized for " + appId);
    }

    public static void Load(string placementId)
    {
        Loaded?.Invoke(placementId, !string.IsNullOrEmpty(placementId));
    }

    public static void Play(string placementId)
    {
        Console.WriteLine("Vungle: playing " + placementId);
        Started?.Invoke(placementId);
        Finished?.Invoke(placementId, UserWatchesToEnd);
    }

    public static void Pause()
    {
        IsPaused = true;
        Console.WriteLine("Vungle: paused");
    }

    public static void Resume()
    {
        IsPaused = false;
        Console.WriteLine("Vungle: resumed");
    }
}
