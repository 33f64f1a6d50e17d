// Stand-in for the IronSource ads SDK (IronSource, IronSourceEvents, IronSourceAdUnits, banner size
// and position, IronSourceError, IronSourcePlacement): no network and no real ads. It records the
// initialised units, raises the SDK's events as the SDK would and logs one line per call.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo", INTERSTITIAL = "interstitial", BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize SMART = new IronSourceBannerSize();
}

public enum IronSourceBannerPosition { TOP, BOTTOM }

public class IronSourceError { }

public class IronSourcePlacement { }

public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent, onBannerAdClickedEvent, onBannerAdScreenPresentedEvent,
        onBannerAdScreenDismissedEvent, onBannerAdLeftApplicationEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent, onInterstitialAdLoadFailedEvent,
        onInterstitialAdShowFailedEvent, onRewardedVideoAdShowFailedEvent;
    public static event Action onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent,
        onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;

    internal static void BannerLoaded() => onBannerAdLoadedEvent?.Invoke();
    internal static void InterstitialOpened() => onInterstitialAdOpenedEvent?.Invoke();
    internal static void InterstitialClosed() => onInterstitialAdClosedEvent?.Invoke();
    internal static void InterstitialShowFailed(IronSourceError e) => onInterstitialAdShowFailedEvent?.Invoke(e);
    internal static void RewardedOpened() => onRewardedVideoAdOpenedEvent?.Invoke();
    internal static void Rewarded(IronSourcePlacement p) => onRewardedVideoAdRewardedEvent?.Invoke(p);
    internal static void RewardedClosed() => onRewardedVideoAdClosedEvent?.Invoke();
    internal static void RewardedShowFailed(IronSourceError e) => onRewardedVideoAdShowFailedEvent?.Invoke(e);
}

public class IronSource
{
    public static IronSource Agent { get; private set; } = new IronSource();

    /// <summary>Stand-in only: a fresh agent with nothing initialised, for a new run.</summary>
    public static void Reset() => Agent = new IronSource();

    private readonly HashSet<string> _units = new HashSet<string>();
    private bool _interstitialReady;
    public int InterstitialsShown { get; private set; }

    private static void Log(string line) => Debug.Log("[IronSource] " + line);

    public void init(string appKey, string[] adUnits)
    {
        // The appKey is ignored, and any listed unit counts as ready at once.
        _units.UnionWith(adUnits);
        Log("init " + string.Join(",", adUnits));
    }

    public void onApplicationPause(bool isPaused) => Log("onApplicationPause " + isPaused);

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        Log("loadBanner " + position);
        IronSourceEvents.BannerLoaded();
    }

    public void displayBanner() => Log("displayBanner");

    public void loadInterstitial()
    {
        Log("loadInterstitial");
        // Loading succeeds at once and raises no event, whereas the real SDK loads over the
        // network and may fail.
        _interstitialReady = true;
    }

    public bool isInterstitialReady()
    {
        Log("isInterstitialReady " + _interstitialReady);
        return _interstitialReady;
    }

    public void showInterstitial()
    {
        Log("showInterstitial");
        if (!_interstitialReady)
        {
            IronSourceEvents.InterstitialShowFailed(new IronSourceError());
            return;
        }
        _interstitialReady = false;
        InterstitialsShown++;
        IronSourceEvents.InterstitialOpened();
        IronSourceEvents.InterstitialClosed();
    }

    public bool isRewardedVideoAvailable()
    {
        bool available = _units.Contains(IronSourceAdUnits.REWARDED_VIDEO);
        Log("isRewardedVideoAvailable " + available);
        return available;
    }

    public void showRewardedVideo()
    {
        Log("showRewardedVideo");
        // A rewarded video is available whenever its unit was initialised, and it never runs out.
        // The show then raises opened, rewarded and closed one after another, with no delay.
        if (!_units.Contains(IronSourceAdUnits.REWARDED_VIDEO))
        {
            IronSourceEvents.RewardedShowFailed(new IronSourceError());
            return;
        }
        IronSourceEvents.RewardedOpened();
        IronSourceEvents.Rewarded(new IronSourcePlacement());
        IronSourceEvents.RewardedClosed();
    }
}
