using System.IO;
using UnityEngine;
using Xunit;

// The scripts share static state (PlayerPrefs, Levels.isAds, BottleGame.stopPlayerInstance, ...).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of the game, played through the example's own scene building and command reading.
/// </summary>
public class JobTests
{
	public JobTests()
	{
		PlayerPrefs.DeleteAll();
	}

	/// <summary>Plays the commands from the menu. "aim NAME" flicks the ball at NAME(Clone).</summary>
	static string Play(string commands)
	{
		StringWriter output = new StringWriter();
		Example.Play(new Typed(commands), output);
		return output.ToString();
	}

	sealed class Typed : StringReader
	{
		public Typed(string commands) : base(commands) { }

		public override string ReadLine()
		{
			string line = base.ReadLine();
			if (line == null || !line.StartsWith("aim "))
				return line;
			float x = GameObject.Find(line.Substring(4) + "(Clone)").transform.position.x;
			return "flick 960 540 " + (int)(960 + 113 * x) + " 540";
		}
	}

	[Fact]
	public void NewGameWithoutSavedProgressGoesStraightToLevelOne()
	{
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
		Assert.Contains("Score : 4 | Target : 50", output);
		Assert.Contains("+ TimeUP(Clone)", output);
		Assert.Contains("== Levels\nlabels: Game Over | Score 4", output);
		Assert.Equal(4, PlayerPrefs.GetInt("Score"));
	}
}
