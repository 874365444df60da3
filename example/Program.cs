// The example host: does the host's part for the game's scripts and no more. It builds the scenes
// Start, Intro, Menu and GameScene with the objects the scripts look up (art and sound are blank
// placeholders), starts the scene named on the command line and reads an input script from
// standard input, one command a line.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
	static bool screenshots;

	public static void Main(string[] args)
	{
		screenshots = Array.IndexOf(args, "--screenshots") >= 0;
		string scene = "Start";
		foreach (string a in args)
			if (!a.StartsWith("--")) scene = a;
		Start(scene);
		Run(Console.In);
	}

	public static void Start(string scene)
	{
		Engine.Reset();
		Engine.RegisterScene("Start", Scene("Start", BuildStart));
		Engine.RegisterScene("Intro", Scene("Intro", BuildIntro));
		Engine.RegisterScene("Menu", Scene("Menu", BuildMenu));
		Engine.RegisterScene("GameScene", Scene("GameScene", BuildGameScene));
		Resources.Register("Dust", Particles("Dust"));
		Resources.Register("RedGhost", Particles("RedGhost"));
		Resources.Register("BlueGhost", Particles("BlueGhost"));
		Resources.Register("PicUpMana", Particles("PicUpMana"));
		Resources.Register("ObstacleExplode", Particles("ObstacleExplode"));
		GameObject small = Particles("ObstacleExplodeSmall");
		small.AddComponent<Rigidbody>();
		Resources.Register("ObstacleExplodeSmall", small);
		foreach (string clip in new[] { "Barrel_Roll", "Signal", "Falling", "stones" })
			Resources.Register(clip, new AudioClip { name = clip });

		GameObject global = new GameObject("Global");
		global.AddComponent<Global>();
		global.AddComponent<StatsController>();
		new GameObject("KongregateAPI").AddComponent<KongregateAPI>();
		Engine.LoadScene(scene);
	}

	public static void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null && Execute(line)) { }
	}

	// Carries out one command of the input script; false on quit.
	public static bool Execute(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		switch (w[0])
		{
			case "wait": Engine.Run(Number(w[1])); break;
			case "fps": Engine.FrameTime = 1 / Number(w[1]); break;
			case "press": Input.Press(w[1]); break;
			case "release": Input.Release(w[1]); break;
			case "tap": Input.Press(w[1]); Engine.Step(); Input.Release(w[1]); break;
			case "axis": Input.SetAxis(w[1], Number(w[2])); break;
			case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0); break;
			case "mousedown": Input.Press("mouse0"); break;
			case "mouseup": Input.Release("mouse0"); break;
			case "click": Input.Press("mouse0"); Engine.Step(); Input.Release("mouse0"); break;
			case "send": GameObject.Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null); break;
			case "show":
				foreach (Drawn d in GUI.drawn)
					if (d.text != null) Console.WriteLine("label \"" + d.text.Replace("\n", "\\n") + "\" alpha " + d.color.a.ToString("F2", CultureInfo.InvariantCulture));
				break;
			case "quit": return false;
			default: throw new ArgumentException("unknown command: " + line);
		}
		return true;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static Action Scene(string name, Action build)
	{
		return () =>
		{
			GameObject camera = Add(new GameObject("Main Camera"), typeof(Camera), typeof(AudioListener));
			camera.tag = "MainCamera";
			if (screenshots) camera.AddComponent<ScreenShot>();
			build();
			Console.WriteLine("scene " + name);
		};
	}

	static void BuildStart()
	{
		Fill(Add(new GameObject("StartController"), typeof(StartController), typeof(Logo)).GetComponent<Logo>());
	}

	static void BuildIntro()
	{
		new GameObject("Player");
		new GameObject("TheForce");
		new GameObject("Gravestone03").transform.position = new Vector3(-10, 0, 80);
		Add(new GameObject("BlackFade"), typeof(Renderer), typeof(FadeInOutScript));
		GameObject intro = new GameObject("Intro");
		intro.AddComponent<AudioSource>().clip = new AudioClip { name = "IntroMusic" };
		Intro script = intro.AddComponent<Intro>();
		Fill(script);
		foreach (FieldInfo f in typeof(Intro).GetFields())
			if (f.FieldType == typeof(Camera))
				f.SetValue(script, Add(new GameObject(f.Name), typeof(Camera), typeof(AudioListener)).GetComponent<Camera>());
	}

	static void BuildMenu()
	{
		Fill(new GameObject("Menu").AddComponent<Menu>());
	}

	static GameObject[] terrains;
	static GameObject[] obstacles;

	static void BuildGameScene()
	{
		if (terrains == null) BuildPrefabs();
		Child(new GameObject("Milestone"), "Meter", typeof(TextMesh));
		// The GUI starts before the player, whose start fills the GUI's turbo gauge.
		GameObject world = Add(new GameObject("World"), typeof(GameGUI), typeof(TerrainScript), typeof(Background));
		Fill(world.GetComponent<GameGUI>());
		TerrainScript ts = world.GetComponent<TerrainScript>();
		Fill(ts);
		Background bg = world.GetComponent<Background>();
		for (int i = 1; i <= 5; i++)
		{
			typeof(TerrainScript).GetField("terrain0" + i).SetValue(ts, terrains[i - 1]);
			if (i < 5) typeof(Background).GetField("terrain0" + i).SetValue(bg, terrains[i - 1]);
		}
		for (int i = 1; i <= 29; i++)
			typeof(TerrainScript).GetField("obstacle" + i).SetValue(ts, obstacles[i - 1]);

		GameObject player = Add(new GameObject("Player"), typeof(Player), typeof(Rigidbody), typeof(Collider));
		player.rigidbody.mass = 2;
		player.collider.center = new Vector3(0, 1, 0);
		player.collider.size = new Vector3(0.8f, 2, 0.8f);
		Player p = player.GetComponent<Player>();
		Fill(p);
		p.particleGameOverSmoke = Engine.Prefab(Particles("GameOverSmoke"));
		GameObject mesh = Child(player, "PlayerMesh", typeof(Animation));
		Child(mesh, "dokebimusa", typeof(Renderer));
		foreach (string power in new[] { "RedPower", "BluePower", "BluePowerSmall", "BluePowerSmallRed", "WhitePower", "WhitePowerSmall", "WhitePowerSmallTwo", "TurboPower" })
			Child(player, power, typeof(ParticleSystem));
	}

	// The obstacles' scripts and lanes (-1 left, 0 middle, 1 right, 2 beside the track).
	static readonly Type[] obstacleScripts =
	{
		typeof(Gravestone), typeof(GravestoneMove), typeof(Barrel), typeof(Coffin), typeof(BarrelSide), typeof(Coffin),
		typeof(StatueScript), typeof(Barrel), typeof(Gravestone), typeof(GravestoneMove), typeof(BarrelSide), typeof(StatueScript),
		null, typeof(Gate), typeof(StatueScript), null, typeof(Barrel), typeof(Gravestone), typeof(Barrel), typeof(Coffin),
		typeof(Coffin), typeof(GravestoneMove), typeof(BarrelSide), typeof(StatueScript), typeof(Gravestone), typeof(Barrel),
		typeof(Coffin), typeof(GravestoneMove), null
	};
	static readonly int[] obstacleLanes = { 0, 0, -1, 1, 2, -1, 0, 1, -1, 1, 2, -1, 0, 1, 0, 1, 0, 1, 1, 0, -1, -1, 2, 1, 0, -1, 1, 0, -1 };

	static void BuildPrefabs()
	{
		terrains = new GameObject[5];
		for (int i = 0; i < 5; i++)
			terrains[i] = Engine.Prefab(Add(new GameObject("Terrain0" + (i + 1)), typeof(Terrain)));
		obstacles = new GameObject[29];
		for (int i = 0; i < 29; i++)
		{
			GameObject root = Add(new GameObject("obstacle" + (i + 1)), typeof(ObstacleExplosion));
			float lane = obstacleLanes[i] == 2 ? -3.5f : obstacleLanes[i] * 1.5f;
			GameObject box = Child(root, "Obstacle", typeof(Renderer), typeof(Collider));
			box.tag = "Obstacle";
			box.layer = 10;
			box.transform.localPosition = new Vector3(25 + lane, obstacleScripts[i] == typeof(Gravestone) ? -1.9f : 0, 25);
			box.collider.center = new Vector3(0, 0.5f, 0);
			box.collider.size = new Vector3(1.2f, 1, 1.5f);
			if (obstacleScripts[i] == typeof(Barrel) || obstacleScripts[i] == typeof(BarrelSide) || obstacleScripts[i] == typeof(Coffin))
				box.AddComponent<Rigidbody>();
			if (obstacleScripts[i] == typeof(Gate))
			{
				Fill(root.AddComponent<Gate>());
				GameObject tomb = Child(root, "Tomb04_e");
				tomb.transform.localPosition = new Vector3(25, 0, 25);
				Child(tomb, "Fence_L", typeof(Renderer)).transform.localRotation = Quaternion.Euler(270, 290, 0);
				Child(tomb, "Fence_R", typeof(Renderer)).transform.localRotation = Quaternion.Euler(270, 70, 0);
			}
			else if (obstacleScripts[i] != null)
				box.AddComponent(obstacleScripts[i]);
			GameObject mana = Child(root, "Mana", typeof(ParticleSystem), typeof(Renderer), typeof(Collider));
			mana.collider.isTrigger = true;
			mana.transform.localPosition = new Vector3(25 + (obstacleLanes[i] == 0 ? 1.5f : 0), 0.5f, 15);
			Fill(mana.AddComponent<Mana>());
			obstacles[i] = Engine.Prefab(root);
		}
	}

	static GameObject Particles(string name)
	{
		return Add(new GameObject(name), typeof(ParticleSystem));
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject child = Add(new GameObject(name), components);
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	static GameObject Add(GameObject go, params Type[] components)
	{
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// Blank placeholders for the art and sound a script's public fields ask for.
	static void Fill(MonoBehaviour script)
	{
		foreach (FieldInfo f in script.GetType().GetFields())
		{
			if (f.GetValue(script) != null) continue;
			if (f.FieldType == typeof(Texture)) f.SetValue(script, new Texture { name = f.Name, width = 260, height = 53 });
			else if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip { name = f.Name });
			else if (f.FieldType == typeof(GUISkin)) f.SetValue(script, new GUISkin { name = f.Name });
		}
	}
}
