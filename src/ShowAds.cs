using UnityEngine;

public class ShowAds : MonoBehaviour {
	
	int tim;
	bool StartAds;
	// Use this for initialization
	void Start () {
		// Written on every Start, whatever value was stored before.
		PlayerPrefs.SetInt("ShowAdsBool",2);
		StartAds = true;
	
	}
	
	// Update is called once per frame
	void Update () {
		if(StartAds)
		{
			tim++;
			// Waits ten frames after Start, then tries the interstitial once. It is skipped when
			// DisableAds is 1.
			if(tim==10)
			{
				tim=0;
				StartAds=false;

				if(PlayerPrefs.GetInt("DisableAds")!=1)
				{
					AdmobAd.Instance().Init("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");
					AdmobAd.Instance().LoadInterstitialAd();
				}
			}
		}
	}
}
