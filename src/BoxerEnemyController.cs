/*
 * Drives the enemy boxer: while the animator's "enemyKick" value is 0, each frame may randomly
 * start a left (1) or right (2) kick. handle reports the active hand to boxerKicked subscribers,
 * and GoToIdle sets the value back to 0 so Update can choose again.
 */
using UnityEngine;

// BoxerKickedEventHandler
public delegate void BoxerKickedEventHandler (string kickHand);

public class BoxerEnemyController : MonoBehaviour {

	public event BoxerKickedEventHandler boxerKicked;

	private Animator animator;
	private AudioSource audioSource;
	private System.Random randomGenerator;

	void Start () {
		animator = GetComponent <Animator> ();
		audioSource = GetComponent <AudioSource> ();
		randomGenerator = new System.Random ();
	}

	void Update () {

		int currentHand = animator.GetInteger ("enemyKick"); 

		// if some hand is currently doing action, then block to select new hand
		if (currentHand != 0) {
			return;
		} 

		// Next(1, 20) returns 1 to 19. A roll of 15 starts a left kick and 13 a right one, a
		// 2-in-19 chance per idle frame.
		int randomInt = randomGenerator.Next (1, 20);

		if (randomInt == 15) { 
			animator.SetInteger ("enemyKick", 1);
			audioSource.Play();
		} else if (randomInt == 13) {
			animator.SetInteger ("enemyKick", 2);
			audioSource.Play();
		}
	}

	void handle () {
		int currentHand = animator.GetInteger ("enemyKick"); 
		if (currentHand == 1) {
			boxerKicked ("left");
		} else if (currentHand == 2) {
			boxerKicked ("right");
		}
	}

	void GoToIdle(){
		animator.SetInteger ("enemyKick", 0);
	}


}
