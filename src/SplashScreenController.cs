/*
 * Waits one second, then loads the main menu scene.
 */
using UnityEngine;

public class SplashScreenController : MonoBehaviour {

	void  Start () {
		Invoke ("JumpToMainMenu", 1f);
	}

	void JumpToMainMenu () {
		Application.LoadLevel ("SceneMainMenu");
	}
}
