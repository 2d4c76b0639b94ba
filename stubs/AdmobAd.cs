// Stand-in for the AdMob plugin's interstitial (AdmobAd): no ad service here; it prints what it
// would do and shows no ad.
using UnityEngine;

public class AdmobAd {
	private static AdmobAd instance;

	public static AdmobAd Instance() {
		if (instance == null) {
			instance = new AdmobAd();
		}
		return instance;
	}

	public void LoadInterstitialAd(bool option) {
		Debug.Log("AdmobAd: interstitial ad loaded (" + option + ")");
	}

	public void ShowInterstitialAd() {
		Debug.Log("AdmobAd: interstitial ad shown (a stand-in: no ad)");
	}
}
