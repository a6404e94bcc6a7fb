// Stand-in for the engine's math types (Vector3, Quaternion, Color, Mathf, Random): the engine is not
// on these machines, so these are small working versions of the members the scripts call.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Working copies of the vector, rotation, colour, interpolation and random helpers the scripts
	/// call, built on System.Math and an unseeded System.Random.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 (float x, float y) : this (x, y, 0)
		{
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			if (m <= maxDistanceDelta || m == 0)
				return target;
			return current + d / m * maxDistanceDelta;
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		internal static Vector3 Scale (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		// As in the engine, two vectors closer than 1e-5 count as equal.
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		/// <summary>
		/// Equals uses the same 1e-5 tolerance as ==, whereas Unity's Vector3.Equals compares the
		/// components exactly.
		/// </summary>
		public override bool Equals (object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () << 2 ^ z.GetHashCode () >> 2; }
		public override string ToString () { return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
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

		static Quaternion Axis (float deg, int axis)
		{
			double h = deg * Math.PI / 360;
			float s = (float)Math.Sin (h), c = (float)Math.Cos (h);
			return axis == 0 ? new Quaternion (s, 0, 0, c) : axis == 1 ? new Quaternion (0, s, 0, c) : new Quaternion (0, 0, s, c);
		}

		// The engine turns about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z)
		{
			return Axis (y, 1) * Axis (x, 0) * Axis (z, 2);
		}

		public static Quaternion Euler (Vector3 e)
		{
			return Euler (e.x, e.y, e.z);
		}

		public Vector3 eulerAngles {
			get {
				float m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y), m12 = 2 * (y * z - w * x);
				float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
				double ex = Math.Asin (Math.Max (-1, Math.Min (1, -m12))), ey, ez;
				if (Math.Abs (m12) < 0.99999f) {
					ey = Math.Atan2 (m02, m22);
					ez = Math.Atan2 (m10, m11);
				} else {
					ey = Math.Atan2 (-m20, m00);
					ez = 0;
				}
				return new Vector3 (Deg (ex), Deg (ey), Deg (ez));
			}
		}

		static float Deg (double r)
		{
			// Angles are rounded to four decimals here, which Unity's eulerAngles does not do; for
			// example, 89.99996 reads as 90.
			float d = (float)Math.Round (r * 180 / Math.PI, 4) + 0f;
			return d < 0 ? d + 360 : d >= 360 ? d - 360 : d;
		}

		public static Quaternion LookRotation (Vector3 forward)
		{
			double h = Math.Sqrt (forward.x * forward.x + forward.z * forward.z);
			if (forward.magnitude == 0)
				return identity;
			return Euler ((float)(-Math.Atan2 (forward.y, h) * 180 / Math.PI), (float)(Math.Atan2 (forward.x, forward.z) * 180 / Math.PI), 0);
		}

		public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			float s = dot < 0 ? -1 : 1;
			Quaternion r = new Quaternion (a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
			float m = (float)Math.Sqrt (r.x * r.x + r.y * r.y + r.z * r.z + r.w * r.w);
			return new Quaternion (r.x / m, r.y / m, r.z / m, r.w / m);
		}

		internal Quaternion Inverse ()
		{
			return new Quaternion (-x, -y, -z, w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * q.Inverse ();
			return new Vector3 (r.x, r.y, r.z);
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

		public static Color red { get { return new Color (1, 0, 0, 1); } }
		public static Color green { get { return new Color (0, 1, 0, 1); } }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public override string ToString () { return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a); }
	}

	public static class Mathf
	{
		public static float MoveTowards (float current, float target, float maxDelta)
		{
			if (Math.Abs (target - current) <= maxDelta)
				return target;
			return current + Math.Sign (target - current) * maxDelta;
		}

		public static float Clamp01 (float v)
		{
			return v < 0 ? 0 : v > 1 ? 1 : v;
		}
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random ();

		// The int form leaves out max; the float form may return max.
		public static int Range (int min, int max)
		{
			return max <= min ? min : rng.Next (min, max);
		}

		public static float Range (float min, float max)
		{
			return min + (float)rng.NextDouble () * (max - min);
		}

		public static Vector3 insideUnitSphere {
			get {
				while (true) {
					Vector3 v = new Vector3 (Range (-1f, 1f), Range (-1f, 1f), Range (-1f, 1f));
					if (v.magnitude <= 1)
						return v;
				}
			}
		}
	}
}
