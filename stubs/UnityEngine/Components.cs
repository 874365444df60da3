// Stand-in for the Unity engine: components and services that only hold state here
// (no sound, particles, rendering or terrain), and the in-memory player preferences.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool isPlaying;
		public float time;

		public void Play()
		{
			isPlaying = true;
			time = 0;
		}

		public void PlayDelayed(float delay) { Play(); }

		public void PlayOneShot(AudioClip clip) { }

		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		public void Stop()
		{
			isPlaying = false;
			time = 0;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;
		public Color startColor = Color.white;
		public float startSize = 1;

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color") color = value;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		internal override Component Clone()
		{
			Renderer r = (Renderer)base.Clone();
			r.material = new Material { color = material.color };
			return r;
		}
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public bool isPlaying;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public void CrossFade(string animation) { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		internal override Component Clone()
		{
			Animation a = (Animation)base.Clone();
			a.states = new Dictionary<string, AnimationState>();
			return a;
		}
	}

	public class Terrain : Behaviour
	{
		public Terrain leftNeighbor, topNeighbor, rightNeighbor, bottomNeighbor;

		public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom)
		{
			leftNeighbor = left;
			topNeighbor = top;
			rightNeighbor = right;
			bottomNeighbor = bottom;
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (go.tag == "MainCamera" && go.activeInHierarchy && c != null) return c;
				}
				return null;
			}
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static void SetInt(string key, int value) { ints[key] = value; }

		public static int GetInt(string key)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void Save() { }

		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// The host's side: what stands under each path.
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject) Engine.Prefab((GameObject)asset);
			assets[path] = asset;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}

	// Seeded, so that runs repeat.
	public static class Random
	{
		static System.Random random = new System.Random(1);

		internal static void Reset() { random = new System.Random(1); }

		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}
}
