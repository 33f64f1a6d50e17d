/*
 * Holds only a private method that logs a fixed initialization message.
 */
using UnityEngine;

public class UnityAdsInitManager : MonoBehaviour
{
    private void AdvertisementInitializeLog()
    {
        Debug.Log("Advertisement.Initialize");
    }
}
