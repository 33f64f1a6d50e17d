/*
 * Initializes the IronSource SDK once in Start with the ad unit types selected by three inspector
 * flags, and exposes those flags to the banner, interstitial and rewarded components. The
 * interstitial unit is also registered when the rewarded component is set to use interstitials in
 * place of rewarded videos, even if the interstitial flag is off. App pause changes are forwarded
 * to the SDK.
 */
using System.Collections.Generic;
using UnityEngine;

public class IronSourceInitManager : MonoBehaviour
{
    [SerializeField]
    private bool _rewardedVideo;
    [SerializeField]
    private bool _banner;
    [SerializeField]
    private bool _interstitial;

    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }

    /// <summary>
    /// Reads the singleton rewarded component, so that component must exist when this Start runs.
    /// </summary>
    bool InterstitialRewarded => SingletonMonobeh<IronSourceRewarded>.Instance.NeedInterstitial;

    private void Start()
    {
        var adUnits = new List<string>();
        if(_rewardedVideo)
        {
            adUnits.Add(IronSourceAdUnits.REWARDED_VIDEO);
        }
        if (_banner)
        {
            adUnits.Add(IronSourceAdUnits.BANNER);
        }
        // For example, with the flags false, true, false and the rewarded type set to
        // Interstitial, the units passed to init are BANNER and INTERSTITIAL.
        if (_interstitial || InterstitialRewarded)
        {
            adUnits.Add(IronSourceAdUnits.INTERSTITIAL);
        }
        IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", adUnits.ToArray());
        
    }

    private void RewardedVideoAdOpenedEvent()
    {
        Time.timeScale = 0;
    }
    private void RewardedVideoAdClosedEvent()
    {
        Time.timeScale = 1f;
    }
    private void RewardedVideoAvailabilityChangedEvent(bool available)
    {
        
    }
    private void RewardedVideoAdStartedEvent()
    {

    }
    private void RewardedVideoAdEndedEvent()
    {
    }
    private void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        SingletonMonobeh<GameManager>.Instance.OnContinueSuccess();
    }
    private void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Time.timeScale = 1f;
    }

    public bool RewardedVideo => _rewardedVideo;
    public bool Banner => _banner;
    public bool Interstitial => _interstitial;
}
