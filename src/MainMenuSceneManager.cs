/*
 * Keeps the screen awake, shows a bottom banner ad in the scene named SceneMainMenu, loads the
 * boxing scene on request, and quits the app on Escape.
 */
using UnityEngine;

public class MainMenuSceneManager : MonoBehaviour {
	
	void  Awake () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		if (Application.loadedLevelName == "SceneMainMenu") {
			AdmobAd.Instance ().LoadBannerAd (AdmobAd.BannerAdType.SMART_BANNER, AdmobAd.AdLayout.BOTTOM);
			AdmobAd.Instance ().ShowBannerAd ();
		}
	}

	public void startGame() {
		Application.LoadLevel ("SceneBoxing");
	}
		
	void Update(){
		if (Input.GetKeyUp (KeyCode.Escape)) {
			exit ();
		}
	}


	public void exit() {
		Application.Quit ();
	}
}
