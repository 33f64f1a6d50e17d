/*
 * Shows interstitial ads on demand, at most once per cooldown window, when interstitials are
 * enabled in the init component. Start subscribes to the close event and loads the first ad. The
 * close handler loads the next ad, so a ready ad is normally waiting for the next Show call.
 */
using UnityEngine;

public class IronSourceInterstitialManager : SingletonMonobeh<IronSourceInterstitialManager>
{
    [SerializeField]
    private IronSourceInitManager _ironSourceInitManager;
    /// <summary>
    /// Minimum gap in seconds between two shows, compared against Time.time.
    /// </summary>
    private float _showTimeCd = 30;
    private float _lastShowTime;
    private void OnValidate()
    {
        if (_ironSourceInitManager == null)
        {
            _ironSourceInitManager = GetComponent<IronSourceInitManager>();
        }
    }

    public void Show()
    {
        if (!_ironSourceInitManager.Interstitial)
        {
            return;
        }
        // _lastShowTime starts at 0, so with the 30 second cooldown nothing is shown before
        // Time.time reaches 30. After a show at 40, the next one is allowed from 70.
        if (IronSource.Agent.isInterstitialReady() && _lastShowTime + _showTimeCd <= Time.time)
        {
            _lastShowTime = Time.time;
            IronSource.Agent.showInterstitial();
        }
    }

    void Start()
    {
        if (!_ironSourceInitManager.Interstitial)
        {
            return;
        }
        Subscribe();
        IronSource.Agent.loadInterstitial();
    }

    void Subscribe()
    {
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
    }

    void OnDestroy()
    {
        IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
    }

    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
    }

    void InterstitialAdShowSucceededEvent()
    {
    }

    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
    }

    void InterstitialAdClickedEvent()
    {
    }

    void InterstitialAdClosedEvent()
    {
        
        IronSource.Agent.loadInterstitial();
    }

    void InterstitialAdReadyEvent()
    {
    }

    void InterstitialAdOpenedEvent()
    {
    }
}
