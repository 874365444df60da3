/*
 * Each test starts a new run through Near, moves the player sideways, places one obstacle prefab
 * ahead, and checks the obstacle's motion at fixed waits after placing it.
 */
using UnityEngine;
using Xunit;

// Each obstacle's script acts when the player comes near; the player runs in another lane.
public class ObstacleTests
{
	static GameObject Near(int prefab, float playerX, float ahead = 70)
	{
		Run.Start();
		Run.MoveTo(playerX);
		Play.Do("wait 0.1");
		return Run.Obstacle(prefab, ahead);
	}

	[Fact]
	public void RollingObstaclesRollAtThePlayerOrAcross()
	{
		GameObject barrel = Near(3, 1.5f);
		Play.Do("wait 0.3");
		Assert.Equal(0, barrel.rigidbody.velocity.z);
		Play.Do("wait 0.4");
		Assert.InRange(barrel.rigidbody.velocity.z, -35, -15);

		GameObject side = Near(5, 1.5f);
		Play.Do("wait 0.5");
		Assert.True(side.rigidbody.isKinematic);
		Play.Do("wait 0.8");
		Assert.InRange(side.rigidbody.velocity.x, 5, 10);

		GameObject coffin = Near(4, -1.5f);
		Play.Do("wait 1.8");
		Assert.Equal(0, coffin.rigidbody.velocity.x);
		Play.Do("wait 0.3");
		Assert.Equal(-3.75f, coffin.rigidbody.velocity.x);
	}

	[Fact]
	public void GravestonesRiseAndStatuesSlideAside()
	{
		GameObject stone = Near(1, 1.5f);
		Play.Do("wait 1.5");
		Assert.Equal(-1.9f, stone.transform.position.y, 2);
		Play.Do("wait 1");
		Assert.InRange(stone.transform.position.y, -0.1f, 0);

		GameObject moving = Near(2, 1.5f);
		Play.Do("wait 2.5");
		int direction = Run.Field<int>(moving.GetComponent<GravestoneMove>(), "direction");
		// A private direction of 0 puts the stone at x -2.75, 1 puts it at 2.75, and any other
		// value leaves it at 0.
		Assert.Equal(direction == 0 ? -2.75f : direction == 1 ? 2.75f : 0, moving.transform.position.x, 2);

		GameObject statue = Near(7, 1.5f);
		Play.Do("wait 2.3");
		Assert.Equal(0, statue.transform.position.x);
		Play.Do("wait 0.5");
		// The statue may slide either way, so only the size of x is checked.
		Assert.Equal(2.25f, System.Math.Abs(statue.transform.position.x), 2);
	}

	[Fact]
	public void TheGateCloses()
	{
		Transform gate = Near(14, -1.5f, 100).transform.parent;
		// The prefab root is the parent of its Obstacle child, and both fences are found by path
		// below it.
		Transform left = gate.FindChild("Tomb04_e/Fence_L"), right = gate.FindChild("Tomb04_e/Fence_R");
		Play.Do("wait 0.5");
		Assert.Equal(290, left.localRotation.eulerAngles.y, 1);
		Play.Do("wait 4.5");
		Assert.InRange(left.localRotation.eulerAngles.y, 0, 2);
		// Both fences end near 0 degrees; eulerAngles wraps a small negative angle to just under
		// 360.
		Assert.InRange(right.localRotation.eulerAngles.y, 358, 360);
	}
}
