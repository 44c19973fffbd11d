using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the engine's part for every test, once: the game server stand-in, then the start of the game
/// on a phone that saved the banner switch off and kept a crash report of its last run.
/// </summary>
public static class Host
{
    public static readonly GameServer Server;

    static Host()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        PlayerPrefs.SetInt("BannerEnabled", 0);
        PlayerPrefs.Save();
        new CrashReport();
        var buildSettings = JObject.Parse(Resources.Load<TextAsset>("ClientSettings/BuildSettings.json").text);
        Server = new GameServer((int)buildSettings["ServerPort"], new Dictionary<string, string>
        {
            { "facebook_ad", "30:5" },
            { "facebook_ad_bad", "soon" },
        });
        G.Init();
        Until(() => G.AdsSettings.FacebookNativeAdCacheCount == 5);
    }

    public static void Start()
    {
    }

    public static void Frames(int count)
    {
        for (var i = 0; i < count; ++i)
            Engine.Frame();
    }

    /// <summary>
    /// Runs frames, giving the server time to answer, until the condition holds.
    /// </summary>
    public static void Until(Func<bool> condition)
    {
        for (var i = 0; i < 2000 && condition() == false; ++i)
        {
            Engine.Frame();
            Thread.Sleep(1);
        }
        Assert.True(condition());
    }

    public static List<T> Listen<T>()
    {
        var events = new List<T>();
        G.EventSystem.RegisterListener<T>(events.Add);
        return events;
    }

    /// <summary>
    /// How many requests the server has had, once every reply is in.
    /// </summary>
    public static int Mark()
    {
        Until(() => Net_ST.I.Get_State() == SOCKET_STATE.MSGREADY);
        return Server.Received.Length;
    }

    public static string[] PayAdLogsSince(int mark)
    {
        Mark();
        return Server.Received.Skip(mark).Where(r => r.StartsWith("PAY_AD_LOG")).ToArray();
    }
}
