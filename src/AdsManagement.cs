/*
 * Shows a bottom smart banner through AdmobAd on start and initializes Unity Ads once. On request
 * it shows a full-screen ad 1.3 seconds later, using Unity Ads when ready and otherwise an AdmobAd
 * interstitial.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManagement : MonoBehaviour
{
	bool AdShown;

	void Start ()
	{
		AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SMART_BANNER, AdmobAd.AdLayout.BOTTOM);

		if (!Advertisement.isInitialized) {
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}

		AdmobAd.Instance().ShowBannerAd();

		AdShown = false;
	}

	public void ShowAdsWithDelay() {
		Invoke ("ShowAdsAfter1Second", 1.3f);
	}

	void ShowAdsAfter1Second() {
		if (Advertisement.IsReady()) {
			Advertisement.Show();
			AdShown = true;
		} else {
			AdmobAd.Instance().ShowInterstitialAd();
			AdShown = true;
		}
	}

	public void SetAdShown(bool val) {
		AdShown = val;
	}
}
