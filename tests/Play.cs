using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example host in this process: the game has one engine, so tests take turns.
public static class Play
{
	static Play()
	{
		// Nothing answers here: the stats calls fail at once.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
	}

	public static void Start(string scene)
	{
		Console.SetOut(new StringWriter());
		Program.Start(scene);
	}

	// Feeds input-script lines and returns what the game printed meanwhile.
	public static string Do(params string[] lines)
	{
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		foreach (string line in lines) Program.Execute(line);
		return output.ToString();
	}

	public static T Find<T>(string name) where T : class
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static Global Global { get { return Find<Global>("Global"); } }

	public static GameObject[] All<T>() where T : class
	{
		return Engine.objects.Where(o => o.activeInHierarchy && o.GetComponent<T>() != null).ToArray();
	}
}

public static class Run
{
	// GameScene with the tutorial turned off, as after the Settings check box.
	public static Player Start()
	{
		Play.Start("GameScene");
		Play.Global.SetShowTutorial(false);
		return Play.Find<Player>("Player");
	}

	// Puts the obstacle prefab number n into the run, its box `ahead` metres before the player.
	public static GameObject Obstacle(int n, float ahead)
	{
		TerrainScript terrain = Play.Find<TerrainScript>("World");
		GameObject prefab = (GameObject)typeof(TerrainScript).GetField("obstacle" + n).GetValue(terrain);
		float z = GameObject.Find("Player").transform.position.z + ahead - 25;
		GameObject o = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(-25, 0, z), Quaternion.identity);
		o.SetActive(true);
		return o.transform.FindChild("Obstacle").gameObject;
	}

	public static void MoveTo(float x)
	{
		Transform t = GameObject.Find("Player").transform;
		t.position = new Vector3(x, t.position.y, t.position.z);
	}

	public static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
	}
}
