// Stand-in for the Unity engine: immediate GUI (what is drawn each frame is recorded for the host)
// and GUI textures with a real hit test.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}

	public sealed class Drawn
	{
		public string text;
		public Texture texture;
		public Rect position;
		public Color color;
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		public static readonly List<Drawn> drawn = new List<Drawn>();

		public static void Label(Rect position, string text)
		{
			drawn.Add(new Drawn { text = text, position = position, color = color });
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			drawn.Add(new Drawn { texture = image, position = position, color = color });
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition, Camera camera)
		{
			Vector3 p = transform.position;
			Rect r = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			return r.Contains(screenPosition);
		}
	}
}
