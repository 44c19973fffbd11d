// Stand-in for the Google Mobile Ads SDK: an ad loads from any ad unit id but an empty one, and Show
// plays what the simulated user does. Callbacks fire at once on the caller's thread; it prints what
// it shows.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// What the user does with an ad; set by the host.
    /// </summary>
    public static class SimulatedUser
    {
        public static bool WatchesToEnd = true;
        public static bool Clicks;
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }

    public enum AdPosition
    {
        Top,
        Bottom,
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// Reward here carries no type or amount, unlike the real SDK's Reward.
    /// </summary>
    public class Reward : EventArgs
    {
    }

    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected void Load(string adUnitId)
        {
            if (string.IsNullOrEmpty(adUnitId))
            {
                Console.WriteLine("GoogleMobileAds: no ad, the ad unit id is empty");
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "the ad unit id is empty" });
            }
            else
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Opens the ad, lets the user see it, then closes it.
        /// </summary>
        protected void Play(string what, Action whileOpen)
        {
            Console.WriteLine("GoogleMobileAds: " + what + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            whileOpen();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected void Click()
        {
            if (SimulatedUser.Clicks)
                OnAdLeavingApplication?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd : Ad
    {
        private readonly string _adUnitId;

        public InterstitialAd(string adUnitId)
        {
            _adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // The request is ignored here, while the real SDK sends its targeting with the load.
            Load(_adUnitId);
        }

        public void Show()
        {
            Play("interstitial", Click);
        }

        /// <summary>
        /// Does nothing in this stub, whereas the real SDK releases the interstitial's resources.
        /// </summary>
        public void Destroy()
        {
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load(adUnitId);
        }

        public void Show()
        {
            Play("rewarded video", () =>
            {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                if (SimulatedUser.WatchesToEnd)
                    OnAdRewarded?.Invoke(this, new Reward());
            });
        }
    }

    public class BannerView : Ad
    {
        /// <summary>
        /// The banners on screen.
        /// </summary>
        public static readonly List<BannerView> Showing = new List<BannerView>();

        private readonly string _adUnitId;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            _adUnitId = adUnitId;
            Size = size;
            Position = position;
        }

        public AdSize Size { get; private set; }

        public AdPosition Position { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Load(_adUnitId);
        }

        public void Show()
        {
            Console.WriteLine("GoogleMobileAds: banner " + Size.Width + "x" + Size.Height + " shown at " + Position);
            Showing.Add(this);
        }

        /// <summary>
        /// The user taps the banner, sees its page and comes back.
        /// </summary>
        public void Tap()
        {
            Play("banner page", Click);
        }

        public void Destroy()
        {
            Showing.Remove(this);
        }
    }
}
