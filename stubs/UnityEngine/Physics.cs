// Stand-in for Unity's physics (UnityEngine), kept plain: colliders are volumes in world space
// (boxes, spheres, upright capsules), raycasts hit the boxes, triggers report what they overlap,
// and a Rigidbody moves by its velocity and gravity and stops on the colliders it meets.
// Own code, written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public override string ToString() => value.ToString();
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		internal HashSet<Collider> contacts = new HashSet<Collider>();
	}

	/// <summary> A volume in world space: an oriented box, or a segment swept by a radius (sphere, capsule). </summary>
	struct Shape
	{
		public bool box;
		public Vector3 c, ax, ay, az, half, p0, p1;
		public float r, bound;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
		internal abstract Shape World();

		internal Shape Capsule(Vector3 c, Vector3 axis, float halfLength, float r) =>
			new Shape { c = c, p0 = c - axis * halfLength, p1 = c + axis * halfLength, r = r, bound = halfLength + r };

		internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Shape World()
		{
			Quaternion q = transform.rotation;
			Vector3 h = Vector3.Scale(Abs(transform.lossyScale), size) / 2;
			return new Shape { box = true, c = transform.TransformPoint(center), ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward, half = h, bound = h.magnitude };
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Shape World()
		{
			Vector3 s = Abs(transform.lossyScale);
			return Capsule(transform.TransformPoint(center), Vector3.up, 0, radius * Math.Max(s.x, Math.Max(s.y, s.z)));
		}
	}

	/// <summary> Upright: along the object's y axis. </summary>
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
		internal override Shape World()
		{
			Vector3 s = Abs(transform.lossyScale);
			float r = radius * Math.Max(s.x, s.z);
			return Capsule(transform.TransformPoint(center), transform.rotation * Vector3.up, Math.Max(height * s.y / 2 - r, 0), r);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();

		static Collider[] cached;
		static int cachedFrame = -1;

		/// <summary> The colliders of the scene, gathered once a frame and each time a physics step begins. </summary>
		static Collider[] LiveColliders(bool fresh = false)
		{
			if (fresh || cachedFrame != Time.frameCount)
			{
				cached = Engine.Live().SelectMany(g => g.components).OfType<Collider>().ToArray();
				cachedFrame = Time.frameCount;
			}
			return cached.Where(c => c.Live).ToArray();
		}

		/// <summary> The nearest box on the mask's layers that the ray enters; a ray that starts inside one does not hit it. </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = default;
			hit.distance = float.PositiveInfinity;
			Vector3 d = direction.normalized;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !(c is BoxCollider)) continue;
				float t = RayBox(origin, d, c.World());
				if (t >= 0 && t <= maxDistance && t < hit.distance)
					hit = new RaycastHit { point = origin + d * t, distance = t, collider = c };
			}
			return hit.collider != null;
		}

		static float RayBox(Vector3 o, Vector3 d, Shape s)
		{
			Vector3[] axes = { s.ax, s.ay, s.az };
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float e = Vector3.Dot(axes[i], s.c - o), f = Vector3.Dot(axes[i], d), h = s.half[i];
				if (Math.Abs(f) < 1e-8f) { if (Math.Abs(e) > h) return -1; continue; }
				float t1 = (e - h) / f, t2 = (e + h) / f;
				if (t1 > t2) (t1, t2) = (t2, t1);
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return -1;
			}
			return tmin >= 0 ? tmin : -1;
		}

		static float SegmentDistanceSqr(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r), s, t;
			if (a <= 1e-8f && e <= 1e-8f) return r.sqrMagnitude;
			if (a <= 1e-8f) { s = 0; t = Mathf.Clamp01(f / e); }
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e <= 1e-8f) { t = 0; s = Mathf.Clamp01(-c / a); }
				else
				{
					float b = Vector3.Dot(d1, d2), den = a * e - b * b;
					s = den > 1e-8f ? Mathf.Clamp01((b * f - c * e) / den) : 0;
					t = (b * s + f) / e;
					if (t < 0) { t = 0; s = Mathf.Clamp01(-c / a); }
					else if (t > 1) { t = 1; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			return (p1 + d1 * s - (p2 + d2 * t)).sqrMagnitude;
		}

		static float BoxDistance(Vector3 p, Shape b)
		{
			Vector3 d = p - b.c, q = b.c;
			Vector3[] axes = { b.ax, b.ay, b.az };
			for (int i = 0; i < 3; i++) q += axes[i] * Mathf.Clamp(Vector3.Dot(d, axes[i]), -b.half[i], b.half[i]);
			return (p - q).magnitude;
		}

		static bool BoxesOverlap(Shape a, Shape b)
		{
			Vector3[] A = { a.ax, a.ay, a.az }, B = { b.ax, b.ay, b.az };
			Vector3 t = b.c - a.c;
			bool Separated(Vector3 l)
			{
				float ra = 0, rb = 0;
				for (int i = 0; i < 3; i++) { ra += a.half[i] * Math.Abs(Vector3.Dot(A[i], l)); rb += b.half[i] * Math.Abs(Vector3.Dot(B[i], l)); }
				return Math.Abs(Vector3.Dot(t, l)) > ra + rb + 1e-5f * l.magnitude;
			}
			for (int i = 0; i < 3; i++)
			{
				if (Separated(A[i]) || Separated(B[i])) return false;
				for (int j = 0; j < 3; j++)
				{
					Vector3 c = Vector3.Cross(A[i], B[j]);
					if (c.sqrMagnitude > 1e-6f && Separated(c)) return false;
				}
			}
			return true;
		}

		/// <summary> Touching counts as overlapping. A capsule against a box is measured at nine points of its segment. </summary>
		static bool Overlap(Shape a, Shape b)
		{
			if ((a.c - b.c).sqrMagnitude > (a.bound + b.bound) * (a.bound + b.bound)) return false;
			if (a.box && b.box) return BoxesOverlap(a, b);
			if (!a.box && !b.box) return SegmentDistanceSqr(a.p0, a.p1, b.p0, b.p1) <= (a.r + b.r) * (a.r + b.r);
			Shape cap = a.box ? b : a, box = a.box ? a : b;
			int n = cap.p0 == cap.p1 ? 1 : 9;
			for (int i = 0; i < n; i++)
				if (BoxDistance(Vector3.Lerp(cap.p0, cap.p1, n == 1 ? 0 : i / (n - 1f)), box) <= cap.r) return true;
			return false;
		}

		/// <summary> Whether a script on the collider's object takes trigger messages. </summary>
		static bool Listens(Collider c) => c.gameObject.components.Any(m => m is MonoBehaviour &&
			(Engine.Method(m.GetType(), "OnTriggerEnter") ?? Engine.Method(m.GetType(), "OnTriggerStay") ?? Engine.Method(m.GetType(), "OnTriggerExit")) != null);

		/// <summary> One physics step: bodies move and stop on solid colliders, then triggers report. </summary>
		internal static void Step(float dt)
		{
			Collider[] cols = LiveColliders(true);
			var shapes = cols.ToDictionary(c => c, c => c.World());
			foreach (Rigidbody rb in Engine.Live().SelectMany(g => g.components).OfType<Rigidbody>().ToArray())
			{
				if (rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
				Collider[] own = cols.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToArray();
				Collider[] others = cols.Where(c => !c.isTrigger && c.attachedRigidbody != rb).ToArray();
				List<Collider> Touching()
				{
					Shape[] mine = own.Select(o => o.World()).ToArray();
					return others.Where(c => mine.Any(o => Overlap(o, shapes[c]))).ToList();
				}
				rb.velocity += gravity * dt;
				Transform t = rb.transform;
				Vector3 old = t.position;
				List<Collider> before = Touching();
				t.position = old + rb.velocity * dt;
				List<Collider> met = Touching();
				if (met.Count > 0)
				{
					// Resting on what it met: it slides on, slowed by friction.
					Vector3 slide = new Vector3(rb.velocity.x, 0, rb.velocity.z);
					t.position = old + slide * dt;
					float speed = slide.magnitude, friction = 0.6f * -gravity.y * dt;
					rb.velocity = speed > friction ? slide * (1 - friction / speed) : Vector3.zero;
					if (before.Count == 0 && Touching().Count > 0) { t.position = old; rb.velocity = Vector3.zero; }
				}
				foreach (Collider o in own) shapes[o] = o.World();
				var now = new HashSet<Collider>(met.Concat(before));
				foreach (Collider c in now)
					if (!rb.contacts.Contains(c)) Engine.Send(rb.gameObject, "OnCollisionEnter", new Collision { collider = c });
				rb.contacts = now;
			}

			// Only pairs with a script that takes the messages are looked at; the others would say nothing.
			var listens = cols.ToDictionary(c => c, Listens);
			var pairs = new HashSet<(Collider, Collider)>();
			foreach (Collider t in cols.Where(c => c.isTrigger))
				foreach (Collider c in cols)
				{
					if (!listens[t] && !listens[c] || c.gameObject == t.gameObject || pairs.Contains((c, t))) continue;
					Rigidbody rb = t.attachedRigidbody;
					if (rb != null && rb == c.attachedRigidbody) continue;
					if (Overlap(shapes[t], shapes[c])) pairs.Add((t, c));
				}
			foreach ((Collider t, Collider c) in pairs)
			{
				string m = triggerPairs.Contains((t, c)) ? "OnTriggerStay" : "OnTriggerEnter";
				Engine.Send(t.gameObject, m, c);
				Engine.Send(c.gameObject, m, t);
			}
			foreach ((Collider t, Collider c) in triggerPairs)
				if (!pairs.Contains((t, c)) && t.Live && c.Live)
				{
					Engine.Send(t.gameObject, "OnTriggerExit", c);
					Engine.Send(c.gameObject, "OnTriggerExit", t);
				}
			triggerPairs = pairs;
		}
	}
}
