/*
 * Each test opens the Menu scene, presses its buttons with the mouse or with joystick buttons, and
 * checks the printed scene changes, the labels from show, and the Global counters and settings the
 * buttons change; Click returns what was printed during its click and the half second after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The Menu's buttons at their places on the 960 x 600 screen.
public class MenuTests
{
	static string Click(float x, float y)
	{
		return Play.Do("mouse " + x + " " + y, "click", "wait 0.5");
	}

	[Fact]
	public void PlayCountsTheClickFadesAndStartsTheGame()
	{
		Play.Start("Menu");
		// Half a second after Play, only the click is counted; the scene change is printed within
		// the next second.
		Assert.DoesNotContain("scene GameScene", Click(480, 415));
		Assert.Equal(1, Play.Global.startButtonClicked);
		Assert.Contains("scene GameScene", Play.Do("wait 1"));
	}

	[Fact]
	public void TheShopSellsWhatTheManaPaysFor()
	{
		Play.Start("Menu");
		Play.Global.SetMana(120);
		// This click opens the shop, whose labels include the prices and the 120 mana just set.
		Click(480, 345);
		string shop = Play.Do("show");
		foreach (string label in new[] { "Turbo Power", "Mana Magnet", "Invincibility", "\"50\"", "\"500\"", "\"120\"" })
			Assert.Contains(label, shop);
		Click(556, 439);
		Click(556, 198);
		Click(556, 319);
		Click(556, 439);
		Global g = Play.Global;
		// The four buy clicks spend 100 of the 120 mana, buying one red and one blue and no white.
		Assert.Equal(new[] { 20, 1, 1, 0 }, new[] { g.GetMana(), g.GetRedMana(), g.GetBlueMana(), g.GetWhiteMana() });
		Assert.Equal(new[] { 1, 1, 0 }, new[] { g.redPurchased, g.bluePurchased, g.whitePurchased });
		Assert.Contains("\"20\"", Play.Do("show"));
		Click(685, 45);
		Assert.Contains("\"Play\"", Play.Do("wait 0.5", "show"));
	}

	[Fact]
	public void SettingsSetTheVolumesAndTheNextRunUsesTheSwitches()
	{
		Play.Start("Menu");
		Click(480, 275);
		Assert.Contains("Switch Turbo/Jump Keys", Play.Do("show"));
		// Dragging the music handle from x 570 to 480 leaves the music volume at 0.5; the next
		// line drags the sound handle to x 100, past its end, which leaves 0.
		Play.Do("mouse 570 389", "mousedown", "wait 0.1", "mouse 480 389", "wait 0.1", "mouseup", "wait 0.1");
		Play.Do("mouse 570 289", "mousedown", "wait 0.1", "mouse 100 289", "wait 0.1", "mouseup", "wait 0.1");
		Assert.Equal(0.5f, Play.Global.GetMusicVolume(), 3);
		Assert.Equal(0f, Play.Global.GetSoundVolume(), 3);
		AudioSource[] sources = GameObject.Find("Menu").components.OfType<AudioSource>().ToArray();
		// Volumes are compared after rounding to three places because the stored floats need not
		// be exact.
		Assert.Equal(new[] { 0.4f, 0f }, sources.Select(a => (float)System.Math.Round(a.volume, 3)));
		Click(480, 193);
		Click(480, 93);
		Assert.False(Play.Global.GetShowTutorial());
		Assert.True(Play.Global.GetSwitched());
		// Jump2 leaves the settings, as it leaves each part in JoystickButtonsOpenEachPart.
		Play.Do("tap Jump2", "wait 0.5");
		Assert.Contains("scene GameScene", Click(480, 415) + Play.Do("wait 1"));
		Assert.Equal(1, Play.Global.runsStarted);
		Player player = Play.Find<Player>("Player");
		Play.Do("wait 0.5", "tap w", "wait 0.3");
		// With the keys switched, w jumps and space drives turbo, the reverse of RunTests, where w
		// is turbo and space jumps.
		Assert.True(player.transform.position.y > 1);
		Assert.Equal(1, Play.Global.jumps);
		Play.Do("wait 2", "press space", "wait 1");
		Assert.True(player.GetTurboBoost() < 100);
	}

	[Fact]
	public void CreditsOpenAndClose()
	{
		Play.Start("Menu");
		Click(912, 47);
		Assert.Contains("A Game By", Play.Do("show"));
		Assert.Equal(1, Play.Global.credits_buttonClicked);
		Click(685, 45);
		Assert.Contains("\"Play\"", Play.Do("wait 0.5", "show"));
	}

	[Fact]
	public void MoreGamesAndHomeLeadToTheStudioPortal()
	{
		Play.Start("Menu");
		string more = Click(480, 205) + Play.Do("wait 1");
		Assert.Contains("ExternalEval top.location='http://www.studio-portal.example/';", more);
		Assert.Contains("OpenURL http://www.studio-portal.example/", more);
		Assert.Contains("OpenURL http://www.studio-portal.example", Click(847, 47));
		Assert.Equal(1, Play.Global.factoryButtonClicked);
	}

	[Fact]
	public void JoystickButtonsOpenEachPart()
	{
		Play.Start("Menu");
		Assert.Contains("Turbo Power", Play.Do("tap Fire2Joy", "wait 0.5", "show"));
		Assert.Contains("Music Volume", Play.Do("tap Jump2", "wait 0.5", "tap Fire3Joy", "wait 0.5", "show"));
		Assert.Contains("A Game By", Play.Do("tap Jump2", "wait 0.5", "tap Turbo2", "wait 0.5", "show"));
		Assert.Contains("scene GameScene", Play.Do("tap Jump2", "wait 0.5", "tap Fire1Joy", "wait 1.5"));
	}
}
