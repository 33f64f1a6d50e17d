/*
 * Initializes DevToDev analytics at Start with an app ID and a secret key.
 */
using UnityEngine;
using DevToDev;

public class AnalyticsInitializerDev2dev : MonoBehaviour
{
    private void Start()
    {
        Analytics.Initialize("YOUR_DEVTODEV_APP_ID", "YOUR_DEVTODEV_SECRET_KEY");
    }
}
