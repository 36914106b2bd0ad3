/*
 * Resets the "turn" bool on the Animator of the object named Main Camera.
 */
using UnityEngine;

public class CameraAnimationMethods : MonoBehaviour {

	void Start () {
	}

	public void ResetCameraTurnAnimation() {
		GameObject.Find ("Main Camera").GetComponent<Animator>().SetBool("turn",false);
	}
}
