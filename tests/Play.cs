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
