using UnityEngine;

public class BoxerPlayerController : MonoBehaviour {
	private Animator animator;
	
	// Use this for initialization
	private void Start () {
		animator = GetComponent<Animator>(); // Get object's Animator Controller
	}

	/// <summary>
	/// Codes: 0 idle, 1 left, 2 right.
	/// </summary>
	public void leftKick() {
		if (enabled) {
			animator.SetInteger ("defenceArm", 1);		
		}
	}

	public void rightKick() {
		if (enabled) {
			animator.SetInteger ("defenceArm", 2);
		}
	}

	public string getDefenceArm() {
		int code = animator.GetInteger ("defenceArm");
		switch (code) {
			case 1:
				return "left";
			case 2:
				return "right";
		}
		// Null when idle (0) or for any code other than 1 or 2.
		return null;
	}

	/// <summary>
	/// Runs even while disabled, unlike the kicks, so the boxer can always return to idle.
	/// </summary>
	public void GoToIdle() {
		animator.SetInteger ("defenceArm", 0); // Send the appropriate integer value to the Animator
	}
}
