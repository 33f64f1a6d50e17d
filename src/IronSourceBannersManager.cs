/*
 * Loads a bottom-anchored smart banner through the IronSource SDK when the sibling init component
 * has banners enabled, and shows it once the SDK reports that it has loaded. The SDK's loaded
 * callback only sets a flag. Update consumes that flag on a later frame and calls displayBanner,
 * so the display call comes from the component's own frame loop. Dismissing the banner's
 * full-screen view triggers a fresh load, which then follows the same flag-and-display path.
 * Handlers are attached in Start only when banners are enabled, and they are detached in
 * OnDestroy.
 */
using UnityEngine;

public class IronSourceBannersManager : MonoBehaviour
{
    [SerializeField]
    private IronSourceInitManager _ironSourceInitManager;
    private bool _bannerLoaded;

    private void OnValidate()
    {
        // In the editor, fills the init reference from the same GameObject when it was left empty,
        // so the component expects both to sit on one object.
        if(_ironSourceInitManager == null)
        {
            _ironSourceInitManager = GetComponent<IronSourceInitManager>();
        }
    }

    void Start()
    {
        // With banners off, Start neither subscribes nor loads, so the loaded flag never becomes
        // true and nothing is displayed.
        if(!_ironSourceInitManager.Banner)
        {
            return;
        }
        // Handlers are attached before the load request, so the loaded event already has a
        // listener when it arrives.
        SubscribeBanner();
        IronSource.Agent.loadBanner(IronSourceBannerSize.SMART, IronSourceBannerPosition.BOTTOM);
    }

    void Update()
    {
        if (!_ironSourceInitManager.Banner)
        {
            return;
        }
        if (_bannerLoaded)
        {
            // The flag is cleared before displaying, so each loaded event leads to exactly one
            // displayBanner call.
            _bannerLoaded = false;
            IronSource.Agent.displayBanner();
        }
    }

    void SubscribeBanner()
    {
        //Add Ad Event
        IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
    }

    void OnDestroy()
    {
        // Removing a handler that was never added, as happens when banners are off, is a no-op for
        // C# events.
        IronSourceEvents.onBannerAdLoadedEvent -= BannerAdLoadedEvent;
        IronSourceEvents.onBannerAdLoadFailedEvent -= BannerAdLoadFailedEvent;
        IronSourceEvents.onBannerAdClickedEvent -= BannerAdClickedEvent;
        IronSourceEvents.onBannerAdScreenPresentedEvent -= BannerAdScreenPresentedEvent;
        IronSourceEvents.onBannerAdScreenDismissedEvent -= BannerAdScreenDismissedEvent;
        IronSourceEvents.onBannerAdLeftApplicationEvent -= BannerAdLeftApplicationEvent;
    }
    void BannerAdLoadedEvent()
    {
        _bannerLoaded = true;
        Debug.Log("BannerAdLoadedEvent");
    }
    void BannerAdLoadFailedEvent(IronSourceError error)
    {
        Debug.Log("BannerAdLoadFailedEvent");
    }
    void BannerAdClickedEvent()
    {
        Debug.Log("BannerAdClickedEvent");
    }
    void BannerAdScreenPresentedEvent()
    {
        Debug.Log("BannerAdScreenPresentedEvent");
    }
    void BannerAdScreenDismissedEvent()
    {

        // Requests a new banner; its loaded event sets the flag again, and Update then shows it.
        IronSource.Agent.loadBanner(IronSourceBannerSize.SMART, IronSourceBannerPosition.BOTTOM);
        Debug.Log("BannerAdScreenDismissedEvent");

    }
    void BannerAdLeftApplicationEvent()
    {
        Debug.Log("BannerAdLeftApplicationEvent");
    }
}
