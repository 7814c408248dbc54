// Stand-in for the Unity engine (UnityEngine): vectors, rays, colours, rectangles, the screen, the
// GUI calls and the input the game's scripts read. The host clicks buttons and sets the input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float sqrMagnitude => Dot(this, this);

		public float magnitude => (float)Math.Sqrt(sqrMagnitude);

		public Vector3 normalized => this * (1 / magnitude);

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public struct Vector2
	{
		public float x, y;
	}

	/// <summary>Rotations change nothing here: every collider is a sphere.</summary>
	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();

		public static Quaternion Euler(float x, float y, float z) => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Screen
	{
		public static int width => 1920;
		public static int height => 1080;
	}

	/// <summary>Told apart by name; the example names each style after its field.</summary>
	public class GUIStyle
	{
		public string name;
	}

	/// <summary>Records what is on screen this frame; a button is pressed in the frame in which the
	/// host clicks its style.</summary>
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		/// <summary>The style name of the button the host clicks in this frame.</summary>
		public static string click;
		public static readonly List<string> labels = new List<string>();
		public static readonly List<string> buttons = new List<string>();

		public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			buttons.Add(style.name);
			if (click != style.name)
				return false;
			click = null;
			return true;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			func(id);
			return clientRect;
		}

		public static void BeginGroup(Rect position) { }

		public static void EndGroup() { }

		public static void DrawTexture(Rect position, Texture2D image) { }
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>A desktop host: no touches; the host holds keys and presses the mouse.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static bool fire1Down, fire1Up;
		public static Vector3 mousePosition;

		public static int touchCount => 0;

		public static Touch[] touches => new Touch[0];

		public static bool GetKey(KeyCode key) => held.Contains(key);

		public static bool GetButtonDown(string button) => button == "Fire1" && fire1Down;

		public static bool GetButtonUp(string button) => button == "Fire1" && fire1Up;
	}
}
