// A plain stand-in for the Unity engine: vectors, rotations, colours, rects and maths helpers.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString ()
		{
			return FormattableString.Invariant ($"({x:0.00}, {y:0.00})");
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public void Scale (Vector3 scale)
		{
			x *= scale.x;
			y *= scale.y;
			z *= scale.z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public override string ToString ()
		{
			return FormattableString.Invariant ($"({x:0.00}, {y:0.00}, {z:0.00})");
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion p = q * new Quaternion (v.x, v.y, v.z, 0) * new Quaternion (-q.x, -q.y, -q.z, q.w);
			return new Vector3 (p.x, p.y, p.z);
		}

		private static Quaternion Axis (float degrees, float ax, float ay, float az)
		{
			float half = degrees * Mathf.Deg2Rad / 2;
			float s = Mathf.Sin (half);
			return new Quaternion (ax * s, ay * s, az * s, Mathf.Cos (half));
		}

		/// <summary>Unity's order: z, then x, then y.</summary>
		public static Quaternion Euler (Vector3 e)
		{
			return Axis (e.y, 0, 1, 0) * Axis (e.x, 1, 0, 0) * Axis (e.z, 0, 0, 1);
		}

		public Vector3 eulerAngles {
			get {
				float sinX = Mathf.Clamp (2 * (w * x - y * z), -1, 1);
				float ex = (float)Math.Asin (sinX);
				float ey = (float)Math.Atan2 (2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				float ez = (float)Math.Atan2 (2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3 (Degrees (ex), Degrees (ey), Degrees (ez));
			}
		}

		private static float Degrees (float radians)
		{
			float d = radians * Mathf.Rad2Deg % 360;
			return d < 0 ? d + 360 : d;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains (Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Round (float f) { return (float)Math.Round (f); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Exp (float power) { return (float)Math.Exp (power); }
		public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Log (float f) { return (float)Math.Log (f); }
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Cos (float f) { return (float)Math.Cos (f); }
		public static float Tan (float f) { return (float)Math.Tan (f); }
		public static float Clamp (float value, float min, float max) { return Math.Max (min, Math.Min (max, value)); }
	}

	public static class Random
	{
		private static System.Random source = new System.Random ();

		/// <summary>The upper bound is excluded.</summary>
		public static int Range (int min, int max)
		{
			// When max is below min this stub returns min, while Unity swaps the two bounds and
			// returns a number between them.
			return max <= min ? min : source.Next (min, max);
		}
	}
}
