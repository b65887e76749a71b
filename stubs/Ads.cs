// Stand-ins for the AdMob and Chartboost ad managers: no ad service here. A show writes one log line
// naming the ad that would show, and shows nothing.
using UnityEngine;

public class adMobManager : MonoBehaviour {
	public static adMobManager myAdmobInstance;

	void Awake () {
		myAdmobInstance = this;
	}

	public void ShowInterAdNext () {
		Debug.Log ("AdMob interstitial ad");
	}
}

public class chart_Ads : MonoBehaviour {
	public static chart_Ads chart_AdsInstance;

	void Awake () {
		chart_AdsInstance = this;
	}

	public void ShowAds () {
		Debug.Log ("Chartboost ad");
	}
}
