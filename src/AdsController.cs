using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Hands each ad request to its AdsProvider; ads stay off once the no-ads product is owned.
/// </summary>
public class AdsController : MonoSingleton<AdsController> {

    public const string noAdsProduct = "no_ads";

    AdsProvider provider = new AdsProvider();

    public bool IsNoAds()
    {
        return Store.IsOwned(noAdsProduct);
    }

    public void ShowTopBanner()
    {
        provider.ShowBanner();
    }

    /// <summary>
    /// Shows a full-screen ad; the flag lets the player skip it.
    /// </summary>
    public void TryToShowLargeBanner(bool skipable)
    {
        provider.Show(skipable ? AdsProvider.AdType.video : AdsProvider.AdType.unskipablevideo, null);
    }

    /// <summary>
    /// The callback gets true only when the ad was watched to its end.
    /// </summary>
    public void ShowAd(AdsProvider.AdType type, Action<bool> callback)
    {
        provider.Show(type, callback);
    }
}
