/*
 * Runs one boxing round. Enemy kicks arrive through boxerKicked and count as blocks when they
 * match the player's defence arm; any other kick is a punch that drains the slider, and the game
 * ends when it reaches its minimum. newGame resets counters and UI and starts the ready animation,
 * whose startFight event enables both boxers. pause, resume and endGame switch the boxers and
 * buttons on or off. The stored best score picks the end animation, and the game count decides
 * whether an interstitial ad is shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public BoxerEnemyController enemyBoxer;
	public BoxerPlayerController playerBoxer;

	public ReadyFightManager readyFightManager;

	private int punchCount;
	private int scoreCount;

	public Text punchText;
	public Text scoreText;
	public Text gameOver;
	public Slider slider;
	public Button replayButton;
	public Button exitButton;
	public Button pauseButton;
	public Button resumeButton;

	public AudioSource damageSound;
	public AudioSource defenceSound;
	public AudioSource introSound;

	private bool isPaused = false;

	/// <summary>
	/// Incremented once per newGame, so the first round runs with a value of 1.
	/// </summary>
	private int gameCount = 0;

	// Use this for initialization
	void Start () {
		AdmobAd.Instance ().HideBannerAd ();
		newGame ();
		// Subscribing after newGame still works because readyFightManager.startGame only sets an
		// animator value; startFight is raised later, when the fight text finishes.
		enemyBoxer.boxerKicked += new BoxerKickedEventHandler (handleEnemyKick);
		readyFightManager.startFight+=new FightEventHandler(startGame);
	}

	void Update(){
		// The first Escape pauses the game; a second Escape while paused leaves for the main menu.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (isPaused) {
				exitBoxingScene ();
			} else {
				pause ();
			}
		}
	}

	void handleEnemyKick (string kickHand) {
		string defenceArm = playerBoxer.getDefenceArm (); 

		// A kick on the same side as the raised defence arm counts as blocked and scores a point;
		// any other kick counts as a punch.
		if (kickHand.Equals (defenceArm)) {
			hitted (kickHand);
		} else {
			punched (kickHand);
		}
	}

	void hitted (string kickHand){
		scoreCount = scoreCount + 1;
		scoreText.text = "Score: " + scoreCount;

		playCameraAnimations (kickHand, "hitted");
	}

	void punched (string kickHand){
		punchCount++;
		punchText.text = "Punch: " + punchCount;

		playCameraAnimations (kickHand, "punched");

		updateSlider ();

	}

	void playCameraAnimations(string kickHand, string punchedOrHitted) {
		if (punchedOrHitted.Equals ("punched")) {
			damageSound.Play ();

			if (kickHand.Equals ("left")) {
				GameObject.Find ("Main Camera").GetComponent <Animator> ().SetTrigger ("damageLeft");
			} 

			if (kickHand.Equals ("right")) {
				GameObject.Find ("Main Camera").GetComponent <Animator> ().SetTrigger ("damageRight");
			}	
		} else {
			defenceSound.Play ();
		}
	}


	void updateSlider() {
		// The slider shows remaining health as maxValue minus punches taken. With max 10 and min
		// 0, three punches give 7; midValue is 20/3 = 6 and lastValue is 10/3 = 3, so 7 to 9 is
		// green, 4 to 6 yellow, 1 to 3 red, and 0 ends the game.
		int needSlider = (int) slider.maxValue - punchCount;

		// Once the slider has reached its minimum, further punches stop here and change nothing.
		if (slider.minValue > needSlider) {
			print ("Error: Game has ended!");
			return;
		}

		slider.value = needSlider;

		if (slider.minValue == needSlider) {
			endGame ();
		} else {

			int midValue = (int) (2 * (slider.maxValue - slider.minValue)) / 3;
			int lastValue = (int) (slider.maxValue - slider.minValue) / 3;

			//change color according to slider value
			ColorBlock cb = slider.colors;

			if (slider.value > midValue)
				cb.disabledColor = Color.green;
			else if (slider.value > lastValue)
				cb.disabledColor = Color.yellow;
			else
				cb.disabledColor = Color.red;

			slider.colors = cb; 
		}
	}

	public void endGame() {
		enemyBoxer.enabled = false;
		playerBoxer.enabled = false;

		replayButton.interactable = true;
		exitButton.interactable = true;
		pauseButton.interactable = false;
		resumeButton.interactable = false;

		CanvasGroup buttonsCanvasGroup = GameObject.Find ("CanvasPunches").GetComponent <CanvasGroup>();
		buttonsCanvasGroup.interactable = false;
		buttonsCanvasGroup.blocksRaycasts = false;

		// Read before setBestScore runs, so the text shows the previous best even when this round
		// beats it.
		int bestScore = PlayerPrefs.GetInt ("BestScore", 0);
		Text resultScoreText = GameObject.Find ("ResultScoreText").GetComponent <Text>();
		resultScoreText.text = "Score: " + scoreCount + "\nBest: " + bestScore; 

		if (setBestScore ()) {
			//best score
			gameOver.GetComponent <Animator> ().SetInteger ("animate", 2);
		} else {
			//finished, but not best score
			gameOver.GetComponent <Animator> ().SetInteger ("animate", 1);
		}



		//show ad
		if (gameCount == 1 || gameCount % 3 == 0) {
			// With gameCount 1, 3, 6, 9 and so on, the ad shows after one second; otherwise the
			// intro sound plays. Invoke finds showFullScreenAd by its name, so renaming the method
			// means updating this string.
			Invoke("showFullScreenAd", 1f);
		} else {
			introSound.Play ();
		}

	}

	void showFullScreenAd(){
		AdmobAd.Instance ().ShowInterstitialAd ();
	}

	public void newGame() {

		introSound.Stop ();

		isPaused = false;

		enemyBoxer.enabled = false;
		playerBoxer.enabled = false;

		scoreCount = 0;
		punchCount = 0;
		scoreText.text = "Score: " + scoreCount;
		punchText.text = "Punch: " + punchCount;

		gameOver.GetComponent <Animator> ().SetInteger ("animate", 0);

		replayButton.interactable = false;
		exitButton.interactable = false;
		pauseButton.interactable = true;
		resumeButton.interactable = false;

		CanvasGroup buttonsCanvasGroup = GameObject.Find ("CanvasPunches").GetComponent <CanvasGroup>();
		buttonsCanvasGroup.interactable = true;
		buttonsCanvasGroup.blocksRaycasts = true;

		// With punchCount at 0, this refills the slider to maxValue and resets its colour.
		updateSlider ();

		AdmobAd.Instance ().LoadInterstitialAd (true);
		AdmobAd.Instance ().HideBannerAd ();

		readyFightManager.startGame ();

		gameCount++;

	}

	public void startGame(){
		// Keeps the boxers disabled if the player paused during the ready countdown; resume
		// enables them instead.
		if (isPaused) {
			return;
		}

		enemyBoxer.enabled = true;
		playerBoxer.enabled = true;
	}

	public void pause(){
		isPaused = true;

		enemyBoxer.enabled = false;
		playerBoxer.enabled = false;

		pauseButton.interactable = false;
		// A finished game has nothing to resume.
		resumeButton.interactable = slider.value > slider.minValue;
		exitButton.interactable = true;
		replayButton.interactable = true;

		CanvasGroup buttonsCanvasGroup = GameObject.Find ("CanvasPunches").GetComponent <CanvasGroup>();
		buttonsCanvasGroup.interactable = false;
		buttonsCanvasGroup.blocksRaycasts = false;
	}

	public void resume(){
		isPaused = false;

		enemyBoxer.enabled = true;
		playerBoxer.enabled = true;

		pauseButton.interactable = true;
		resumeButton.interactable = false;
		exitButton.interactable = false;
		replayButton.interactable = false;

		CanvasGroup buttonsCanvasGroup = GameObject.Find ("CanvasPunches").GetComponent <CanvasGroup>();
		buttonsCanvasGroup.interactable = true;
		buttonsCanvasGroup.blocksRaycasts = true;
	}

	public void exitBoxingScene() {
		Application.LoadLevel ("SceneMainMenu");
	}

	public bool setBestScore () {
		int bestScore = PlayerPrefs.GetInt ("BestScore", 0);

		// Only a strictly higher score replaces the stored best, so a tie returns false.
		if (scoreCount > bestScore) {
			PlayerPrefs.SetInt ("BestScore", scoreCount);
			return true;
		}
		return false;
	}


}
