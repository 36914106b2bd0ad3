/*
 * Button handlers that leave the game: the back button reloads the Ring scene, and the rest open
 * pages through Application.OpenURL, most of them returning at once when the device reports no
 * network.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShareLinks : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}

	public void OnBackButton(){
        Application.LoadLevel("Ring");
	}

	public void OnRateMeButton(){
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return;
		
		// The market scheme opens the page in the store app directly rather than in a browser.
		string escapedURL = "market://details?id=com.garlato.shadowboxer";

		Application.OpenURL(escapedURL);
	}
	
	public void OnButtonFacebookShareClick(){
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return;

		// The store link is escaped because it is passed as a query parameter of the share page.
		string escapedURL="https://www.facebook.com/sharer/sharer.php?u="+WWW.EscapeURL("https://play.google.com/store/apps/details?id=com.garlato.shadowboxer");

		Application.OpenURL(escapedURL);
	}

	public void OnShareToTwitter(){
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return;
		// Reads the best score that Healthbar.SetBestScore stores.
		string msg = "Play Shadow Boxer with me? My Score: "+PlayerPrefs.GetFloat("BestScore",0);
		string url = "https://play.google.com/store/apps/details?id=com.garlato.shadowboxer";

		Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(msg) + "&url=" + WWW.EscapeURL(url) + "&lang=" + WWW.EscapeURL("en"));
	}

	public void OnButtonGooglePlusClick(){
		Application.OpenURL("https://plus.google.com/share?url=https%3A//plus.google.com/100000000000000000001");
	}

	public void OnButtonSubscribeYoutubeClick(){
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return;
		Application.OpenURL("http://www.youtube.com/subscription_center?add_user=ixvodex");
	}


}
