using UnityEngine;

using UnityEngine.UI;

// FightEventHandler
public delegate void FightEventHandler ();

public delegate void ReadyEventHandler ();

public class ReadyFightManager : MonoBehaviour {

	public event FightEventHandler startFight;

	public AudioSource readySound;
	public AudioSource fightSound;
	public AudioSource bellSound;
	
	// when ready text anim starts
	public void readyTextStarted () {
		GetComponent <Text> ().text = "Ready!";
		readySound.Play();
	}

	// after ready text anim
	public void readyTextFinished () {
		fightSound.Play ();
		GetComponent <Text> ().text = "Fight!";
	}
	
	// after fight text anim
	public void fightTextFinished () {
		// Set to 0 first so the sequence does not replay, then the fight starts.
		GetComponent <Animator> ().SetInteger ("readyState", 0);		//0: idle state - for no animation
		startFight ();		//start game
	}

	// GameManager calls this function
	public void startGame () {
		// State 1 starts the Ready/Fight animation, which calls the methods above.
		GetComponent <Animator> ().SetInteger ("readyState", 1);
	}

}
