/*
 * Each test starts the Intro scene and checks how it leaves for the Menu: by the skip key, or by a
 * click that counts only once the prompt shows, at the default and at a raised frame rate.
 */
using UnityEngine;
using Xunit;

public class IntroTests
{
	[Fact]
	public void PressingSSkipsToTheMenu()
	{
		Play.Start("Intro");
		Assert.Contains("label \"press 'S' to skip\"", Play.Do("wait 1", "show"));
		string output = Play.Do("tap s", "wait 0.1");
		Assert.Contains("scene Menu", output);
	}

	[Fact]
	public void AfterTheMusicAClickContinues()
	{
		Play.Start("Intro");
		Assert.DoesNotContain("click to continue", Play.Do("wait 36", "show", "click"));
		string output = Play.Do("wait 1", "show");
		Assert.Contains("click to continue", output);
		Assert.DoesNotContain("scene Menu", output);
		Assert.Contains("scene Menu", Play.Do("click", "wait 0.1"));
	}

	[Fact]
	public void AtAnotherFrameRateTheIntroKeepsItsPaceAndAClickContinues()
	{
		Play.Start("Intro");
		Play.Do("fps 200", "wait 1");
		Assert.InRange(GameObject.Find("camera01").transform.position.y, 0.75f, 0.85f);
		// The click falls on a frame with no physics step.
		Play.Do("wait 36.005");
		Assert.Contains("scene Menu", Play.Do("click", "wait 0.1"));
	}
}
