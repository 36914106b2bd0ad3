/*
 * Drives the splash, main menu and boxing scenes through Host.Start and Play, and checks what the
 * player would see: scene names, texts, printed sounds and ad lines, animator states, button
 * states and the saved best score. Fight, Punch and EndGame build a round in game time. Fight
 * waits out Ready/Fight. Punch makes the enemy throw one kick and waits for its clip to finish.
 * EndGame empties the health slider, so the tests built on it reach the game-over screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Chain 2: SceneSplash -> SceneMainMenu -> SceneBoxing.
/// </summary>
public class BoxingTests : GameTest
{
	static GameManager Manager => Find<GameManager>("GameManager");

	/// <summary>
	/// Plays Ready/Fight with the enemy's random punches held off, so that the test throws them.
	/// </summary>
	static Animator Fight()
	{
		var enemy = Find<Animator>("BoxerEnemy");
		// 9 matches neither kick state, since only 1 and 2 exist. The enemy's animator therefore
		// stays out of both while the 2.1 s pass, which reach beyond the fightTextFinished event
		// at 2 s.
		enemy.SetInteger("enemyKick", 9);
		Play("2.1");
		// Disabling the enemy script once the fight has begun leaves the kicks to the test.
		// Setting 0 keeps the enemy idle until Punch picks a hand.
		Manager.enemyBoxer.enabled = false;
		enemy.SetInteger("enemyKick", 0);
		return enemy;
	}

	static void Punch(Animator enemy, int hand, int times = 1)
	{
		for (int i = 0; i < times; i++) {
			// 1 throws the left kick and 2 the right. 0.8 s (24 frames) runs past the clip's
			// handle event at 0.5 s and GoToIdle at 0.7 s.
			enemy.SetInteger("enemyKick", hand);
			Play("0.8");
		}
	}

	/// <summary>
	/// Blocks one left punch when asked, then takes ten right ones: the slider empties.
	/// </summary>
	static void EndGame(Animator enemy, bool blockOne)
	{
		if (blockOne) {
			// The left guard goes up first, so the single left kick is blocked and scores 1 before
			// the right kicks come.
			Play("ButtonLeft");
			Punch(enemy, 1);
		}
		// Each unblocked kick takes 1 of the slider's 10, so ten kicks empty it.
		Punch(enemy, 2, 10);
	}

	[Fact]
	public void SplashOpensTheMenuAfterOneSecond()
	{
		Host.Start("SceneSplash");
		// Together with the first frame, 0.9 s makes 28 frames, about 0.93 s, which is short of
		// one second. 0.2 s more adds 6 frames and passes it.
		Play("0.9");
		Assert.Equal("SceneSplash", Application.loadedLevelName);
		Play("0.2");
		Assert.Equal("SceneMainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuKeepsTheScreenOnShowsTheBannerStartsAndQuits()
	{
		Screen.sleepTimeout = 0;
		Host.Start("SceneMainMenu");
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// The two lines must be printed one right after the other: the load, then the show.
		Assert.Contains("AdMob: SMART_BANNER banner loaded, BOTTOM\nAdMob: banner shown", Printed);
		Play("ButtonStart");
		Assert.Equal("SceneBoxing", Application.loadedLevelName);

		// Each Host.Start relaunches the game and clears quit, so the exit button and the back key
		// are each checked from a fresh menu.
		Host.Start("SceneMainMenu");
		Play("ButtonExit");
		Assert.True(Engine.quit);
		Host.Start("SceneMainMenu");
		Play("escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ReadyThenFightThenTheBoxersStart()
	{
		Host.Start("SceneBoxing");
		var text = Find<Text>("ReadyFightText");
		Assert.Equal("Ready!", text.text);
		Assert.Contains("sound: SoundReady", Printed);
		// One second in, the text has moved on to Fight!, yet both boxers stay disabled until the
		// 2 s mark has passed.
		Play("1");
		Assert.Equal("Fight!", text.text);
		Assert.Contains("sound: SoundFight", Printed);
		Assert.False(Manager.enemyBoxer.enabled || Manager.playerBoxer.enabled);
		Play("1.1");
		Assert.True(Manager.enemyBoxer.enabled && Manager.playerBoxer.enabled);
	}

	[Fact]
	public void AGuardBlocksAPunchOnItsSideAndAnOpenPunchHurts()
	{
		Host.Start("SceneBoxing");
		var enemy = Fight();
		Play("ButtonLeft");
		Punch(enemy, 1);
		Assert.Equal("Score: 1", Find<Text>("ScoreText").text);
		Assert.Equal("Punch: 0", Find<Text>("PunchText").text);
		Assert.Contains("sound: SoundDefence", Printed);

		Punch(enemy, 2);
		Assert.Equal("Punch: 1", Find<Text>("PunchText").text);
		Assert.Contains("sound: SoundDamage", Printed);
		Assert.Equal("Camera_Shake_Right", Find<Animator>("Main Camera").state);
		// One open kick takes the slider from 10 to 9, which is still green.
		Assert.Equal(9, Manager.slider.value);
		Assert.Equal(Color.green, Manager.slider.colors.disabledColor);
	}

	[Fact]
	public void GuardHoldsForItsClipAndNotBeforeTheFight()
	{
		Host.Start("SceneBoxing");
		// A guard tapped during Ready/Fight leaves defenceArm at 0.
		Play("ButtonRight");
		Assert.Equal(0, Find<Animator>("BoxerPlayer").GetInteger("defenceArm"));
		Fight();
		Play("ButtonRight");
		Assert.Equal("right", Manager.playerBoxer.getDefenceArm());
		Assert.Equal("Defence_Right", Find<Animator>("BoxerPlayer").state);
		// 1.1 s passes the guard clip's GoToIdle at 1 s, so the guard drops.
		Play("1.1");
		Assert.Null(Manager.playerBoxer.getDefenceArm());
	}

	[Fact]
	public void EmptySliderEndsTheGameWithTheScoreAndANewBest()
	{
		Host.Start("SceneBoxing");
		EndGame(Fight(), true);
		Assert.False(Manager.enemyBoxer.enabled || Manager.playerBoxer.enabled);
		Assert.True(Manager.replayButton.interactable && Manager.exitButton.interactable);
		Assert.False(Manager.pauseButton.interactable || Manager.resumeButton.interactable);
		// One blocked kick scores 1 and beats the saved best of 0, so the best-score clip plays
		// and 1 is saved.
		Assert.Equal("Score: 1\nBest: 0", Find<Text>("ResultScoreText").text);
		Assert.Equal("GameOver_BestScore", Find<Animator>("GameOverText").state);
		Assert.Equal(1, PlayerPrefs.GetInt("BestScore", 0));
		// After the game ends, the punch buttons can't be tapped, and the interstitial follows
		// within 0.8 s.
		Play("ButtonLeft");
		Assert.Contains("ButtonLeft can't be tapped", Printed);
		Play("0.8");
		Assert.Contains("AdMob: interstitial shown", Printed);
		// The back key after game over gives no resume: the resume button stays off and the boxers
		// stay disabled.
		Play("escape", "ButtonResume");
		Assert.False(Manager.resumeButton.interactable || Manager.enemyBoxer.enabled || Manager.playerBoxer.enabled);
	}

	[Fact]
	public void PauseResumeReplayAndExit()
	{
		Host.Start("SceneBoxing");
		// Pausing during Ready/Fight keeps the boxers disabled even after the 2.1 s that would
		// otherwise start them.
		Play("ButtonPause", "2.1");
		Assert.False(Manager.enemyBoxer.enabled || Manager.playerBoxer.enabled);
		Assert.True(Manager.resumeButton.interactable && Manager.replayButton.interactable && Manager.exitButton.interactable);
		Assert.False(Manager.pauseButton.interactable);
		Play("ButtonLeft");
		Assert.Contains("ButtonLeft can't be tapped", Printed);

		Play("ButtonResume");
		Assert.True(Manager.enemyBoxer.enabled && Manager.playerBoxer.enabled && Manager.pauseButton.interactable);
		Assert.False(Manager.resumeButton.interactable || Manager.replayButton.interactable || Manager.exitButton.interactable);
		// During a running game, the back key pauses just as ButtonPause does.
		Play("escape");
		Assert.True(Manager.resumeButton.interactable);
		// Replay resets within the scene: Ready! shows again, no punches are counted, and the
		// slider is back at 10.
		Play("ButtonReplay");
		Assert.Equal("Ready!", Find<Text>("ReadyFightText").text);
		Assert.Equal("Punch: 0", Find<Text>("PunchText").text);
		Assert.Equal(10, Manager.slider.value);
		// The first escape pauses, and the second leaves for the main menu.
		Play("escape", "escape");
		Assert.Equal("SceneMainMenu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(2, false, "Score: 1")]
	[InlineData(1, true, "Punch: 1")]
	public void RightGuardDecidesBlockOrPunch(int hand, bool punched, string counted)
	{
		Host.Start("SceneBoxing");
		var enemy = Fight();
		Play("ButtonRight");
		// The right guard blocks only the right kick (hand 2), which scores 1. A left kick gets
		// through and shakes the camera left.
		Punch(enemy, hand);
		Assert.Equal(counted, Find<Text>(punched ? "PunchText" : "ScoreText").text);
		Assert.Equal(punched ? "Camera_Shake_Left" : "", Find<Animator>("Main Camera").state);
	}

	[Theory]
	[InlineData(3, "green")]
	[InlineData(4, "yellow")]
	[InlineData(7, "red")]
	public void SliderColoursByThirds(int punches, string colour)
	{
		Host.Start("SceneBoxing");
		// 3, 4 and 7 open kicks leave 7, 6 and 3 of 10, which show green, yellow and red.
		Punch(Fight(), 2, punches);
		var expected = colour == "green" ? Color.green : colour == "yellow" ? Color.yellow : Color.red;
		Assert.Equal(expected, Manager.slider.colors.disabledColor);
	}

	[Fact]
	public void AdAfterGameOneAndEveryThirdAndTheBestNeverGoesDown()
	{
		Host.Start("SceneBoxing");
		var enemy = Fight();
		EndGame(enemy, true);
		Play("1");
		// One second after the first game ends, the ad has shown once.
		Assert.Equal(1, Count("interstitial shown"));

		Play("ButtonReplay");
		Fight();
		EndGame(enemy, false);
		Play("1");
		// The second game scores 0 and can't lower the saved best of 1. The plain GameOver clip
		// plays, no ad shows, and the intro music plays again.
		Assert.Equal("Score: 0\nBest: 1", Find<Text>("ResultScoreText").text);
		Assert.Equal("GameOver", Find<Animator>("GameOverText").state);
		Assert.Equal(1, PlayerPrefs.GetInt("BestScore", 0));
		Assert.Equal(1, Count("interstitial shown"));
		Assert.True(Manager.introSound.isPlaying);

		Play("ButtonReplay");
		Fight();
		EndGame(enemy, false);
		Play("1");
		// The third game brings the second ad, so ads follow the first game and every third one.
		Assert.Equal(2, Count("interstitial shown"));
	}
}
