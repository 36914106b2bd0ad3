// The start: does the host's part that Unity's scenes and player do for the scripts. It builds each
// scene's objects on the stand-in engine, sets the inspector values, wires buttons and clip events,
// and plays a player's taps, the back key and time passing from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// One frame of game time. Every wait the player types is turned into a whole number of these,
	/// and each Step gets this value as its delta time.
	/// </summary>
	public const float Frame = 1f / 30;

	/// <summary>
	/// dotnet run --project example -- SCENE: plays from that scene, one input line at a time.
	/// </summary>
	public static void Main(string[] args)
	{
		// Without an argument, play begins at the Splash scene.
		Start(args.Length > 0 ? args[0] : "Splash");
		Show();
		// Reads one line per turn until input ends or a script has quit the game, and shows the
		// screen after each line.
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null;) {
			Play(line.Trim());
			Show();
		}
	}

	/// <summary>
	/// Launches the game from the scene and runs its first frame.
	/// </summary>
	public static void Start(string scene)
	{
		// Registering on every start only overwrites the same dictionary keys, so starting again,
		// as the tests do, adds no duplicate scenes.
		Register();
		Engine.Launch(scene);
		// Running the first frame at once gives the scene's scripts their Awake and Start before
		// the screen is shown or any input is played.
		Run(1);
	}

	/// <summary>
	/// A button's object name taps it, "escape" presses the back key, a number lets that many
	/// seconds pass.
	/// </summary>
	public static void Play(string line)
	{
		// The invariant culture makes "2.1" read the same on any machine. A line that parses as a
		// number is never taken as a button name.
		if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
			// Seconds are rounded to whole frames: 2.1 s at 30 frames a second is 63 frames, 0.8 s
			// is 24, and 0.01 s rounds to 0, so no frame runs.
			Run((int)Math.Round(seconds / Frame));
		} else if (line == "escape") {
			// The key counts as up only during the next frame, so exactly one frame is run for the
			// scripts' Update to see it.
			Engine.Release(KeyCode.Escape);
			Run(1);
		} else {
			// The tap runs inside the frame, after Awake and Start and before Update, where a
			// touch through the event system would land.
			Run(1, () => {
				// The first object of that name that has a Button is taken, even an inactive one,
				// so a hidden button is reported as not tappable rather than searched past.
				var button = Engine.Objects().Where(o => o.name == line).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
				// A button on an inactive object, a disabled button, or one under a CanvasGroup
				// that blocks it only prints a message, and its listeners don't run.
				if (button != null && button.isActiveAndEnabled && button.IsInteractable()) button.onClick.Invoke();
				else Console.WriteLine(line + " can't be tapped");
			});
		}
	}

	/// <summary>
	/// A frame that loads a scene is followed by the new scene's first frame, the one the screen shows.
	/// </summary>
	static void Run(int frames, Action input = null)
	{
		for (int i = 0; i < frames && !Engine.quit; i++) {
			// Input goes only to the first frame. When the last frame loads a scene, one more
			// frame is added so the new scene gets its Awake and Start: tapping ButtonStart in the
			// menu runs 2 frames, and the screen then shows the boxing scene's first state.
			if (Engine.Step(Frame, i == 0 ? input : null) && i == frames - 1) frames++;
		}
	}

	static void Show()
	{
		// Lists each active object in scene order, parents before children. Inactive objects and
		// everything under them are left out.
		Console.WriteLine("== " + Application.loadedLevelName);
		foreach (var o in Engine.Objects().Where(o => o.activeInHierarchy)) {
			var text = o.GetComponent<Text>();
			var slider = o.GetComponent<Slider>();
			var button = o.GetComponent<Button>();
			var animator = o.GetComponent<Animator>();
			// Newlines become " / " so each text stays on one output line.
			if (text != null) Console.WriteLine(o.name + ": " + text.text.Replace("\n", " / "));
			if (slider != null) Console.WriteLine(o.name + ": " + slider.value);
			if (button != null) Console.WriteLine("[" + o.name + "]" + (button.IsInteractable() ? "" : " (can't tap)"));
			// An animator that has not entered any state prints nothing.
			if (animator != null && animator.state != "") Console.WriteLine(o.name + " plays " + animator.state);
		}
	}

	static GameObject New(string name, GameObject parent = null)
	{
		var o = new GameObject(name);
		// A new object starts as a root, and SetParent moves it under the parent, so a parent must
		// be built before its children.
		if (parent != null) o.transform.SetParent(parent.transform);
		return o;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return New(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// The script's method becomes the click listener, as an entry in the inspector's On Click list
	/// would.
	/// </summary>
	static Button AddButton(string name, GameObject parent, UnityAction action)
	{
		var button = Add<Button>(name, parent);
		button.onClick.AddListener(action);
		return button;
	}

	/// <summary>
	/// The maximum is set before the value because value is clamped to the range when it is
	/// assigned. A max of 100 therefore starts the slider full at 100.
	/// </summary>
	static Slider AddSlider(string name, GameObject parent, float max)
	{
		var slider = Add<Slider>(name, parent);
		slider.maxValue = max;
		slider.value = max;
		return slider;
	}

	/// <summary>
	/// The scenes, under the names the scripts load.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes["Splash"] = () => New("SceneSplashToRing").AddComponent<SceneSplashToRing>();
		Engine.Scenes["Ring"] = Ring;
		// ShareLinks and DeviceMethods share one object, and all six buttons are its children,
		// each wired to a ShareLinks handler.
		Engine.Scenes["Main"] = () => {
			var share = New("ShareLinks");
			var links = share.AddComponent<ShareLinks>();
			share.AddComponent<DeviceMethods>();
			AddButton("ButtonBack", share, links.OnBackButton);
			AddButton("ButtonRate", share, links.OnRateMeButton);
			AddButton("ButtonFacebook", share, links.OnButtonFacebookShareClick);
			AddButton("ButtonTwitter", share, links.OnShareToTwitter);
			AddButton("ButtonGooglePlus", share, links.OnButtonGooglePlusClick);
			AddButton("ButtonYoutube", share, links.OnButtonSubscribeYoutubeClick);
		};
		Engine.Scenes["SceneSplash"] = () => New("SplashScreenController").AddComponent<SplashScreenController>();
		Engine.Scenes["SceneMainMenu"] = () => {
			var menu = New("MainMenu").AddComponent<MainMenuSceneManager>();
			AddButton("ButtonStart", menu.gameObject, menu.startGame);
			AddButton("ButtonExit", menu.gameObject, menu.exit);
		};
		Engine.Scenes["SceneBoxing"] = Boxing;
	}

	static void Ring()
	{
		var ui = New("UI");
		var healthbar = ui.AddComponent<Healthbar>();
		// An inspector value that the script would otherwise get from the scene.
		healthbar.MatchRoundBarTimer = 27;
		ui.AddComponent<AdsManagement>();
		ui.AddComponent<DeviceMethods>();
		Add<Text>("TextKO", ui);
		foreach (var boxer in new[] { "Enemy", "Player" }) {
			// Gives each health slider a Fill Area child that holds a Fill child, so a path lookup
			// from UI through the slider can reach it.
			New("Fill", New("Fill Area", AddSlider("SliderHealthOf" + boxer, ui, 100).gameObject));
			AddSlider("SliderPowerOf" + boxer, ui, 100);
		}

		var start = New("PanelRoundStart", ui);
		start.AddComponent<Image>();
		// The panel's clip plays when panelround_moveup becomes 1. It calls PlayBoxingBell at 0.5
		// s and StartTheMatch at 2 s on the panel's scripts.
		start.AddComponent<Animator>().AddState("panelround_moveup", 1, "PanelRound_MoveUp", (0.5f, "PlayBoxingBell"), (2f, "StartTheMatch"));
		var panel = start.AddComponent<PanelRoundStartAnimationMethods>();
		AddButton("ButtonStart", start, panel.OnButtonStartClick);
		AddButton("ButtonLeaderboard", start, panel.OnFacebookLeaderboardClick);
		var end = New("PanelRoundEnd", ui);
		Add<Text>("TextScore", end);
		// The end panel's restart and exit buttons call the start panel's script, while
		// ButtonShare calls the Healthbar on UI.
		AddButton("ButtonRestart", end, panel.OnButtonRestartClick);
		AddButton("ButtonExit", end, panel.OnButtonExitClick);
		AddButton("ButtonShare", end, healthbar.GotoFacebookLeaderboardScene);

		var fx = New("FX");
		// Each sound is its own object, so the printed "sound:" line names the sound that played.
		foreach (var sound in new[] { "SoundIntroMusic", "SoundBoxingBell", "SoundEnemyWoosh", "SoundEnemyDefencing", "SoundEnemyHurt", "SoundPlayerHurt" }) {
			Add<AudioSource>(sound, fx);
		}
		var player = New("Player");
		player.AddComponent<Animator>();
		var controls = player.AddComponent<PlayerControls>();
		var buttons = New("PanelHitButtons", ui);
		AddButton("ButtonAttack", buttons, controls.PlayerAttack);
		AddButton("ButtonDefense", buttons, controls.PlayerDefense);

		var enemy = New("Enemy").AddComponent<Animator>();
		// The three punch clips send PlayEnemyWooshSound 0.1 s in, and the defence clip sends
		// PlayEnemyDefencingSound at the same point.
		enemy.AddState("enemy_left_punch", 1, "Enemy_Left_Punch", (0.1f, "PlayEnemyWooshSound"));
		enemy.AddState("enemy_right_punch", 1, "Enemy_Right_Punch", (0.1f, "PlayEnemyWooshSound"));
		enemy.AddState("enemy_right_crochet", 1, "BoxerEnemy_Crochet_Right", (0.1f, "PlayEnemyWooshSound"));
		enemy.AddState("enemy_idle", 1, "BoxerEnemy_Idle");
		enemy.AddState("enemy_defencing", 1, "Enemy_Defencing", (0.1f, "PlayEnemyDefencingSound"));
		enemy.gameObject.AddComponent<Enemy>();

		var camera = New("Main Camera");
		// The turn clip sends ResetCameraTurnAnimation to the camera's scripts 0.3 s after it
		// starts.
		camera.AddComponent<Animator>().AddState("turn", 1, "Camera_Turn", (0.3f, "ResetCameraTurnAnimation"));
		camera.AddComponent<CameraAnimationMethods>();
		New("CFX_Hit_A Red").AddComponent<ParticleSystem>();
		// A sprite is assigned so that reading sprite.bounds finds an object rather than null.
		New("BloodSplash").AddComponent<SpriteRenderer>().sprite = new Sprite();
	}

	static void Boxing()
	{
		var manager = New("GameManager").AddComponent<GameManager>();
		var enemy = New("BoxerEnemy");
		var enemyAnimator = enemy.AddComponent<Animator>();
		// Both kicks share the enemyKick parameter: 1 plays the left clip and 2 the right. Each
		// calls handle at 0.5 s and GoToIdle at 0.7 s.
		enemyAnimator.AddState("enemyKick", 1, "Enemy_Kick_Left", (0.5f, "handle"), (0.7f, "GoToIdle"));
		enemyAnimator.AddState("enemyKick", 2, "Enemy_Kick_Right", (0.5f, "handle"), (0.7f, "GoToIdle"));
		enemy.AddComponent<AudioSource>();
		manager.enemyBoxer = enemy.AddComponent<BoxerEnemyController>();
		var player = New("BoxerPlayer");
		var playerAnimator = player.AddComponent<Animator>();
		// The guard sets defenceArm to 1 for left or 2 for right, and its clip sends GoToIdle
		// after 1 s.
		playerAnimator.AddState("defenceArm", 1, "Defence_Left", (1f, "GoToIdle"));
		playerAnimator.AddState("defenceArm", 2, "Defence_Right", (1f, "GoToIdle"));
		manager.playerBoxer = player.AddComponent<BoxerPlayerController>();

		var readyFight = Add<Text>("ReadyFightText").gameObject;
		// One state carries the whole sequence: readyTextStarted at once, readyTextFinished at 1 s
		// and fightTextFinished at 2 s.
		readyFight.AddComponent<Animator>().AddState("readyState", 1, "ReadyFight", (0f, "readyTextStarted"), (1f, "readyTextFinished"), (2f, "fightTextFinished"));
		manager.readyFightManager = readyFight.AddComponent<ReadyFightManager>();
		manager.readyFightManager.readySound = Add<AudioSource>("SoundReady");
		manager.readyFightManager.fightSound = Add<AudioSource>("SoundFight");
		manager.readyFightManager.bellSound = Add<AudioSource>("SoundBell");
		manager.damageSound = Add<AudioSource>("SoundDamage");
		manager.defenceSound = Add<AudioSource>("SoundDefence");
		manager.introSound = Add<AudioSource>("SoundIntro");

		manager.punchText = Add<Text>("PunchText");
		manager.scoreText = Add<Text>("ScoreText");
		manager.gameOver = Add<Text>("GameOverText");
		// An animate value of 1 shows the plain game-over clip, and 2 shows the best-score one.
		var gameOver = manager.gameOver.gameObject.AddComponent<Animator>();
		gameOver.AddState("animate", 1, "GameOver");
		gameOver.AddState("animate", 2, "GameOver_BestScore");
		Add<Text>("ResultScoreText");
		// A max of 10 starts the slider full at 10. With no parent, the slider and the four
		// buttons below are roots.
		manager.slider = AddSlider("Slider", null, 10);
		manager.replayButton = AddButton("ButtonReplay", null, manager.newGame);
		manager.exitButton = AddButton("ButtonExit", null, manager.exitBoxingScene);
		manager.pauseButton = AddButton("ButtonPause", null, manager.pause);
		manager.resumeButton = AddButton("ButtonResume", null, manager.resume);
		var punches = New("CanvasPunches");
		// The punch buttons sit under this CanvasGroup, so turning off the group's interactable or
		// blocksRaycasts makes both buttons untappable.
		punches.AddComponent<CanvasGroup>();
		AddButton("ButtonLeft", punches, manager.playerBoxer.leftKick);
		AddButton("ButtonRight", punches, manager.playerBoxer.rightKick);
		// The damageLeft and damageRight parameters pick the two shake clips.
		var camera = New("Main Camera").AddComponent<Animator>();
		camera.AddState("damageLeft", 1, "Camera_Shake_Left");
		camera.AddState("damageRight", 1, "Camera_Shake_Right");
	}
}
