/*
 * Each test starts a run in GameScene, drives it with input lines through Play.Do, and checks the
 * printed output, the Global counters and the Player's state once the run ends or pauses.
 */
using UnityEngine;
using Xunit;

public class GameOverTests
{
	[Fact]
	public void HittingAnObstacleEndsTheRunBanksTheManaAndSubmitsTheNewBest()
	{
		Player p = Run.Start();
		// The load message is sent first, and its effect is read from the API's private flag by
		// reflection.
		Play.Do("send KongregateAPI OnKongregateAPILoaded 7|runner|tok", "wait 0.5");
		Assert.True(Run.Field<bool>(Play.Find<KongregateAPI>("KongregateAPI"), "isKongregateReady"));
		p.SetMana(7);
		Run.Obstacle(13, 20);
		string output = Play.Do("wait 1");
		Assert.True(p.GetDead());
		int score = p.GetScore();
		// Splitting by the submit text gives one more piece than there are matches, so three
		// submits of this score give four pieces and a count of 3.
		Assert.Equal(3, output.Split("ExternalCall kongregate.stats.submit(HighScore, " + score + ")").Length - 1);
		// The run's 7 mana moves into the Global stock, and the score becomes both the best score
		// and its stored copy.
		Assert.Equal(new[] { 7, score, score }, new[] { Play.Global.GetMana(), Play.Global.GetBestScore(), Play.Global.bestScoreSql });
		string shown = Play.Do("wait 2.5", "show");
		foreach (string label in new[] { "\"" + score + "\"", "\"Restart\"", "\"Menu\"", "\"NEW HIGHSCORE\"" })
			Assert.Contains(label, shown);
		Assert.Contains("scene GameScene", Play.Do("mouse 400 250", "click", "wait 0.1"));
	}

	[Fact]
	public void TheBestScoreIsBeatenOnlyByAHigherScore()
	{
		Run.Start();
		Play.Global.SetBestScore(300);
		Assert.Contains("NEW HIGHSCORE!", Play.Do("wait 1.5", "show"));

		Player p = Run.Start();
		Play.Global.SetBestScore(100000);
		Play.Global.SetMana(10);
		Play.Do("wait 0.1");
		p.SetMana(2);
		Run.Obstacle(13, 20);
		string output = Play.Do("wait 3.5", "show");
		Assert.DoesNotContain("HIGHSCORE", output);
		Assert.DoesNotContain("ExternalCall", output);
		// 12 is the 10 already in stock plus the 2 the run had.
		Assert.Equal(new[] { 12, 100000 }, new[] { Play.Global.GetMana(), Play.Global.GetBestScore() });
		Assert.Contains("scene Menu", Play.Do("tap escape", "wait 0.1"));
	}

	[Fact]
	public void PauseStopsTimeAndTheScreenKeysWork()
	{
		Player p = Run.Start();
		Play.Do("wait 1", "tap p");
		float z = p.transform.position.z;
		Assert.Contains("\"Pause\"", Play.Do("wait 1", "show"));
		Assert.Equal(z, p.transform.position.z);
		Play.Do("tap [0]", "wait 1");
		Assert.True(p.transform.position.z > z + 25);
		Play.Do("tap f1");
		Assert.True(Screen.fullScreen);
		Play.Do("tap o");
		Assert.Equal(new[] { 1376, 768 }, new[] { Screen.width, Screen.height });
	}
}
