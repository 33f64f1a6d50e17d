/*
 * Configures AppsFlyer at Start: it sets the dev key and app ID, then initializes with that key
 * and the name of a callback object.
 */
using UnityEngine;

public class AnalyticsInitializerAppsflyer : MonoBehaviour
{
    private void Start()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");

        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY",
            "AppsFlyerTrackerCallbacks");
    }
}
