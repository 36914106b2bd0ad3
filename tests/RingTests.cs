/*
 * Drives the Ring and Main scenes through Host by feeding it button names, "escape" and numbers of
 * seconds to run. Each test then checks scene objects, the round and boxer states shared through
 * StateManager's static fields, and printed lines for sounds, ads and opened addresses. Most tests
 * begin with StartRound, which switches the enemy's script off and waits until the round is
 * BOXING. States and values that a test sets are then not changed by the enemy's own choices. Each
 * test instance gets a fresh output capture and cleared PlayerPrefs from GameTest.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Chain 1: Splash -> Ring <-> Main.
/// </summary>
public class RingTests : GameTest
{
	/// <summary>
	/// Opens Ring and starts the round, with the enemy's script off so that its state stays as the
	/// test sets it.
	/// </summary>
	static Enemy StartRound()
	{
		Host.Start("Ring");
		var enemy = Find<Enemy>("Enemy");
		enemy.enabled = false;
		// The 2.1 s covers the 0.6 s bell and the further 1.5 s that the start-button test shows
		// before BOXING begins.
		Play("ButtonStart", "2.1");
		Assert.Equal(MatchRoundState.BOXING, StateManager.matchRoundState);
		return enemy;
	}

	/// <summary>
	/// The property looks the Player up by name on every use, so it finds the one in the current
	/// scene after a reload or restart.
	/// </summary>
	static PlayerControls Player => Find<PlayerControls>("Player");

	[Fact]
	public void SplashLoadsRingAtOnce()
	{
		Host.Start("Splash");
		Assert.Equal("Ring", Application.loadedLevelName);
	}

	[Fact]
	public void RingOpensWithMusicHiddenEndPanelAndBanner()
	{
		Host.Start("Ring");
		Assert.True(Find<AudioSource>("FX/SoundIntroMusic").isPlaying);
		Assert.False(GameObject.Find("UI/PanelRoundEnd").activeSelf);
		Assert.Equal(MatchRoundState.STARTED, StateManager.matchRoundState);
		Assert.Contains("AdMob: SMART_BANNER banner loaded, BOTTOM", Printed);
		// EndsWith requires that showing the banner is the last line printed once Ring has loaded.
		Assert.EndsWith("AdMob: banner shown\n", Printed);

		Play("ButtonLeaderboard", "escape");
		Assert.Equal("Ring", Application.loadedLevelName);
		// Going to Main and back reloads Ring, and a count of one shows that the reload does not
		// initialise Unity Ads again.
		Assert.Equal(1, Count("Unity Ads: initialised"));
	}

	[Fact]
	public void StartButtonRingsTheBellThenStartsTheMatch()
	{
		Host.Start("Ring");
		Play("ButtonStart");
		Assert.False(Find<Image>("UI/PanelRoundStart").enabled);
		Assert.Equal("PanelRound_MoveUp", Find<Animator>("UI/PanelRoundStart").state);

		Play("0.6");
		Assert.False(Find<AudioSource>("FX/SoundIntroMusic").isPlaying);
		Assert.Contains("sound: SoundBoxingBell", Printed);
		Assert.Equal(MatchRoundState.STARTED, StateManager.matchRoundState);
		Assert.Equal(1, Count("AdMob: banner hidden"));

		Play("1.5");
		Assert.Equal(MatchRoundState.BOXING, StateManager.matchRoundState);
		// The banner is hidden once when the bell rings and again when boxing starts.
		Assert.Equal(2, Count("AdMob: banner hidden"));
	}

	[Fact]
	public void RoundClockCountsDownAndEndsTheRound()
	{
		StartRound();
		Player.PlayerPower = 50;
		Play("1");
		var clock = Find<Text>("UI/TextKO");
		int shown = int.Parse(clock.text);
		Assert.InRange(shown, 22, 25);
		var power = Find<Slider>("UI/SliderPowerOfPlayer");
		Assert.Equal(50, power.value);
		// At 50 power the bar is in the middle third and turns yellow, while the untouched enemy
		// health bar stays green, as in BarsColourByThirds.
		Assert.Equal(Color.yellow, power.colors.disabledColor);
		Assert.Equal(Color.green, Find<Slider>("UI/SliderHealthOfEnemy").colors.disabledColor);

		Play("1");
		// One more second lowers the number by two or three, so the clock runs faster than real
		// seconds, and the nine seconds that follow take it to K.O.
		Assert.InRange(shown - int.Parse(clock.text), 2, 3);
		Play("9");
		Assert.Equal("K.O.", clock.text);
		Assert.Equal(MatchRoundState.ENDED, StateManager.matchRoundState);
		Assert.True(GameObject.Find("UI/PanelRoundEnd").activeSelf);
	}

	[Fact]
	public void AttackAndDefenceSpendPowerAndHideTheButtonForTheWindow()
	{
		StartRound();
		Play("ButtonAttack");
		Assert.Equal(96, Player.PlayerPower);
		Assert.False(GameObject.Find("UI/PanelHitButtons/ButtonAttack").activeSelf);
		Play("ButtonAttack");
		Assert.Contains("ButtonAttack can't be tapped", Printed);

		// The buttons come back after half a second, so a second attack and a defence both fit. A
		// result of 98, above 96, shows that power also returns while the round runs.
		Play("0.5", "ButtonAttack", "0.5", "ButtonDefense");
		Assert.Equal(98, Player.PlayerPower);
		Assert.False(GameObject.Find("UI/PanelHitButtons/ButtonDefense").activeSelf);
		Play("0.5");
		Assert.True(GameObject.Find("UI/PanelHitButtons/ButtonDefense").activeSelf);
	}

	[Fact]
	public void ClashOfAttacksHurtsBothWithSparkleBloodAndCameraTurn()
	{
		StartRound();
		StateManager.playerState = PlayerState.ATTACKING;
		StateManager.enemyState = EnemyState.ATTACKING;
		Play("0.1");
		Assert.True(Find<ParticleSystem>("CFX_Hit_A Red").IsAlive(true));
		Assert.Contains("sound: SoundEnemyHurt", Printed);
		Assert.Contains("sound: SoundPlayerHurt", Printed);
		Assert.Equal("Camera_Turn", Find<Animator>("Main Camera").state);

		// Half a second later the camera's animation has ended, the blood sprite has faded to zero
		// alpha and both boxers are back to IDLE.
		Play("0.5");
		Assert.Equal("", Find<Animator>("Main Camera").state);
		Assert.True(Find<SpriteRenderer>("BloodSplash").color.a <= 0);
		Assert.Equal(PlayerState.IDLE, StateManager.playerState);
		Assert.Equal(EnemyState.IDLE, StateManager.enemyState);
	}

	[Fact]
	public void EnemyPicksOneActionASecond()
	{
		Host.Start("Ring");
		var enemy = Find<Enemy>("Enemy");
		enemy.EnemyPower = 50;
		// The enemy's script stays on here, so it makes its own picks, and 2.5 s leaves room for
		// only one pick after boxing starts at 2.1 s.
		Play("ButtonStart", "2.5");
		// WaitForTired at 2 s gives 6, then one pick: a punch -4 or an idle pick +6.
		if (enemy.EnemyPower == 52) {
			Assert.Contains(enemy.GetState(), new[] { "Enemy_Left_Punch", "Enemy_Right_Punch", "BoxerEnemy_Crochet_Right" });
			Assert.Contains("sound: SoundEnemyWoosh", Printed);
		} else {
			Assert.Equal(62, enemy.EnemyPower);
			Assert.Equal("BoxerEnemy_Idle", enemy.GetState());
		}
	}

	[Fact]
	public void EmptyPowerTiresABoxerForOneSecond()
	{
		var enemy = StartRound();
		Player.PlayerPower = 0;
		enemy.EnemyPower = 0;
		// Hiding the attack button first lets the final check show that recovering from tiredness
		// makes the button visible again.
		GameObject.Find("UI/PanelHitButtons/ButtonAttack").SetActive(false);
		Play("0.1");
		Assert.Equal(PlayerState.TIRED, StateManager.playerState);
		Assert.Equal(EnemyState.TIRED, StateManager.enemyState);
		enemy.enabled = true;
		// The enemy's script runs for only this one 0.1 s step and is switched off again before
		// the recovery second.
		Play("0.1");
		enemy.enabled = false;

		Play("1");
		// Both boxers come back from tiredness with 6 power, the amount the existing comment gives
		// for WaitForTired.
		Assert.Equal(6, Player.PlayerPower);
		Assert.Equal(6, enemy.EnemyPower);
		Assert.Equal(PlayerState.IDLE, StateManager.playerState);
		Assert.Equal(EnemyState.IDLE, StateManager.enemyState);
		Assert.True(GameObject.Find("UI/PanelHitButtons/ButtonAttack").activeSelf);
	}

	[Theory]
	[InlineData("Enemy")]
	[InlineData("Player")]
	public void EmptyHealthIsAKnockOut(string boxer)
	{
		var enemy = StartRound();
		if (boxer == "Enemy") enemy.EnemyHealth = 0;
		else Player.PlayerHealth = 0;
		Play("0.1");
		// The path is built from the boxer's name, so each case checks that its own bar's fill is
		// hidden at zero health.
		Assert.False(GameObject.Find("UI/SliderHealthOf" + boxer + "/Fill Area/Fill").activeSelf);
		Assert.Equal("K.O.", Find<Text>("UI/TextKO").text);
		Assert.Equal(MatchRoundState.ENDED, StateManager.matchRoundState);
		Assert.True(GameObject.Find("UI/PanelRoundEnd").activeSelf);
	}

	[Fact]
	public void RoundEndShowsScoreKeepsBestAndShowsAnAd()
	{
		var enemy = StartRound();
		enemy.EnemyHealth = 50;
		Play("10");
		Assert.Equal(MatchRoundState.ENDED, StateManager.matchRoundState);
		string score = Find<Text>("UI/PanelRoundEnd/TextScore").text;
		// The score only has to pass a bound here, and comparing its text with the stored float's
		// ToString shows that this score became BestScore.
		Assert.True(float.Parse(score) > 7000);
		Assert.Equal(score, PlayerPrefs.GetFloat("BestScore", 0).ToString());
		// The banner is refreshed and shown in consecutive lines at the end of the round, and the
		// interstitial only appears 1.5 s later.
		Assert.Contains("AdMob: banner refreshed\nAdMob: banner shown", Printed);
		Assert.DoesNotContain("interstitial shown", Printed);

		Play("1.5");
		Assert.Contains("AdMob: interstitial shown", Printed);
	}

	[Fact]
	public void EndPanelButtonsRestartExitAndShare()
	{
		StartRound();
		// Pressing escape during a round ends it, as the back-key test shows, which makes the
		// end-panel buttons available to press.
		Play("escape", "ButtonRestart");
		Assert.False(GameObject.Find("UI/PanelRoundEnd").activeSelf);
		Assert.Equal(MatchRoundState.STARTED, StateManager.matchRoundState);

		Play("ButtonLeaderboard");
		Assert.Equal("Main", Application.loadedLevelName);
		StartRound();
		Play("escape", "ButtonShare");
		Assert.Equal("Main", Application.loadedLevelName);
		StartRound();
		Play("escape", "ButtonExit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void BackKeyEndsTheRoundOrQuitsAndLeavesMain()
	{
		StartRound();
		Play("escape");
		Assert.Equal("K.O.", Find<Text>("UI/TextKO").text);
		Assert.True(GameObject.Find("UI/PanelRoundEnd").activeSelf);
		Assert.False(Engine.quit);
		// A second escape, with the end panel showing, quits the game, and so does an escape in
		// Ring before the round has started.
		Play("escape");
		Assert.True(Engine.quit);

		Host.Start("Ring");
		Play("escape");
		Assert.True(Engine.quit);

		Host.Start("Main");
		Play("escape");
		Assert.Equal("Ring", Application.loadedLevelName);
	}

	[Fact]
	public void ShareScreenOpensAddressesWhenOnline()
	{
		Host.Start("Main");
		// BestScore is set before the buttons are pressed so that the share text carries it, seen
		// URL-encoded below as My+Score%3A+1234.
		PlayerPrefs.SetFloat("BestScore", 1234);
		Play("ButtonRate", "ButtonFacebook", "ButtonTwitter", "ButtonGooglePlus", "ButtonYoutube");
		Assert.Contains("open https://plus.google.com/share", Printed);
		// Offline, only the Google+ share address is opened; online, all five buttons open an
		// address.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Assert.Equal(1, Count("open "));
		} else {
			Assert.Equal(5, Count("open "));
			Assert.Contains("open market://details", Printed);
			Assert.Contains("open https://www.facebook.com/sharer/sharer.php?u=https%3A%2F%2F", Printed);
			Assert.Contains("My+Score%3A+1234&url=https%3A%2F%2F", Printed);
			Assert.Contains("open http://www.youtube.com/subscription_center", Printed);
		}
		Play("ButtonBack");
		Assert.Equal("Ring", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(PlayerState.IDLE, EnemyState.IDLE, 100, 100)]
	[InlineData(PlayerState.IDLE, EnemyState.ATTACKING, 96.6, 100)]
	[InlineData(PlayerState.IDLE, EnemyState.DEFENCING, 100, 100)]
	[InlineData(PlayerState.ATTACKING, EnemyState.IDLE, 100, 99.1304)]
	[InlineData(PlayerState.ATTACKING, EnemyState.ATTACKING, 99.2, 98.8)]
	[InlineData(PlayerState.ATTACKING, EnemyState.DEFENCING, 99.2, 98.8)]
	[InlineData(PlayerState.DEFENCING, EnemyState.IDLE, 100, 100)]
	[InlineData(PlayerState.DEFENCING, EnemyState.ATTACKING, 99.2, 98.8)]
	[InlineData(PlayerState.DEFENCING, EnemyState.DEFENCING, 100, 100)]
	public void EachExchangeDealsItsDamageOncePerWindow(PlayerState player, EnemyState enemyState, float playerHealth, float enemyHealth)
	{
		var enemy = StartRound();
		Player.PlayerPower = 60;
		enemy.EnemyPower = 40;
		StateManager.playerState = player;
		StateManager.enemyState = enemyState;
		// Each row runs 0.3 s over several frame steps yet expects one exchange's damage, so a
		// pair of states hurts only once per window.
		Play("0.3");
		Assert.Equal(playerHealth, Player.PlayerHealth, 3);
		Assert.Equal(enemyHealth, enemy.EnemyHealth, 3);
	}

	[Theory]
	[InlineData(67, "green")]
	[InlineData(66, "yellow")]
	[InlineData(33, "red")]
	public void BarsColourByThirds(int value, string colour)
	{
		var enemy = StartRound();
		// A chained assignment puts the same value into both of the player's bars and both of the
		// enemy's.
		Player.PlayerPower = Player.PlayerHealth = enemy.EnemyPower = enemy.EnemyHealth = value;
		Play("0.1");
		// The cases set the boundaries: 67 is green and 66 is yellow, so green lies above 66, and
		// 33 is already red, so red covers 33 and below.
		var expected = colour == "green" ? Color.green : colour == "yellow" ? Color.yellow : Color.red;
		foreach (var bar in new[] { "HealthOfEnemy", "PowerOfEnemy", "HealthOfPlayer", "PowerOfPlayer" }) {
			Assert.Equal(expected, Find<Slider>("UI/Slider" + bar).colors.disabledColor);
		}
	}

	[Fact]
	public void ScoreIsTheLeadTimesHundredAndTheBestNeverGoesDown()
	{
		Host.Start("Ring");
		var healthbar = Find<Healthbar>("UI");
		var enemy = Find<Enemy>("Enemy");
		enemy.EnemyHealth = 98.766f;
		// Read as a lead of 1.234 times 100, the value 123.4 comes out as 124, and that becomes
		// the stored best.
		Assert.Equal(124, healthbar.CalculateCurrentScore());
		enemy.EnemyHealth = 99.5f;
		// A lower score of 50 is still returned, but the stored best stays at 124.
		Assert.Equal(50, healthbar.CalculateCurrentScore());
		Assert.Equal(124, PlayerPrefs.GetFloat("BestScore", 0));

		// A lead over an enemy whose total is still 100 scores nothing, and so does a loss.
		Player.UpdatePlayerScore(5);
		enemy.EnemyHealth = 100;
		Assert.Equal(0, healthbar.CalculateCurrentScore());
		Player.PlayerHealth = 90;
		Assert.Equal(0, healthbar.CalculateCurrentScore());
		Assert.Equal(124, PlayerPrefs.GetFloat("BestScore", 0));
	}

	[Fact]
	public void PowerAndHealthStayWithinZeroToHundred()
	{
		Host.Start("Ring");
		var enemy = Find<Enemy>("Enemy");
		foreach (int change in new[] { 10, -150 }) {
			Player.UpdatePlayerPower(change);
			Player.UpdatePlayerHealth(change);
			enemy.UpdateEnemyPower(change);
			enemy.UpdateEnemyHealth(change);
			float bound = change > 0 ? 100 : 0;
			// A gain of +10 stops at 100 for all four values, and a loss of -150 then stops at 0
			// rather than going negative.
			Assert.Equal(new[] { bound, bound, bound, bound }, new[] { Player.PlayerPower, Player.PlayerHealth, enemy.EnemyPower, enemy.EnemyHealth });
		}
	}
}
