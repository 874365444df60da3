/*
 * One run spends one of each power stock, red on key 1 and the other two on keypad 2 and Fire3Joy,
 * then checks that the effects end after 15 s and that empty stocks do nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerTests
{
	[Fact]
	public void EachPowerTakesOneFromTheStockAndWorksFor15Seconds()
	{
		Player p = Run.Start();
		Global g = Play.Global;
		g.SetRedMana(1);
		g.SetBlueMana(1);
		g.SetWhiteMana(1);
		Play.Do("wait 0.5", "tap 1");
		// This tap comes before any turbo is spent and leaves red at 1; after one second of w, the
		// same tap refills turbo to 100 and spends the stock.
		Assert.Equal(1, g.GetRedMana());
		Play.Do("press w", "wait 1", "release w", "tap 1");
		Assert.Equal(new[] { 100f, 0, 1 }, new[] { p.GetTurboBoost(), g.GetRedMana(), g.usedRedGame });

		Run.MoveTo(-1.5f);
		GameObject box = Run.Obstacle(13, 60);
		GameObject mana = box.transform.parent.FindChild("Mana").gameObject;
		Play.Do("tap [2]", "tap Fire3Joy", "wait 0.5");
		Assert.True(p.GetMagnetic() && p.GetInvincible());
		Assert.False(box.renderer.enabled || box.collider.enabled);
		Renderer mesh = GameObject.Find("dokebimusa").renderer;
		bool blinked = false;
		for (int i = 0; i < 20; i++) blinked |= Play.Do("wait 0.1") == "" && !mesh.enabled;
		Assert.True(blinked);
		Play.Do("wait 1");
		Assert.True(mana.transform.position.x < -1);
		Assert.False(mana.collider.enabled);
		Assert.False(p.GetDead());
		// 0.5 + 20 × 0.1 + 1 + 13 = 16.5 s since the powers started, which is past their 15 s.
		Play.Do("wait 13");
		Assert.False(p.GetMagnetic() || p.GetInvincible());
		Assert.True(mesh.enabled);

		Play.Do("press w", "wait 1", "release w", "tap 1", "tap 2", "tap 3");
		Assert.False(p.GetMagnetic() || p.GetInvincible());
		Assert.Equal(new[] { 0, 0, 0, 1, 1, 1 }, new[] { g.GetRedMana(), g.GetBlueMana(), g.GetWhiteMana(), g.usedRedGame, g.usedBlueGame, g.usedWhiteGame });
	}
}
