/*
 * Shows the default ad at startup on iPhone and on each later resume. On Android, resume ads start
 * only after WakeupAd has registered events through the static instance. A show counter gates both
 * paths, and on iPhone the first unpause only bumps it, so no ad is shown then.
 */
using UnityEngine;
using com.quavimex.goodad;

public class GoodAdInitial : MonoBehaviour {
	public delegate void onComplete();
	private int showCount = 0;
	private static GoodAdInitial instance;
	
	#region Unity Methods

	void Start () {

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			GoodAdBinding.InitializeSetting();
			GoodAdBinding.showDefault ();
		}

		instance = this;
	}

	public static void WakeupAd() {
		if(instance != null) {
			// Runs once per instance: the counter leaves zero, which also turns on the Android
			// resume ad.
			if(instance.showCount == 0) {
				instance.registerAndroidEvent (instance.showGoodAdAndroid);
				instance.showCount++;
			}
		}

	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus == false) {
			if (Application.platform == RuntimePlatform.Android) {
				if (showCount != 0) {
					GoodAdBinding.showDefault ();
				}
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				// The first iPhone unpause is only counted and shows no ad.
				if (showCount == 0) {
					showCount++;
				} else {
					GoodAdBinding.showDefault ();
				}
			}
		}
	}
	#endregion

	#region Private Methods
	private void showGoodAdAndroid() {
		GoodAdBinding.showDefaultCallback ();
	}

	private void registerAndroidEvent(onComplete callback) {
		GoodAdBinding.InitializeSetting();
		if (callback != null)
			callback();
	}
	#endregion

	#region Banner Methods

	public void hideBanner() {
		try {
			AdfurikunUtility.instance.hideBannerAd(0);
		} catch (System.Exception e) {
			Debug.LogError(e);
		}
	}

	public void showBanner() {
		try {
			AdfurikunUtility.instance.showBannerAd(0);
		} catch (System.Exception e) {
			Debug.LogError(e);
		}
	}

	public void OnCallback() {

	}

	#endregion
}
