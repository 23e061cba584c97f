using System;
using UnityEngine.Advertisements;

/// <summary>
/// The ads side of AdsController: passes each request to the ads service.
/// </summary>
public class AdsProvider {

    public enum AdType
    {
        video,
        unskipablevideo
    }

    public void ShowBanner()
    {
        Advertisement.ShowBanner();
    }

    public void Show(AdType type, Action<bool> callback)
    {
        string placement = type == AdType.unskipablevideo ? "rewarded video" : "video";
        Advertisement.Show(placement, delegate (ShowResult result)
        {
            if (callback != null)
            {
                callback(result == ShowResult.Finished);
            }
        });
    }
}
