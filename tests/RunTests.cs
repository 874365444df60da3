/*
 * Each test starts a run in GameScene and moves the player by keys or by setting its position,
 * then checks its motion, the recycled terrain, the stream of obstacles and the mana pickups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void ThePlayerRunsSteersJumpsAndUsesTurbo()
	{
		Player p = Run.Start();
		// The cast binds to z before the product, so a z of 27.6 gives 27 × 20 = 540 on the label.
		Assert.Contains("label \"" + (int)p.transform.position.z * 20 + "\"", Play.Do("wait 1", "show"));
		Assert.InRange(p.transform.position.z, 26, 29);
		float z = p.transform.position.z;
		Play.Do("press w", "wait 1", "release w");
		Assert.InRange(p.transform.position.z - z, 45, 50);
		// One second of turbo takes 15 off a full 100.
		Assert.Equal(85, p.GetTurboBoost(), 1);
		Play.Do("press left", "wait 1", "release left");
		Assert.InRange(p.transform.position.x, -2.9f, -2f);
		Play.Do("press d", "wait 1.5", "release d");
		Assert.InRange(p.transform.position.x, 2f, 2.9f);
		Run.MoveTo(0);
		Run.Obstacle(13, 15);
		Play.Do("tap space", "wait 0.5");
		Assert.True(p.transform.position.y > 1);
		Play.Do("wait 1.5");
		Assert.Equal(0, p.transform.position.y);
		Assert.False(p.GetDead());
		Assert.Equal(1, Play.Global.jumps);
	}

	[Fact]
	public void TerrainsRecycleObstaclesComeByDistanceAndGatesAfter3000m()
	{
		Player p = Run.Start();
		Play.Global.SetWhiteMana(1);
		Play.Do("wait 2.5");
		TerrainScript terrain = Play.Find<TerrainScript>("World");
		// The list is read by reflection from the terrain's private field.
		List<GameObject> obstacles = Run.Field<List<GameObject>>(terrain, "obstacles");
		string[] nearest = { "3", "5", "6", "15", "16", "1", "2", "13", "19", "21" };
		Assert.Contains(obstacles[0].name, nearest.Select(n => "obstacle" + n + "(Clone)"));

		p.transform.position = new Vector3(0, 0, 2990);
		// This tap 3 uses the white stock set at the start of the test.
		Play.Do("tap 3", "wait 7");
		float z = p.transform.position.z;
		GameObject[] terrains = Play.All<Terrain>();
		Assert.Equal(11, terrains.Length);
		// Terrains fall into three bands by x, and each must lie near the player's z: within 300 m
		// either way for the outer bands, and from 100 m behind to 200 m ahead for the band at x
		// -25.175.
		Assert.All(terrains.Where(t => t.transform.position.x < -25), t => Assert.InRange(t.transform.position.z, z - 300, z + 300));
		Assert.All(terrains.Where(t => t.transform.position.x == -25.175f), t => Assert.InRange(t.transform.position.z, z - 100, z + 200));
		Assert.All(terrains.Where(t => t.transform.position.x > 0), t => Assert.InRange(t.transform.position.z, z - 300, z + 300));
		string[] middle = nearest.Concat(new[] { "17", "7", "10", "11", "12" }).Select(n => "obstacle" + n + "(Clone)").ToArray();
		Assert.All(obstacles.Where(o => o.transform.position.z > 3000), o => Assert.Contains(o.name, middle));

		GameObject last = obstacles.Last();
		Play.Do("wait 6");
		// Next in the list after the last obstacle of 6 s earlier come obstacle 16, then the gate,
		// obstacle 14 (see TheGateCloses), then 16 again.
		Assert.Equal(new[] { "obstacle16(Clone)", "obstacle14(Clone)", "obstacle16(Clone)" }, obstacles.Skip(obstacles.IndexOf(last) + 1).Take(3).Select(o => o.name));
		GameObject milestone = GameObject.Find("Milestone");
		Assert.Equal("2000m", milestone.transform.FindChild("Meter").GetComponent<TextMesh>().text);
		Assert.Equal(2000, milestone.transform.position.z);
	}

	[Fact]
	public void AManaPickupIsWorthItsTier()
	{
		Player p = Run.Start();
		Play.Do("press w", "wait 1", "release w", "wait 1");
		GameObject mana = Play.All<Mana>().First(m => m.transform.position.z > p.transform.position.z);
		Run.MoveTo(mana.transform.position.x);
		Play.Do("wait 5.5");
		Assert.Equal(1, p.GetMana());
		Assert.Equal(new[] { 1, 1 }, new[] { Play.Global.manaCollected, Play.Global.redManaCollected });
		// The pickup is expected to leave turbo between 86.6 and 86.7, above the 85 that one
		// second of w leaves.
		Assert.InRange(p.GetTurboBoost(), 86.6f, 86.7f);
		Assert.False(mana.GetComponent<Renderer>().enabled || mana.GetComponent<Collider>().enabled);
		Assert.Contains("label \"1\"", Play.Do("show"));

		p = Run.Start();
		p.transform.position = new Vector3(0, 0, 17600);
		Play.Do("wait 2");
		int[] values = Play.All<Mana>().Select(m => Run.Field<int>(m.GetComponent<Mana>(), "manaValue")).ToArray();
		// Far along at z 17600, the pickups in range include tiers worth 3 and 5.
		Assert.Contains(3, values);
		Assert.Contains(5, values);
	}
}
