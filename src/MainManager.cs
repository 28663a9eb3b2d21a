using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start, in scene 0 with the managers on this object or its children: keeps them across
/// scene loads, counts the login and loads the menu scene.
/// </summary>
public class MainManager : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        Singleton<SaveScore>.Instance.AmountOfLogins++;
        SceneManager.LoadScene(Constants.MENU_SCREEN_SCENE_NUMBER);
    }

    /// <summary>
    /// Shows the interstitial ad that ShowAds loaded, unless ads are disabled.
    /// </summary>
    public void ShowAd()
    {
        if (!Singleton<SaveScore>.Instance.DisableAds)
        {
            AdmobAd.Instance().ShowInterstitialAd();
        }
    }
}
