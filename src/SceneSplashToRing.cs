using UnityEngine;

public class SceneSplashToRing : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Loads the ring scene right away on the first frame.
        Application.LoadLevel("Ring");
	}
}
