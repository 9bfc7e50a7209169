// Stand-in for Unity's Vector2, Vector3, Quaternion (Euler angles in Unity's Z, X, Y order), Mathf
// and Random.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }
		public static Vector2 left { get { return new Vector2(-1, 0); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public static Vector2 down { get { return new Vector2(0, -1); } }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		static Quaternion Axis (float degrees, int axis) {
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin(half), c = (float)Math.Cos(half);
			return new Quaternion(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0, c);
		}

		/// <summary>Rotates about z, then x, then y, as Unity does.</summary>
		public static Quaternion Euler (float x, float y, float z) {
			return Axis(y, 1) * Axis(x, 0) * Axis(z, 2);
		}

		public Vector3 eulerAngles {
			get {
				double m02 = 2 * (x * z + y * w), m22 = 1 - 2 * (x * x + y * y), m12 = 2 * (y * z - x * w);
				double m10 = 2 * (x * y + z * w), m11 = 1 - 2 * (x * x + z * z), m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - y * w);
				double ax = Math.Asin(Math.Clamp(-m12, -1, 1)), ay, az;
				if (Math.Abs(m12) < 0.99999) {
					ay = Math.Atan2(m02, m22);
					az = Math.Atan2(m10, m11);
				} else {
					ay = Math.Atan2(-m20, m00);
					az = 0;
				}
				return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
			}
		}

		static float Degrees (double radians) {
			// Rounding to four decimals is this stub's own, so a raw 89.99999 comes back as 90,
			// where Unity returns the unrounded float; a negative angle wraps into [0, 360), so
			// -90 becomes 270, as in Unity.
			double d = Math.Round(radians * 180 / Math.PI, 4) % 360;
			return (float)(d < 0 ? d + 360 : d);
		}

		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta) {
			float dot = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w;
			float angle = (float)(Math.Acos(Math.Min(Math.Abs(dot), 1f)) * 360 / Math.PI);
			if (angle <= maxDegreesDelta || angle == 0) {
				return to;
			}
			float t = maxDegreesDelta / angle, sign = dot < 0 ? -1 : 1;
			double theta = Math.Acos(Math.Min(Math.Abs(dot), 1f));
			float a = (float)(Math.Sin((1 - t) * theta) / Math.Sin(theta)), b = sign * (float)(Math.Sin(t * theta) / Math.Sin(theta));
			return new Quaternion(a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
		}
	}

	public static class Mathf {
		public static int Abs (int v) { return Math.Abs(v); }
		public static float Abs (float v) { return Math.Abs(v); }
		public static float Sqrt (float v) { return (float)Math.Sqrt(v); }
		public static float Pow (float v, float p) { return (float)Math.Pow(v, p); }
		public static float Ceil (float v) { return (float)Math.Ceiling(v); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		/// <summary>
		/// NextDouble is below 1, so max itself is never returned, unlike Unity's float Range,
		/// which includes max; the generator is seeded by System.Random, so runs do not repeat.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public struct LayerMask { }
}
