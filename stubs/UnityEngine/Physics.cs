// Stand-in for Unity's physics (Rigidbody, BoxCollider, Collision, Physics queries): plain, no solver; bodies fall,
// land on top of what they hit and rest there; triggers report overlaps that begin and end.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		internal Vector3 m_velocity;
		[NonSerialized] internal bool sleeping;
		// Colliders this body is in contact with: no new OnCollisionEnter for them until they part.
		[NonSerialized] internal readonly HashSet<Collider> touching = new HashSet<Collider>();

		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; sleeping = false; } }
		public bool IsSleeping() => sleeping;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			float m = Mathf.Max(mass, 1e-7f);
			if (mode == ForceMode.Force) force *= Time.fixedDeltaTime / m;
			else if (mode == ForceMode.Acceleration) force *= Time.fixedDeltaTime;
			else if (mode == ForceMode.Impulse) force /= m;
			velocity += force;
		}

		// Pushes away from the explosion, falling off linearly to nothing at the radius (0 = no falloff).
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = transform.position - explosionPosition;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			Vector3 dir = (d + Vector3.up * upwardsModifier).normalized;
			if (dir == Vector3.zero) dir = Vector3.up;
			AddForce(dir * explosionForce * (explosionRadius > 0f ? 1f - dist / explosionRadius : 1f), mode);
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public abstract Bounds bounds { get; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// World axis-aligned box around the transformed corners.
		public override Bounds bounds
		{
			get
			{
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f))));
				return b;
			}
		}
	}

	public struct ContactPoint
	{
		public Collider otherCollider;
	}

	// What a script's OnCollisionEnter receives; collider and the rest are the other side.
	public class Collision
	{
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<(Collider, Collider)> s_ignored = new HashSet<(Collider, Collider)>();
		static readonly HashSet<(Collider, Collider)> s_triggers = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			s_ignored.Clear();
			s_triggers.Clear();
		}

		static bool Has(HashSet<(Collider, Collider)> set, Collider a, Collider b) => set.Contains((a, b)) || set.Contains((b, a));

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			s_ignored.Remove((collider1, collider2));
			s_ignored.Remove((collider2, collider1));
			if (ignore) s_ignored.Add((collider1, collider2));
		}

		// Enabled colliders on active objects.
		static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled) list.Add(col);
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

		// The nearest collider whose bounds the ray enters; colliders around the origin are skipped.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			bool hit = false;
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || b.Contains(ray.origin) || !b.IntersectRay(ray, out float d)) continue;
				if (d > maxDistance || (hit && d >= hitInfo.distance)) continue;
				hit = true;
				hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
			}
			return hit;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
			Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.SqrDistance(position) <= radius * radius).ToArray();

		static void Send(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Engine.Call(mb, message, false, arg);
		}

		// One fixed step: gravity, drag and velocity move the awake bodies; a body that meets a solid collider lands on
		// top of it (or just reports the hit if the other is also flying), then trigger overlaps are reported.
		internal static void Simulate()
		{
			float dt = Time.fixedDeltaTime;
			var bodies = new List<Rigidbody>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && go.rigidbody is Rigidbody rb && !rb.isKinematic && !rb.sleeping) bodies.Add(rb);
			foreach (Rigidbody rb in bodies)
			{
				if (rb.useGravity) rb.m_velocity += gravity * dt;
				rb.m_velocity *= Mathf.Clamp01(1f - rb.drag * dt);
				rb.transform.position += rb.m_velocity * dt;
			}
			List<Collider> all = Colliders();
			foreach (Rigidbody rb in bodies)
			{
				if (!rb || rb.isKinematic || rb.sleeping) continue;
				List<Collider> own = all.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToList();
				foreach (Collider self in own)
					foreach (Collider other in all)
					{
						if (rb.sleeping || other.isTrigger || !other || other.attachedRigidbody == rb || Has(s_ignored, self, other)) continue;
						Bounds a = self.bounds, b = other.bounds;
						if (!a.Intersects(b)) continue;
						Rigidbody body = other.attachedRigidbody;
						bool otherMoving = body != null && !body.isKinematic && !body.sleeping;
						if (rb.touching.Contains(other))
						{
							// Still resting on it: stay on top without a new event.
							if (otherMoving) continue;
							rb.transform.position += Vector3.up * (b.max.y - a.min.y);
							if (rb.m_velocity.y <= 0f) { rb.m_velocity = Vector3.zero; rb.sleeping = true; }
							continue;
						}
						// The contact normal is the axis of least overlap; bodies moving apart along it do not collide.
						Vector3 rel = rb.m_velocity - (otherMoving ? body.m_velocity : Vector3.zero), depth = Vector3.Min(a.max, b.max) - Vector3.Max(a.min, b.min), normal = Vector3.zero;
						int axis = depth.x < depth.y ? (depth.x < depth.z ? 0 : 2) : (depth.y < depth.z ? 1 : 2);
						normal[axis] = Mathf.Sign(a.center[axis] - b.center[axis]);
						if (Vector3.Dot(rel, normal) > 0f) continue;
						rb.touching.Add(other);
						body?.touching.Add(self);
						if (!otherMoving)
						{
							rb.transform.position += Vector3.up * (b.max.y - a.min.y);
							rb.m_velocity = Vector3.zero;
							rb.sleeping = true;
						}
						Send(self.gameObject, "OnCollisionEnter", new Collision { collider = other, relativeVelocity = rel,
							contacts = new[] { new ContactPoint { otherCollider = other } } });
						Send(other.gameObject, "OnCollisionEnter", new Collision { collider = self, relativeVelocity = rel,
							contacts = new[] { new ContactPoint { otherCollider = self } } });
					}
				// A contact ends once the bodies are apart by more than a hair.
				rb.touching.RemoveWhere(c => !c || !c.enabled || !own.Any(s => s && new Bounds(s.bounds.center, s.bounds.size + Vector3.one * 0.02f).Intersects(c.bounds)));
			}
			Triggers(Colliders());
		}

		static void Triggers(List<Collider> all)
		{
			s_triggers.RemoveWhere(p => !all.Contains(p.Item1) || !all.Contains(p.Item2));
			Bounds[] bounds = all.Select(c => c.bounds).ToArray();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || Has(s_ignored, a, b)) continue;
					bool was = Has(s_triggers, a, b);
					bool now = a && b && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy && bounds[i].Intersects(bounds[j]);
					if (now == was) continue;
					if (now) s_triggers.Add((a, b));
					else { s_triggers.Remove((a, b)); s_triggers.Remove((b, a)); }
					string message = now ? "OnTriggerEnter" : "OnTriggerExit";
					Send(a.gameObject, message, b);
					Send(b.gameObject, message, a);
				}
		}
	}
}
