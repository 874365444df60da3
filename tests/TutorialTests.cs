/*
 * Drives the tutorial step by step through scripted key taps and waits, and checks both the text
 * it shows and the counters it leaves in Global. Mana is set before the tutorial and checked after
 * it to confirm that the tutorial swaps in its own amounts and puts the player's back when it
 * ends.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// Presses return to move to the next step, waits the given seconds and returns the printed
	/// state.
	/// </summary>
	static string Next(string wait)
	{
		return Play.Do("tap return", "wait " + wait, "show");
	}

	[Fact]
	public void EveryStepInTurnThenANormalRun()
	{
		Play.Start("GameScene");
		Global g = Play.Global;
		// The three counts differ, so the final check can tell each colour was restored to its own
		// value.
		g.SetRedMana(2);
		g.SetBlueMana(3);
		g.SetWhiteMana(4);
		Play.Do("wait 0.1");
		Run.MoveTo(-1.5f);
		Assert.Equal(0, g.GetRedMana() + g.GetBlueMana() + g.GetWhiteMana());
		Assert.Contains("Wellcome to", Play.Do("wait 1", "show"));
		Assert.Contains("Move left", Next("1"));
		Assert.Contains("Well done!\\n\" alpha 0.00", Next("3"));
		Assert.Contains("Well done!\\n\" alpha 1.00", Play.Do("wait 12", "show"));
		Assert.Contains("jump (Space / Joy-1)", Next("1"));
		Assert.Contains("Well done!\\n\" alpha 1.00", Next("12"));
		Assert.Contains("pass through gates", Next("1"));
		Assert.Contains("Well done!\\n\" alpha 1.00", Next("18"));
		Assert.Contains("Mana Magnet (NUM-2 / 2 / Joy-3)", Next("1"));
		// The magnet step gives one of each colour.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { g.GetRedMana(), g.GetBlueMana(), g.GetWhiteMana() });
		// Spends white mana, which is why only usedWhiteTut is 1 below.
		Play.Do("tap 3");
		Assert.Contains("You are ready to start.", Next("1"));
		string end = Next("1.5");
		Assert.Contains("scene GameScene", end);
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 0, 0, 1 }, new[] { g.tutorialStarted, g.tutorialStageOne, g.tutorialStageTwo, g.tutorialStageThree, g.tutorialFinished, g.usedRedTut, g.usedBlueTut, g.usedWhiteTut });
		Assert.Equal(new[] { 2, 3, 4 }, new[] { g.GetRedMana(), g.GetBlueMana(), g.GetWhiteMana() });
		Assert.False(g.GetShowTutorial());
		// One frame after the scene reloads, a normal run has started and been counted.
		Play.Do("wait 0.1");
		Assert.Equal(1, g.runsStarted);
	}

	[Fact]
	public void HittingAnObstacleShowsTheTutorialsOwnGameOver()
	{
		Play.Start("GameScene");
		Play.Global.SetWhiteMana(4);
		// Skips two steps and waits until the player has run into an obstacle.
		Play.Do("wait 1.5", "tap return", "wait 1", "tap return", "wait 12");
		Assert.True(Play.Find<Player>("Player").GetDead());
		string shown = Play.Do("wait 2.5", "show");
		foreach (string label in new[] { "\"Tutorial\"", "\"Restart\\nTutorial\"", "\"Start\\nGame\"", "\"Menu\"" })
			Assert.Contains(label, shown);
		// Clicking at this point loads GameScene, after which the tutorial is off and the earlier
		// white mana is back.
		Assert.Contains("scene GameScene", Play.Do("mouse 480 180", "click", "wait 0.1"));
		Assert.False(Play.Global.GetShowTutorial());
		Assert.Equal(4, Play.Global.GetWhiteMana());
	}
}
