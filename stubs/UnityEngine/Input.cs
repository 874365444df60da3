// Stand-in for the Unity engine: input, set by the host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		A, D, S, O, P, Return, KeypadEnter, Escape, F1, LeftArrow, RightArrow, Alpha1, Alpha2, Alpha3, Keypad0, Keypad1, Keypad2, Keypad3
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>();
		static HashSet<string> before = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition;

		public static void Press(string name) { held.Add(name); }
		public static void Release(string name) { held.Remove(name); }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void EndFrame() { before = new HashSet<string>(held); }

		internal static void Reset()
		{
			held.Clear();
			before.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}

		// Unity's names for the keys.
		public static string Name(KeyCode key)
		{
			string name = key.ToString();
			if (name.StartsWith("Alpha")) return name.Substring(5);
			if (name.StartsWith("Keypad") && name.Length == 7) return "[" + name.Substring(6) + "]";
			if (name.EndsWith("Arrow")) return name.Substring(0, name.Length - 5).ToLower();
			if (key == KeyCode.KeypadEnter) return "enter";
			return name.ToLower();
		}

		static bool Down(string name) { return held.Contains(name) && !before.Contains(name); }
		static bool Up(string name) { return !held.Contains(name) && before.Contains(name); }

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKeyDown(string name) { return Down(name); }
		public static bool GetKeyDown(KeyCode key) { return Down(Name(key)); }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return Down(name); }

		public static float GetAxis(string name)
		{
			float value;
			return axes.TryGetValue(name, out value) ? value : 0;
		}

		public static bool GetMouseButton(int button) { return held.Contains("mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return Down("mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return Up("mouse" + button); }
	}
}
