// Does the engine's part and no more: starts the game server stand-in, boots the game, runs frames,
// shows an interstitial and a rewarded ad, and prints what came back.
using System;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        var buildSettings = JObject.Parse(Resources.Load<TextAsset>("ClientSettings/BuildSettings.json").text);
        using (new GameServer((int)buildSettings["ServerPort"], new Dictionary<string, string> { { "facebook_ad", "30:5" } }))
        {
            G.Init();
            G.EventSystem.RegisterListener<OnShowAd>(e => Console.WriteLine("OnShowAd: " + e.Type + " at " + e.Place + ", filled: " + e.IsFilled));
            RunFrames(50);

            G.Ads.InterstitialAd.Show("example");
            RunFrames(10);

            G.Ads.StartCoroutine(G.Ads.RewardAd.ProcessShow(rewarded => Console.WriteLine("Rewarded: " + rewarded), "example"));
            RunFrames(10);
            // Lets the server answer what is still pending.
            for (var i = 0; i < 500 && Net_ST.I.Get_State() != SOCKET_STATE.MSGREADY; ++i)
                RunFrames(1);

            Console.WriteLine("Facebook native ads from the server: refresh every {0} s, cache {1}",
                G.AdsSettings.FacebookNativeAdRefreshInterval, G.AdsSettings.FacebookNativeAdCacheCount);
            Engine.Quit();
        }
        return 0;
    }

    private static void RunFrames(int count)
    {
        for (var i = 0; i < count; ++i)
        {
            Engine.Frame();
            Thread.Sleep(5);
        }
    }
}
