// Stand-in for the Unity engine's 2D physics: box and circle colliders, trigger events after each
// fixed step, ignored pairs, point tests, and bodies that forces push.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Box and circle tests here ignore rotation; Unity's colliders rotate with their transform.
	/// </summary>
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal Vector2 Center {
			get {
				Vector3 s = transform.lossyScale;
				return new Vector2 (transform.position.x + offset.x * s.x, transform.position.y + offset.y * s.y);
			}
		}

		// Half the width and height of the shape in the world.
		internal abstract Vector2 Extents { get; }
		internal virtual bool IsCircle { get { return false; } }

		public bool OverlapPoint (Vector2 point)
		{
			Vector2 c = Center, e = Extents;
			if (IsCircle)
				return (new Vector3 (point.x - c.x, point.y - c.y, 0)).magnitude <= e.x;
			return Math.Abs (point.x - c.x) <= e.x && Math.Abs (point.y - c.y) <= e.y;
		}

		internal bool Overlaps (Collider2D other)
		{
			if (IsCircle && other.IsCircle)
				return (new Vector3 (Center.x - other.Center.x, Center.y - other.Center.y, 0)).magnitude <= Extents.x + other.Extents.x;
			if (IsCircle || other.IsCircle) {
				Collider2D circle = IsCircle ? this : other, box = IsCircle ? other : this;
				Vector2 c = circle.Center, b = box.Center, e = box.Extents;
				float nx = Math.Max (b.x - e.x, Math.Min (c.x, b.x + e.x)), ny = Math.Max (b.y - e.y, Math.Min (c.y, b.y + e.y));
				return (new Vector3 (c.x - nx, c.y - ny, 0)).magnitude <= circle.Extents.x;
			}
			return Math.Abs (Center.x - other.Center.x) <= Extents.x + other.Extents.x && Math.Abs (Center.y - other.Center.y) <= Extents.y + other.Extents.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);
		internal override Vector2 Extents {
			get { Vector3 s = transform.lossyScale; return new Vector2 (Math.Abs (size.x * s.x) / 2, Math.Abs (size.y * s.y) / 2); }
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override bool IsCircle { get { return true; } }
		internal override Vector2 Extents {
			get { Vector3 s = transform.lossyScale; float r = radius * Math.Max (Math.Abs (s.x), Math.Abs (s.y)); return new Vector2 (r, r); }
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		// Slows the body down over time.
		public float drag;

		/// <summary>
		/// Unlike Unity, the velocity changes at once. Unity gathers the force and applies it in
		/// the next physics step.
		/// </summary>
		public void AddForce (Vector2 force)
		{
			velocity = new Vector2 (velocity.x + force.x / mass * Time.fixedDeltaTime, velocity.y + force.y / mass * Time.fixedDeltaTime);
		}
	}

	public static class Physics2D
	{
		static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)> ();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();

		public static void IgnoreCollision (Collider2D a, Collider2D b)
		{
			ignored.Add ((a, b));
			ignored.Add ((b, a));
		}

		internal static void Reset ()
		{
			ignored.Clear ();
			touching.Clear ();
		}

		// Moves the bodies, then tells both sides of each pair with a trigger that they meet.
		internal static void Simulate (float dt)
		{
			// These bodies feel no gravity. In Unity a Rigidbody2D falls under gravity by default.
			foreach (Rigidbody2D body in Engine.LiveComponents<Rigidbody2D> ().ToList ()) {
				float keep = 1f / (1f + dt * body.drag);
				body.velocity = new Vector2 (body.velocity.x * keep, body.velocity.y * keep);
				body.transform.position += new Vector3 (body.velocity.x, body.velocity.y, 0) * dt;
			}
			List<Collider2D> colliders = Engine.LiveComponents<Collider2D> ().Where (c => c.enabled).ToList ();
			var now = new HashSet<(Collider2D, Collider2D)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders [i], b = colliders [j];
					// A pair needs a trigger but no Rigidbody2D; in Unity, a pair where neither
					// collider has a Rigidbody2D sends no trigger message. Solid colliders never
					// push each other apart here, as they would in Unity.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && !ignored.Contains ((a, b)) && a.Overlaps (b))
						now.Add ((a, b));
				}
			foreach (var pair in now)
				Tell (pair, touching.Contains (pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var pair in touching.Where (p => !now.Contains (p) && !ignored.Contains (p)))
				Tell (pair, "OnTriggerExit2D");
			touching = now;
		}

		static void Tell ((Collider2D a, Collider2D b) pair, string message)
		{
			if (!pair.a.IsGone && !pair.b.IsGone)
				Engine.Send (pair.a.gameObject, message, pair.b);
			if (!pair.a.IsGone && !pair.b.IsGone)
				Engine.Send (pair.b.gameObject, message, pair.a);
		}
	}
}
