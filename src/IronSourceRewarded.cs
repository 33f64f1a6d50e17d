/*
 * Provides the watch-an-ad-to-continue flow, backed either by rewarded videos or by interstitials
 * depending on the serialized type. Start subscribes only to the event set of the chosen type, and
 * OnDestroy removes that same set. Callers check Available and then call ShowRewarded. Gameplay is
 * paused through Time.timeScale while the ad is open, resumed when it closes or fails, and the
 * continue is granted through the game manager. In interstitial mode, a failed load is retried
 * from Update after a short delay once the network is reachable.
 */
using System;
using UnityEngine;

public class IronSourceRewarded : SingletonMonobeh<IronSourceRewarded>
{
    [SerializeField]
    private RewardedType _rewardedType;

    /// <summary>
    /// The init component reads this in its Start to decide whether to register the interstitial ad
    /// unit.
    /// </summary>
    public bool NeedInterstitial => _rewardedType == RewardedType.Interstitial;

    void Start()
    {
        if (_rewardedType == RewardedType.Interstitial)
        {
            IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
            IronSource.Agent.loadInterstitial();
        }
        else
        {
            IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        }

    }

    private InterstitialStatus _interstitialStatus = new InterstitialStatus();
    /// <summary>
    /// Seconds to wait after a failed interstitial load before retrying.
    /// </summary>
    private int _timeToReinit = 3;
    /// <summary>
    /// Set while an interstitial shown by ShowRewarded is open; other interstitials share its events.
    /// </summary>
    private bool _continueRequested;
    void Update()
    {
        if (_interstitialStatus.failed)
        {
            // With the 3 second delay, a load that failed at time T is retried on the first frame
            // later than T plus 3 seconds while the internet is reachable. While offline, the
            // retry waits until reachability returns.
            if((DateTime.Now -  _interstitialStatus.time).TotalSeconds > _timeToReinit && Application.internetReachability != NetworkReachability.NotReachable)
            {
                // Clearing the flag before loading gives one retry per failure; another failure
                // sets it again through the load-failed handler.
                _interstitialStatus.failed = false;
                IronSource.Agent.loadInterstitial();
            }
        }
    }
    void InterstitialAdOpenedEvent()
    {
        Time.timeScale = 0;
    }

    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        _interstitialStatus.time = DateTime.Now;
        _interstitialStatus.failed = true;
    }

    void InterstitialAdClosedEvent()
    {
        // In interstitial mode, closing an ad shown for a continue counts as the reward. The next
        // ad is requested before the continue is granted.
        Time.timeScale = 1f;
        IronSource.Agent.loadInterstitial();
        if (_continueRequested)
        {
            _continueRequested = false;
            SingletonMonobeh<GameManager>.Instance.OnContinueSuccess();
        }
    }

    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
        Time.timeScale = 1f;
        // Clearing the request on a failed show means a later close of a different interstitial
        // does not grant the continue.
        _continueRequested = false;
        IronSource.Agent.loadInterstitial();
        
    }

    void RewardedVideoAdOpenedEvent()
    {
        Time.timeScale = 0;
    }
    void RewardedVideoAdClosedEvent()
    {
        Time.timeScale = 1;
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        // In video mode the continue is granted on the rewarded event, independently of the close
        // event, which only resumes time.
        SingletonMonobeh<GameManager>.Instance.OnContinueSuccess();
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Time.timeScale = 1;

    }

    void OnDestroy()
    {
        if(_rewardedType == RewardedType.Interstitial)
        {
            IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailedEvent;
        }
        else
        {
            IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;
        }
       
    }

    public void ShowRewarded()
    {
        if(_rewardedType == RewardedType.RewardedVideo)
        {
            IronSource.Agent.showRewardedVideo();
        }
        else
        {
            // The flag is raised before the show call, so it is already set when the close event
            // arrives.
            _continueRequested = true;
            IronSource.Agent.showInterstitial();
        }
    }

    public bool Available()
    {
        // With no connection both modes report unavailable, whatever the SDK's ready state is.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }

        if(_rewardedType == RewardedType.RewardedVideo)
        {
            return IronSource.Agent.isRewardedVideoAvailable();
        }
        else
        {
            return IronSource.Agent.isInterstitialReady();
        }
    }
}
/// <summary>
/// Mutable record of the most recent interstitial load failure, polled every frame by
/// IronSourceRewarded.Update.
/// </summary>
public class InterstitialStatus
{
    public bool failed;
    public DateTime time;
}
