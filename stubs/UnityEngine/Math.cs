// Stand-in for the Unity engine's math types: vectors, rotations, colours, Mathf, Random and curves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		public override string ToString () { return "(" + x.ToString ("0.00") + ", " + y.ToString ("0.00") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		// As in the engine, two vectors closer than 1e-5 count as equal.
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode (); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01 (t); return a + (b - a) * t; }
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			if (m <= maxDistanceDelta || m == 0)
				return target;
			return current + d / m * maxDistanceDelta;
		}
		// A critically damped spring that reaches target in about smoothTime seconds.
		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			// Unlike Unity's SmoothDamp, there is no maxSpeed limit and no check that stops the
			// result from overshooting the target.
			smoothTime = Math.Max (0.0001f, smoothTime);
			float omega = 2f / smoothTime, dt = Time.deltaTime, k = omega * dt;
			float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			Vector3 change = current - target;
			Vector3 temp = (currentVelocity + change * omega) * dt;
			currentVelocity = (currentVelocity - temp * omega) * decay;
			return target + (change + temp) * decay;
		}
		public override string ToString () { return "(" + x.ToString ("0.00") + ", " + y.ToString ("0.00") + ", " + z.ToString ("0.00") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }
		public static Quaternion Euler (float ex, float ey, float ez)
		{
			double r = Math.PI / 360.0;
			double cx = Math.Cos (ex * r), sx = Math.Sin (ex * r), cy = Math.Cos (ey * r), sy = Math.Sin (ey * r), cz = Math.Cos (ez * r), sz = Math.Sin (ez * r);
			// Rotation order z, then x, then y.
			return new Quaternion ((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz),
				(float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
		}
		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		// The angle about z, in degrees, for rotations in the plane.
		public float zAngle { get { return (float)(Math.Atan2 (2 * (w * z + x * y), 1 - 2 * (y * y + z * z)) * 180 / Math.PI); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this (r, g, b, 1) { }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color yellow { get { return new Color (1, 0.92f, 0.016f, 1); } }
		public override string ToString () { return "RGBA(" + r.ToString ("0.00") + ", " + g.ToString ("0.00") + ", " + b.ToString ("0.00") + ", " + a.ToString ("0.00") + ")"; }
	}

	public static class Mathf
	{
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Floor (float f) { return (float)Math.Floor (f); }
		public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }
		public static float Clamp01 (float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float Min (params float[] values)
		{
			float m = values.Length > 0 ? values [0] : 0;
			foreach (float v in values)
				m = Math.Min (m, v);
			return m;
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random ();
		/// <summary>
		/// A seed drives System.Random, so the numbers differ from those Unity gives for the same
		/// seed.
		/// </summary>
		public static void InitState (int seed) { rng = new System.Random (seed); }
		// The int form leaves out max; the float form may return max.
		public static int Range (int min, int max) { return max <= min ? min : rng.Next (min, max); }
		public static float Range (float min, float max) { return min + (max - min) * (float)rng.NextDouble (); }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe (float time, float value) { this.time = time; this.value = value; }
	}

	// Evaluates its keys with straight lines between them, held flat past either end.
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve (params Keyframe[] keys) { this.keys = keys; }
		public static AnimationCurve Linear (float t0, float v0, float t1, float v1) { return new AnimationCurve (new Keyframe (t0, v0), new Keyframe (t1, v1)); }
		/// <summary>
		/// Unity's curves blend between keys along their tangents; here every blend is a straight
		/// line.
		/// </summary>
		public float Evaluate (float t)
		{
			if (keys.Length == 0)
				return 0;
			if (t <= keys [0].time)
				return keys [0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (t <= keys [i].time)
					return Mathf.Lerp (keys [i - 1].value, keys [i].value, (t - keys [i - 1].time) / (keys [i].time - keys [i - 1].time));
			}
			return keys [keys.Length - 1].value;
		}
	}
}
