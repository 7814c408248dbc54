/*
 * Plays the game through Example.Play: each test types commands, then checks the written report
 * (its == scene headers, + and - object lines, and labels and buttons screens) and the PlayerPrefs
 * left behind. Before each test the constructor clears the prefs, the login, the ads flag and the
 * recorded ads and shares, since they outlive a run. Save writes progress before Play, so the menu
 * offers Continue. Typed turns each aim line into a flick at the moment the line is read, after
 * the earlier commands have run. Bottles builds flick commands, and Keys builds the list of key
 * names the assertions compare.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Ads;
using Facebook;
using UnityEngine;
using Xunit;

// The scripts share static state (PlayerPrefs, Levels.isAds, BottleGame.stopPlayerInstance, ...).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the player can do, played through the example's own scene building and command reading.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Clicks start, then continueStyle in the window that saved progress brings up; without saved
	/// progress there is no such window.
	/// </summary>
	const string Continue = "click startgameStyle\nclick continueStyle\n";
	/// <summary>
	/// The aim line looks up Bomb(Clone) only when it is reached, so the bomb must be on the field
	/// after the 57 s wait, or Find returns null and the test throws.
	/// </summary>
	const string ToBombScreen = Continue + "wait 57\naim Bomb\nwait 2\n";
	// Starts the clock with a release off the ball and lets the round run out.
	const string ToResult = "flick 100 100 300 100\nwait 62\n";

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		FacebookHandlerScript._islogin = false;
		Levels.isAds = true;
		AdService.shown.Clear();
		FacebookService.shared.Clear();
	}

	static void Save(int level, int levelEndScore, int target)
	{
		PlayerPrefs.SetInt("Level", level);
		PlayerPrefs.SetInt("LevelEndScore", levelEndScore);
		PlayerPrefs.SetInt("Target", target);
		PlayerPrefs.SetInt("HighScore", 70);
	}

	/// <summary>
	/// Key names in ordinal order, so an assertion can state the whole set of keys left.
	/// </summary>
	static string Keys() => string.Join(" ", PlayerPrefs.keys.Keys.OrderBy(k => k, StringComparer.Ordinal));

	/// <summary>
	/// Each flick releases from the centre to x on the same row, then waits 25 frames; releases 677
	/// to 1243 aim at bottles 1 to 6.
	/// </summary>
	static string Bottles(params int[] releases) => string.Concat(releases.Select(x => "flick 960 540 " + x + " 540\nwait 0.5\n"));

	/// <summary>Plays the commands from the menu. "aim NAME" flicks the ball at NAME(Clone).</summary>
	static string Play(string commands)
	{
		StringWriter output = new StringWriter();
		Example.Play(new Typed(commands), output);
		return output.ToString();
	}

	/// <summary>
	/// Example.Play reads a line only after the previous command's frames, so an aim sees the
	/// target where it is at that moment.
	/// </summary>
	sealed class Typed : StringReader
	{
		public Typed(string commands) : base(commands) { }

		public override string ReadLine()
		{
			string line = base.ReadLine();
			if (line == null || !line.StartsWith("aim "))
				return line;
			// Instantiate names copies NAME(Clone); with none in the scene, Find gives null and
			// the test throws.
			float x = GameObject.Find(line.Substring(4) + "(Clone)").transform.position.x;
			// Uses 113 pixels per unit of x, the spacing of the bottle releases: a target at x 1
			// gives 1073, and one at -2.5 gives 677 after truncation.
			return "flick 960 540 " + (int)(960 + 113 * x) + " 540";
		}
	}

	[Fact]
	public void NewGameWithoutSavedProgressGoesStraightToLevelOne()
	{
		// Left by an earlier game that reached a bonus level.
		PlayerPrefs.SetInt("isBonus", 1);
		// isBonus is set but no Level is saved, so the first click starts level 1 at once.
		string output = Play("click startgameStyle");

		Assert.Contains("labels: Score : 0 | Target : 50 | Level : 1 | Time : 60", output);
		Assert.DoesNotContain("Continue", output);
		Assert.Equal((0, 1, 0, 50, 60), (PlayerPrefs.GetInt("Score"), PlayerPrefs.GetInt("Level"),
			PlayerPrefs.GetInt("LevelEndScore"), PlayerPrefs.GetInt("Target"), PlayerPrefs.GetInt("TimeLimit")));
	}

	[Fact]
	public void RoundScoresHitsInARowUntilTimeUp()
	{
		// An off-ball release starts the clock; bottles 1 and 2 in a row (1 + 2), a miss between
		// bottles 3 and 4, then bottle 3 (1 again).
		string output = Play("click startgameStyle\nflick 100 100 300 100\nwait 1\nflick 960 540 677 540\nwait 1\n"
			+ "flick 960 540 790 540\nwait 1\nflick 960 540 960 540\nwait 1\nflick 960 540 903 540\nwait 1\nwait 57");

		Assert.Contains("Score : 0 | Target : 50 | Level : 1 | Time : 59", output);
		Assert.Contains("+ BrokeAnimation(Clone) (-2.5, 0, 10)", output);
		// The row scores 1 + 2, then the hit after the miss scores 1 again, giving 4.
		Assert.Contains("Score : 4 | Target : 50", output);
		Assert.Contains("+ TimeUP(Clone)", output);
		// At time up, 4 is under the target of 50, so the game ends and the Levels scene shows
		// Game Over.
		Assert.Contains("== Levels\nlabels: Game Over | Score 4", output);
		Assert.Equal(4, PlayerPrefs.GetInt("Score"));
	}

	[Fact]
	public void ContinueKeepsTheSavedLevelAndNewGameInItsWindowStartsAfresh()
	{
		Save(3, 200, 420);
		string output = Play(Continue);

		Assert.Contains("labels: Continue | New Game", output);
		// Continue shows the saved LevelEndScore, 200, and the target 420 at level 3.
		Assert.Contains("labels: Score : 200 | Target : 420 | Level : 3 | Time : 60", output);

		Save(3, 200, 420);
		// The second startgameStyle click is the window's New Game.
		Assert.Contains("labels: Score : 0 | Target : 50 | Level : 1 | Time : 60", Play("click startgameStyle\nclick startgameStyle"));

		// The game over at bonus level 5 unlocked shield, bomb and bonus; New Game clears them.
		Save(5, 300, 750);
		Assert.Contains("labels: Score : 0 | Target : 50 | Level : 1 | Time : 60", Play(Continue + ToResult + "key Escape\nclick startgameStyle\nclick startgameStyle"));
	}

	[Fact]
	public void SoundButtonsTurnTheVolumeOffAndOn()
	{
		Assert.Contains("buttons: startgameStyle quitStyle musicOffStyle fbStyle", Play("click musicOnStyle"));
		// Clicking the on style sets isSound1 to 1 and mutes; the menu then offers musicOffStyle.
		Assert.Equal((1, 0f), (PlayerPrefs.GetInt("isSound1"), AudioListener.volume));

		Play("click musicOffStyle");
		Assert.Equal((0, 0.6f), (PlayerPrefs.GetInt("isSound1"), AudioListener.volume));
	}

	[Fact]
	public void FacebookButtonLogsInThenOut()
	{
		Assert.Contains("labels: Logout", Play("click fbStyle"));
		Assert.True(FacebookHandlerScript._islogin);

		Play("click fbStyle");
		Assert.False(FacebookHandlerScript._islogin);
	}

	[Fact]
	public void LeavingTheMenuKeepsOnlyProgressForTheNextStart()
	{
		Save(2, 78, 180);
		PlayerPrefs.SetInt("Score", 5);
		// notExitStyle closes the prompt and closeBtnStyle quits; the last click is never read,
		// because reading stops at the quit.
		string output = Play("click quitStyle\nclick notExitStyle\nclick quitStyle\nclick closeBtnStyle\nclick startgameStyle");

		Assert.Contains("labels: Do You Want Exit ? | NO | YES", output);
		Assert.Equal(2, Regex.Matches(output, "== Startup").Count);
		Assert.EndsWith("quit\n", output);
		// Score 5 is gone; only the four progress keys survive the quit.
		Assert.Equal("HighScore Level LevelEndScore Target", Keys());
		Assert.Contains("labels: Continue | New Game", Play("click startgameStyle"));

		PlayerPrefs.SetInt("Score", 5);
		Assert.EndsWith("quit\n", Play("key Escape"));
		Assert.Equal("HighScore Level LevelEndScore Target", Keys());
	}

	[Fact]
	public void FullRowShowsStarsAndRefillsAndBonusRoundRefillsEachBottle()
	{
		// Seven hits in a row: six bottles, then bottle 1 again after the refill.
		string output = Play("click startgameStyle\n" + Bottles(677, 790, 903, 1017, 1130, 1243) + "wait 1\n" + Bottles(677) + "wait 1");

		Assert.Contains("+ Stars(Clone)", output);
		Assert.Equal(2, Regex.Matches(output, @"\+ BrokeAnimation\(Clone\) \(-2.5").Count);
		// 1 + 2 + ... + 7 = 28, because the increment keeps climbing across the refill.
		Assert.Equal(28, PlayerPrefs.GetInt("Score"));

		Save(5, 300, 750);
		output = Play(Continue + Bottles(677) + "wait 0.5\n" + Bottles(677) + "wait 31");

		// Level 5 is a bonus stage: no target, and 30 s on the clock.
		Assert.Contains("labels: Score : 300 | Bonus Stage | Level : 5 | Time : 30", output);
		// Bottle 1 breaks twice, half a second apart, so it refilled on its own.
		Assert.Equal(2, Regex.Matches(output, @"\+ BrokeAnimation\(Clone\) \(-2.5").Count);
		Assert.DoesNotContain("Shield", output);
		Assert.Contains("== Levels", output);
	}

	[Fact]
	public void ShieldThrowsTheBallBackAndGoesAfterItsLife()
	{
		Save(2, 78, 180);
		string output = Play(Continue + "wait 27\naim Shield\nwait 1");

		Assert.Contains("+ Shield(Clone)", output);
		// Some object moves back toward the camera, that is, with a negative z velocity.
		Assert.Contains(Engine.objects, o => o.GetComponent<Rigidbody>()?.velocity.z < 0);
		Assert.DoesNotContain("BrokeAnimation", output);

		Save(2, 78, 180);
		// By 34 s after Continue, the shield has left the scene.
		Assert.Contains("- Shield(Clone)", Play(Continue + "wait 27\nwait 7"));
	}

	[Fact]
	public void ShieldGoesOnceFiveBottlesAreBroken()
	{
		// The shield is there from 26 s at the latest and lives at least 4 s from 24 s at the
		// earliest; all six bottles are flicked at once and the run ends before 28 s.
		Save(2, 78, 180);
		// The wait of 26.1 s plus 0.06 s of settle, six flicks of five frames (0.6 s) and 0.86 s
		// come to about 27.6 s after Continue.
		string output = Play(Continue + "wait 26.1\nflick 960 540 677 540\nflick 960 540 790 540\nflick 960 540 903 540\n"
			+ "flick 960 540 1017 540\nflick 960 540 1130 540\nflick 960 540 1243 540\nwait 0.8");

		Assert.True(Regex.Matches(output, "BrokeAnimation").Count >= 5);
		Assert.Contains("- Shield(Clone)", output);
	}

	[Fact]
	public void BombEndsTheRoundWithTheScoreItStartedWith()
	{
		Save(3, 200, 420);
		string output = Play(ToBombScreen);

		Assert.Contains("+ Bomb(Clone)", output);
		Assert.Contains("== BombHit\nlabels: Booom !!! | Score 200", output);
		// Continue set the shield and bomb flags; the round read them once.
		Assert.Contains("+ Shield(Clone)", output);
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("isShield"), PlayerPrefs.GetInt("isBomb")));
	}

	[Fact]
	public void PauseFreezesTheClockAndTheBall()
	{
		string output = Play("click startgameStyle\nflick 960 540 677 540\nwait 0.3\nclick pauseStyle\nwait 5\nclick resumeStyle\nwait 1");

		// Nothing appears or goes during the 5 s pause, and the clock still reads 59 after it;
		// bottle 1 breaks only after resume.
		Assert.Contains("Time : 59 | Game Pause\nbuttons: pauseStyle resumeStyle menuStyle restartStyle\n"
			+ "labels: Score : 0 | Target : 50 | Level : 1 | Time : 59\nbuttons: pauseStyle\n+ BrokeAnimation", output);
	}

	[Fact]
	public void PauseMenuRestartsOrLeavesTheRound()
	{
		Save(3, 200, 420);
		string output = Play(Continue + "click pauseStyle\nclick restartStyle\n" + Bottles(677) + "wait 1");

		Assert.Contains("labels: Score : 0 | Target : 50 | Level : 1 | Time : 60", output);
		Assert.Contains("+ BrokeAnimation", output);
		// HighScore stays 70, while the target and end score go back to level 1's.
		Assert.Equal((70, 50, 0), (PlayerPrefs.GetInt("HighScore"), PlayerPrefs.GetInt("Target"), PlayerPrefs.GetInt("LevelEndScore")));

		Save(3, 200, 420);
		// The menu is the last thing written; with isSound1 unset, it offers musicOnStyle.
		Assert.EndsWith("== Startup\nlabels: \nbuttons: startgameStyle quitStyle musicOnStyle fbStyle\n", Play(Continue + "click pauseStyle\nclick menuStyle"));
		Assert.Equal((70, 420), (PlayerPrefs.GetInt("HighScore"), PlayerPrefs.GetInt("Target")));
		Assert.Contains("== Startup", Play(Continue + "key Escape"));
		// Escape from the pause window still lets the next game take flicks.
		PlayerPrefs.DeleteAll();
		Assert.Contains("+ BrokeAnimation", Play("click startgameStyle\nclick pauseStyle\nkey Escape\nclick startgameStyle\n" + Bottles(677) + "wait 1"));
	}

	[Theory]
	[InlineData(1, 60, "Stage 1 Clear | Your Score : 60 | High Score : 70 | Next Target : 180")]
	[InlineData(4, 80, "Stage 4 Clear | Your Score : 80 | High Score : 80 | Bonus Stage")]
	[InlineData(2, 100, "Game Over | Score 100 | share | Share")]
	public void ResultClearsAboveTheTargetOrOnEveryFourthLevel(int level, int score, string result)
	{
		Save(level, score, 0);

		// ToResult hits nothing, so each result shows the saved score: 60, 80 or 100.
		Assert.Contains("labels: " + result + "\n", Play(Continue + ToResult));
	}

	[Fact]
	public void StageClearPlaysOnOrSavesForTheMenu()
	{
		Save(1, 60, 50);
		Assert.Contains("labels: Score : 60 | Target : 180 | Level : 2 | Time : 60", Play(Continue + ToResult + "click nextStyle"));

		Save(1, 60, 50);
		Assert.Contains("labels: Continue | New Game", Play(Continue + ToResult + "click mainMenuStyle\nclick startgameStyle"));

		Save(1, 60, 50);
		Assert.EndsWith("quit\n", Play(Continue + ToResult + "click quitStyle\nclick closeBtnStyle"));
		// Quitting from stage clear saves level 2 with score 60 and target 180.
		Assert.Equal((2, 60, 180), (PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("LevelEndScore"), PlayerPrefs.GetInt("Target")));
	}

	[Fact]
	public void GameOverShowsTheAdOnceAndOffersRetryShareAndExit()
	{
		PlayerPrefs.SetInt("HighScore", 70);
		// Run writes a screen only when it differs from the last, so leaving the exit prompt
		// writes Game Over a third time.
		string output = Play("click startgameStyle\n" + ToResult + "click retryStyle\n" + ToResult + "click fbShareStyle\n"
			+ "click quitStyle\nclick notExitStyle\nclick quitStyle\nclick closeBtnStyle");

		// Two rounds over, and back from the exit prompt once.
		Assert.Equal(3, Regex.Matches(output, "labels: Game Over \\| Score 0").Count);
		Assert.Equal(new[] { "defaultZone" }, AdService.shown);
		Assert.Equal(new[] { "My score : 0" }, FacebookService.shared);
		Assert.EndsWith("quit\n", output);
		Assert.Equal("HighScore Level LevelEndScore Target", Keys());
		Assert.Equal(70, PlayerPrefs.GetInt("HighScore"));

		string menu = "== Startup\nlabels: \nbuttons: startgameStyle quitStyle musicOnStyle fbStyle\n";
		Assert.EndsWith(menu, Play("click startgameStyle\n" + ToResult + "key Escape"));
		Assert.EndsWith(menu, Play("click startgameStyle\n" + ToResult + "click mainMenuStyle"));
		// A game over at level 1 leaves level 1, target 50 and HighScore 70.
		Assert.Equal((1, 50, 70), (PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("Target"), PlayerPrefs.GetInt("HighScore")));

		// The menu keeps the score of the last stage cleared, so the level can be continued.
		Save(2, 78, 180);
		Assert.Contains("labels: Continue | New Game", Play(Continue + ToResult + "click mainMenuStyle\nclick startgameStyle"));
		Assert.Equal(78, PlayerPrefs.GetInt("LevelEndScore"));
	}

	[Fact]
	public void BombScreenRetriesTheLevelStartsAfreshOrExits()
	{
		Save(3, 200, 420);
		string output = Play(ToBombScreen + "click retryStyle\nwait 57");
		// The search starts after the bomb screen, so this is the retried round at level 3.
		Assert.Contains("labels: Score : 200 | Target : 420 | Level : 3 | Time : 60", output.Substring(output.IndexOf("== BombHit")));
		Assert.Equal(2, Regex.Matches(output, @"\+ Bomb\(Clone\)").Count);

		Save(3, 200, 420);
		Assert.Contains("labels: Score : 0 | Target : 50 | Level : 1 | Time : 60", Play(ToBombScreen + "click newgameStyle"));
		Assert.Equal(70, PlayerPrefs.GetInt("HighScore"));

		Save(3, 200, 420);
		output = Play(ToBombScreen + "click quitStyle\nclick notExitStyle\nclick quitStyle\nclick closeBtnStyle");
		Assert.Equal(2, Regex.Matches(output, "labels: Booom !!! \\| Score 200\n").Count);
		Assert.EndsWith("quit\n", output);
		// No Level key is left, so a later GetInt reads its default of 0.
		Assert.Equal("HighScore LevelEndScore Target", Keys());
	}
}
