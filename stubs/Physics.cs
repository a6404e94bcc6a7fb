// Stand-in for the engine's physics (Collider, Rigidbody, Physics, Camera rays): plain boxes,
// gravity and impulses, collisions that stop a body, trigger enter and exit, Raycast and
// OverlapSphere. The engine is not on these machines, so this does that part plainly.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Every collider is treated as the axis-aligned box around its turned box, and bodies move
	/// once per frame. A body stops dead on a new contact, collisions send only OnCollisionEnter,
	/// and triggers send only enter and exit. Unity uses true shapes, resolves contacts and also
	/// sends stay and collision exit messages.
	/// </summary>
	public enum ForceMode
	{
		Force,
		Impulse
	}

	// A box: center and size in the object's own space, scaled and turned with it.
	public class Collider : Component
	{
		static int count;
		internal readonly int order = ++count;
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody> (); } }

		/// <summary>
		/// A turned box gives a larger axis-aligned box here. A unit cube turned 45° about y spans
		/// about 1.414 in x and z, so overlaps, Raycast and OverlapSphere see it as bigger than
		/// Unity's exact box would be.
		/// </summary>
		internal void Bounds (out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 c = t.TransformPoint (center);
			Vector3 s = t.lossyScale;
			Vector3 h = new Vector3 (Math.Abs (size.x * s.x) / 2, Math.Abs (size.y * s.y) / 2, Math.Abs (size.z * s.z) / 2);
			Quaternion q = t.rotation;
			Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
			Vector3 e = new Vector3 (Math.Abs (ax.x) * h.x + Math.Abs (ay.x) * h.y + Math.Abs (az.x) * h.z,
				Math.Abs (ax.y) * h.x + Math.Abs (ay.y) * h.y + Math.Abs (az.y) * h.z,
				Math.Abs (ax.z) * h.x + Math.Abs (ay.z) * h.y + Math.Abs (az.z) * h.z);
			min = c - e;
			max = c + e;
		}

		internal bool Overlaps (Collider o)
		{
			Vector3 a0, a1, b0, b1;
			Bounds (out a0, out a1);
			o.Bounds (out b0, out b1);
			return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
		}
	}

	public class Rigidbody : Component
	{
		bool kinematic;

		// A kinematic body has no velocity of its own: making it kinematic stops it.
		public bool isKinematic { get { return kinematic; } set { kinematic = value; if (value) velocity = Vector3.zero; } }
		public bool useGravity = true;
		public float drag;
		public float mass = 1;
		public Vector3 velocity;

		public void AddForce (Vector3 force, ForceMode mode)
		{
			velocity = velocity + force / mass * (mode == ForceMode.Impulse ? 1 : Time.deltaTime);
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction / direction.magnitude;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>> ();

		internal static void Reset ()
		{
			touching.Clear ();
		}

		static List<Collider> All ()
		{
			List<Collider> list = new List<Collider> ();
			foreach (GameObject go in Engine.Objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed)
							list.Add ((Collider)c);
			return list;
		}

		// Moves each non-kinematic body; a move into a solid box it did not already touch stops it.
		// Then trigger overlaps that began or ended are reported to both sides.
		internal static void Simulate ()
		{
			float dt = Time.deltaTime;
			List<Collider> cols = All ();
			foreach (GameObject go in Engine.Objects.ToArray ()) {
				Rigidbody rb = go.GetComponent<Rigidbody> ();
				if (rb == null || rb.isKinematic || !go.activeInHierarchy || go.destroyed)
					continue;
				if (rb.useGravity)
					rb.velocity = rb.velocity + gravity * dt;
				if (rb.drag > 0)
					rb.velocity = rb.velocity * Math.Max (0, 1 - rb.drag * dt);
				Vector3 old = go.transform.position;
				List<Collider> own = cols.FindAll (c => c.gameObject == go && !c.isTrigger);
				List<Collider> others = cols.FindAll (c => !c.isTrigger && c.attachedRigidbody != rb);
				List<Collider> before = others.FindAll (o => own.Exists (c => c.Overlaps (o)));
				go.transform.position = old + rb.velocity * dt;
				Collider hit = others.Find (o => !before.Contains (o) && own.Exists (c => c.Overlaps (o)));
				// A blocked body goes back to where it started the step and loses all its
				// velocity, instead of bouncing or sliding as it would in Unity.
				if (hit != null) {
					go.transform.position = old;
					rb.velocity = Vector3.zero;
					Send (own [0], "OnCollisionEnter", new Collision { collider = hit });
					Send (hit, "OnCollisionEnter", new Collision { collider = own [0] });
				}
			}
			cols = All ();
			int n = cols.Count;
			Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
			Rigidbody[] bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++) {
				cols [i].Bounds (out mins [i], out maxs [i]);
				bodies [i] = cols [i].attachedRigidbody;
			}
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>> ();
			for (int i = 0; i < n; i++) {
				if (bodies [i] == null)
					continue;
				for (int j = 0; j < n; j++) {
					if (j == i || (bodies [j] != null && j < i) || bodies [j] == bodies [i] || !(cols [i].isTrigger || cols [j].isTrigger))
						continue;
					Vector3 a0 = mins [i], a1 = maxs [i], b0 = mins [j], b1 = maxs [j];
					if (a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z)
						now.Add (cols [i].order < cols [j].order ? Tuple.Create (cols [i], cols [j]) : Tuple.Create (cols [j], cols [i]));
				}
			}
			foreach (Tuple<Collider, Collider> p in now)
				if (!touching.Contains (p)) {
					Send (p.Item1, "OnTriggerEnter", p.Item2);
					Send (p.Item2, "OnTriggerEnter", p.Item1);
				}
			foreach (Tuple<Collider, Collider> p in touching)
				if (!now.Contains (p) && cols.Contains (p.Item1) && cols.Contains (p.Item2)) {
					Send (p.Item1, "OnTriggerExit", p.Item2);
					Send (p.Item2, "OnTriggerExit", p.Item1);
				}
			touching = now;
		}

		static void Send (Collider to, string message, object arg)
		{
			List<GameObject> targets = new List<GameObject> { to.gameObject };
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && rb.gameObject != to.gameObject)
				targets.Add (rb.gameObject);
			foreach (GameObject go in targets)
				foreach (Component c in go.components.ToArray ())
					if (c is MonoBehaviour && !c.destroyed)
						Engine.Call (c, message, arg);
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit ();
			float best = float.MaxValue;
			foreach (Collider c in All ()) {
				Vector3 min, max;
				c.Bounds (out min, out max);
				Vector3 o = ray.origin, d = ray.direction;
				if (o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y && o.z > min.z && o.z < max.z)
					continue;
				float t0 = 0, t1 = maxDistance;
				if (!Slab (o.x, d.x, min.x, max.x, ref t0, ref t1) || !Slab (o.y, d.y, min.y, max.y, ref t0, ref t1) || !Slab (o.z, d.z, min.z, max.z, ref t0, ref t1))
					continue;
				if (t0 < best) {
					best = t0;
					hitInfo = new RaycastHit { collider = c, point = o + d * t0, distance = t0 };
				}
			}
			return best < float.MaxValue;
		}

		static bool Slab (float o, float d, float min, float max, ref float t0, ref float t1)
		{
			if (Math.Abs (d) < 1e-8f)
				return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			t0 = Math.Max (t0, Math.Min (a, b));
			t1 = Math.Min (t1, Math.Max (a, b));
			return t0 <= t1;
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius)
		{
			return All ().FindAll (c => {
				Vector3 min, max;
				c.Bounds (out min, out max);
				Vector3 p = new Vector3 (Math.Max (min.x, Math.Min (position.x, max.x)), Math.Max (min.y, Math.Min (position.y, max.y)), Math.Max (min.z, Math.Min (position.z, max.z)));
				return Vector3.Distance (p, position) <= radius;
			}).ToArray ();
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag ("MainCamera");
				return go == null ? null : go.GetComponent<Camera> ();
			}
		}

		// Every point looks along the camera's forward, from its position.
		public Ray ScreenPointToRay (Vector3 position)
		{
			return new Ray (transform.position, transform.forward);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, where Unity reports the actual screen size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
