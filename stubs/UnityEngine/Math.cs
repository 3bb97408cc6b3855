// Stand-in for the Unity engine (UnityEngine), written for this project: the value types and maths helpers.
using System;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		// t is clamped to [0, 1]; the components themselves are not.
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(); } }

		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static float Distance(Vector3 a, Vector3 b)
		{
			float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
			return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}
	}

	public struct Ray
	{
		internal Vector3 origin, direction;

		public Vector3 GetPoint(float distance)
		{
			return new Vector3(origin.x + direction.x * distance, origin.y + direction.y * distance, origin.z + direction.z * distance);
		}
	}

	public struct Plane
	{
		readonly Vector3 normal, point;

		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal; point = inPoint; }

		// enter: how far along the ray it meets the plane; false when the ray runs parallel or away from it.
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(normal, ray.direction);
			enter = along == 0f ? 0f : (Vector3.Dot(normal, point) - Vector3.Dot(normal, ray.origin)) / along;
			return enter > 0f;
		}
	}

	public struct Rect
	{
		public Rect(float x, float y, float width, float height) : this()
		{
			this.x = x; this.y = y; this.width = width; this.height = height;
		}

		public float x { get; set; }

		public float y { get; set; }

		public float width { get; set; }

		public float height { get; set; }

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	// GUI.matrix is only saved and restored; nothing is drawn, so the matrix carries no values.
	public struct Matrix4x4 { }

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		// max is excluded (min when the range is empty).
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			lock (random) return random.Next(min, max);
		}

		// Both ends included.
		public static float Range(float min, float max)
		{
			lock (random) return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

		// t is clamped to [0, 1].
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		// Goes from 0 up to length and back down as t grows.
		public static float PingPong(float t, float length)
		{
			float period = length * 2f;
			float r = t - (float)Math.Floor(t / period) * period;
			return length - Math.Abs(r - length);
		}

		public static int Abs(int value) { return Math.Abs(value); }

		public static float Abs(float f) { return Math.Abs(f); }
	}
}
