// A plain stand-in for the game engine, which these machines do not have: the value types and
// maths that the scripts call, and no more.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) {}
		internal N.Vector3 N { get { return new N.Vector3(x, y, z); } }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		internal float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return N.Length(); } }
		public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.N + b.N); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.N - b.N); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.N * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.N * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.N / d); }

		/// <summary>
		/// This stub defines no == or != for Vector3, so those comparisons do not compile, unlike
		/// in Unity.
		/// </summary>
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.N * b.N); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		N.Quaternion q;

		public static Quaternion identity { get { return new Quaternion { q = N.Quaternion.Identity }; } }

		// The engine turns about z, then x, then y; the yaw, pitch, roll order composes the same.
		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };
		}

		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
		public static Quaternion Inverse(Quaternion a) { return new Quaternion { q = N.Quaternion.Inverse(a.q) }; }
		internal static Quaternion AxisAngle(Vector3 axis, float radians) { return new Quaternion { q = N.Quaternion.CreateFromAxisAngle(axis.normalized.N, radians) }; }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { q = a.q * b.q }; }
		public static Vector3 operator *(Quaternion a, Vector3 v) { return new Vector3(N.Vector3.Transform(v.N, a.q)); }

		public Vector3 eulerAngles
		{
			get
			{
				float x = q.X, y = q.Y, z = q.Z, w = q.W;
				float ex = MathF.Asin(Math.Clamp(-2 * (y * z - w * x), -1f, 1f));
				float ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(float radians)
		{
			float d = radians / Mathf.Deg2Rad % 360;
			return d < 0 ? d + 360 : d;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }

		/// <summary>
		/// Channels are compared exactly here. Unity's Color == counts colors that differ by a tiny
		/// amount as equal.
		/// </summary>
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color c && c == this; }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }

		public override string ToString()
		{
			return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(params float[] values) { return values.Length == 0 ? 0 : System.Linq.Enumerable.Max(values); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = t * t * (3 - 2 * t);
			return from + (to - from) * t;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		// Both float bounds can come out.
		public static float Range(float min, float max) { return min + (max - min) * (float)random.NextDouble(); }
		// The upper int bound never comes out.
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum TextureWrapMode { Repeat, Clamp }
}
