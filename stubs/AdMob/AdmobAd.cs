// Stands in for the AdMob ads plugin: an interstitial ad that is loaded, then shown once.
using UnityEngine;

public class AdmobAd
{
    private static AdmobAd instance;

    private string adUnitId;
    private bool interstitialLoaded;

    public static AdmobAd Instance()
    {
        if (instance == null)
        {
            instance = new AdmobAd();
        }
        return instance;
    }

    public void Init(string adUnitId)
    {
        this.adUnitId = adUnitId;
        Debug.Log("AdMob: init " + adUnitId);
    }

    public void LoadInterstitialAd()
    {
        interstitialLoaded = true;
        Debug.Log("AdMob: interstitial loaded for " + adUnitId);
    }

    /// <summary>
    /// Shows the loaded interstitial, which is then used up; without one nothing is shown.
    /// </summary>
    public void ShowInterstitialAd()
    {
        if (interstitialLoaded)
        {
            interstitialLoaded = false;
            Debug.Log("AdMob: interstitial shown for " + adUnitId);
        }
        else
        {
            Debug.Log("AdMob: no interstitial loaded");
        }
    }
}
