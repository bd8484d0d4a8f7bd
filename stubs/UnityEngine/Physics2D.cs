// Stand-in for the Unity engine (UnityEngine): 2D colliders and the trigger pass. Each frame, overlapping active
// and enabled Collider2D pairs get OnTriggerEnter2D, then OnTriggerStay2D, then OnTriggerExit2D once apart, sent
// to every script on both objects. Only bounds are compared (box: size and offset times scale; circle: radius
// times the largest scale; polygon: its bounds). Rigidbodies only keep their settings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Each frame, Step collects the enabled colliders on active objects. It tests every pair on
	/// different objects where at least one is a trigger, and diffs the result against the shared
	/// touching set. Forget removes a collider's pairs when it is disabled or destroyed, sending
	/// exit messages.
	/// </summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public bool usedByEffector { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public bool OverlapPoint(Vector2 p) { Bounds b = bounds; return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; }
		public bool IsTouching(Collider2D other) { return Physics2D.Touching(this, other); }
		internal Vector3 Center { get { Vector3 s = transform.lossyScale; return transform.position + transform.rotation * new Vector3(offset.x * s.x, offset.y * s.y, 0); } }
		void OnDisable() { Physics2D.Forget(this); }
		void OnDestroy() { Physics2D.Forget(this); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public override Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(Center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0)); } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		public float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(Center, new Vector3(r * 2, r * 2, 0)); } }
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new Vector2[0];
		public int pathCount { get; set; } = 1;
		/// <summary>
		/// The index is ignored, so every path is the single points array, unlike Unity, which
		/// stores pathCount separate paths.
		/// </summary>
		public Vector2[] GetPath(int i) { return points; }
		public void SetPath(int i, Vector2[] p) { points = p; }
		public override Bounds bounds
		{
			get
			{
				if (points.Length == 0) return new Bounds(Center, Vector3.zero);
				Vector3 s = transform.lossyScale;
				float minX = points.Min(p => p.x * s.x), maxX = points.Max(p => p.x * s.x), minY = points.Min(p => p.y * s.y), maxY = points.Max(p => p.y * s.y);
				Vector3 c = Center;
				return new Bounds(new Vector3(c.x + (minX + maxX) / 2, c.y + (minY + maxY) / 2, 0), new Vector3(maxX - minX, maxY - minY, 0));
			}
		}
	}

	/// <summary>
	/// This type falls back to the base zero-size bounds at its position, unlike Unity, whose edge
	/// bounds cover the edge points.
	/// </summary>
	public class EdgeCollider2D : Collider2D { public Vector2[] points { get; set; } = new Vector2[0]; }

	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum ForceMode2D { Force, Impulse }
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool simulated { get; set; } = true;
		public RigidbodyType2D bodyType { get; set; }
		public float mass { get; set; } = 1f;
		public Vector2 position { get { return transform.position; } }
		public void AddForce(Vector2 f) { }
		public void AddForce(Vector2 f, ForceMode2D mode) { }
		public void MovePosition(Vector2 p) { transform.position = p; }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public class Collision2D { public GameObject gameObject { get; set; } }

	public struct RaycastHit2D { public Collider2D collider; public Vector2 point; public static implicit operator bool(RaycastHit2D h) { return h.collider != null; } }

	public static class Physics2D
	{
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();


		static bool Overlap(Collider2D a, Collider2D b)
		{
			var ca = a as CircleCollider2D; var cb = b as CircleCollider2D;
			if (ca != null && cb != null) { float r = ca.WorldRadius + cb.WorldRadius; return ((Vector2)(ca.Center - cb.Center)).sqrMagnitude <= r * r; }
			return a.bounds.Intersects(b.bounds);
		}

		internal static bool Touching(Collider2D a, Collider2D b) { return touching.Contains(Key(a, b)); }
		static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) { return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a); }

		internal static void Forget(Collider2D c)
		{
			foreach (var pair in touching.Where(p => ReferenceEquals(p.Item1, c) || ReferenceEquals(p.Item2, c)).ToList())
			{
				touching.Remove(pair);
				Notify(pair.Item1, pair.Item2, "OnTriggerExit2D");
			}
		}

		static void Notify(Collider2D a, Collider2D b, string message)
		{
			if (a.gameObject != null && !a.gameObject.destroyed) foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(m, message, b, true);
			if (b.gameObject != null && !b.gameObject.destroyed) foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(m, message, a, true);
		}

		internal static void Step()
		{
			Collider2D[] all = Engine.ActiveObjects().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++)
			{
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || (!a.isTrigger && !b.isTrigger)) continue;
					if (Overlap(a, b)) now.Add(Key(a, b));
				}
			}
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) { touching.Remove(p); Notify(p.Item1, p.Item2, "OnTriggerExit2D"); }
			foreach (var p in now)
			{
				if (p.Item1 == null || p.Item2 == null || !p.Item1.isActiveAndEnabled || !p.Item2.isActiveAndEnabled) continue;
				if (touching.Add(p)) Notify(p.Item1, p.Item2, "OnTriggerEnter2D");
				else Notify(p.Item1, p.Item2, "OnTriggerStay2D");
			}
		}

		public static Collider2D OverlapPoint(Vector2 p) { return Engine.ActiveObjects().SelectMany(g => g.GetComponents<Collider2D>()).FirstOrDefault(c => c.enabled && c.OverlapPoint(p)); }
		/// <summary>
		/// All Raycast overloads return an empty hit that converts to false, unlike Unity, which
		/// tests the ray against colliders.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 dir) { return new RaycastHit2D(); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 dir, float distance) { return new RaycastHit2D(); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 dir, float distance, int mask) { return new RaycastHit2D(); }
	}
}
