// Stands in for the Unity engine: plain physics. Box and sphere colliders are handled by their
// world-aligned bounds; rigidbodies fall, rest on what is under them with friction, exchange an
// impulse when they meet and get OnCollisionEnter; rays and spheres find colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool Live { get { return !m_Destroyed && gameObject.activeInHierarchy; } }

		/// <summary>The world-aligned box around the collider.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>Whether the ray meets this collider within maxDistance; an inactive one is never met.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float distance;
			// An origin inside a box gives a hit at distance 0 here, and an origin inside a sphere
			// gives a hit at its far side. Unity's raycasts do not detect a collider that the ray
			// starts inside.
			if (!Live || !Intersect(ray, out distance) || distance > maxDistance)
				return false;
			hitInfo.distance = distance;
			hitInfo.collider = this;
			return true;
		}

		internal virtual bool Intersect(Ray ray, out float distance)
		{
			Bounds b = bounds;
			float tmin = 0f, tmax = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < b.min[i] || o > b.max[i])
						return false;
					continue;
				}
				float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax)
					return false;
			}
			distance = tmin;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				Vector3 h = size * 0.5f;
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
				return b;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public override Bounds bounds { get { return new Bounds(transform.position, Vector3.one * WorldRadius * 2f); } }

		internal override bool Intersect(Ray ray, out float distance)
		{
			Vector3 oc = ray.origin - transform.position;
			float r = WorldRadius;
			float b = Vector3.Dot(oc, ray.direction);
			float c = oc.sqrMagnitude - r * r;
			float disc = b * b - c;
			distance = 0;
			if (disc < 0)
				return false;
			float sq = (float)Math.Sqrt(disc);
			distance = -b - sq >= 0 ? -b - sq : -b + sq;
			return distance >= 0;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		/// <summary>
		/// angularDrag and maxAngularVelocity are kept but never read, because bodies here never
		/// rotate, unlike Unity's.
		/// </summary>
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;
		public Vector3 velocity;
		internal Vector3 m_Force;

		/// <summary>A force acts for one physics step of 0.02 s.</summary>
		public void AddForce(Vector3 force) { m_Force += force; }

		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

		/// <summary>Pushes away from the explosion, less the further from it, nothing beyond radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 d = transform.position - from;
			float distance = (transform.position - explosionPosition).magnitude;
			if (distance > explosionRadius)
				return;
			AddForce(d.normalized * explosionForce * (1f - distance / explosionRadius));
		}
	}

	public class Collision
	{
		/// <summary>
		/// Only gameObject is filled in here. Unity's Collision also reports the contacts, the
		/// relative velocity and the collider.
		/// </summary>
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		const float Friction = 0.4f;
		const float Restitution = 0.3f;
		const float StepTime = 0.01f;
		const float ForceTime = 0.02f;

		static HashSet<string> s_Contacts = new HashSet<string>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in All())
			{
				RaycastHit h;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out h, distance) && (!found || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}

		/// <summary>The colliders whose bounds come within radius of position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in All())
			{
				Bounds b = c.bounds;
				Vector3 closest = Vector3.Max(b.min, Vector3.Min(b.max, position));
				if ((closest - position).magnitude <= radius)
					found.Add(c);
			}
			return found.ToArray();
		}

		static List<Collider> All()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.Objects)
				foreach (Component c in go.m_Components)
					if (c is Collider && ((Collider)c).Live)
						all.Add((Collider)c);
			return all;
		}

		internal static void Step(float dt)
		{
			if (dt <= 0)
				return;
			int steps = (int)Math.Ceiling(dt / StepTime);
			for (int i = 0; i < steps; i++)
				SubStep(dt / steps);
		}

		static void SubStep(float dt)
		{
			List<Collider> all = All();
			List<Collider> bodies = all.FindAll(c => c.rigidbody != null);
			foreach (Collider c in bodies)
			{
				Rigidbody rb = c.rigidbody;
				rb.velocity += rb.m_Force * (ForceTime / Math.Max(rb.mass, 1e-4f));
				rb.m_Force = Vector3.zero;
				rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
			}

			// The lowest bodies are settled first, so a stack rests on what is already settled; a pair
			// of bodies is met once, when the second of them is settled.
			bodies.Sort((a, b) => a.bounds.min.y.CompareTo(b.bounds.min.y));
			HashSet<string> contacts = new HashSet<string>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			HashSet<Collider> settled = new HashSet<Collider>();
			foreach (Collider body in bodies)
			{
				foreach (Collider other in all)
				{
					bool dynamicOther = other.rigidbody != null;
					if (other.gameObject == body.gameObject || (dynamicOther && !settled.Contains(other)))
						continue;
					if (!Resolve(body, other, dynamicOther, dt))
						continue;
					string key = Key(body, other);
					contacts.Add(key);
					if (!s_Contacts.Contains(key))
						entered.Add(new KeyValuePair<Collider, Collider>(body, other));
				}
				settled.Add(body);
			}
			s_Contacts = contacts;
			foreach (KeyValuePair<Collider, Collider> e in entered)
			{
				Send(e.Key, e.Value);
				Send(e.Value, e.Key);
			}
		}

		static string Key(Collider a, Collider b)
		{
			int ha = a.GetHashCode(), hb = b.GetHashCode();
			return Math.Min(ha, hb) + ":" + Math.Max(ha, hb);
		}

		static void Send(Collider to, Collider other)
		{
			if (to.m_Destroyed || other.m_Destroyed)
				return;
			Collision c = new Collision { gameObject = other.gameObject };
			to.gameObject.SendMessage("OnCollisionEnter", c, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Separates the body from the other collider along the axis of least overlap. Resting on top
		/// of it stops the fall and slows the slide; any other meeting exchanges an impulse, which
		/// moves both when the other is a body too.
		/// </summary>
		static bool Resolve(Collider body, Collider other, bool shareImpulse, float dt)
		{
			Bounds a = body.bounds, b = other.bounds;
			const float touch = 1e-3f;
			Vector3 overlap = new Vector3(
				Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x),
				Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y),
				Math.Min(a.max.z, b.max.z) - Math.Max(a.min.z, b.min.z));
			if (overlap.x < -touch || overlap.y < -touch || overlap.z < -touch)
				return false;
			if (overlap.x <= 0 || overlap.z <= 0)
				return true;

			Rigidbody ra = body.rigidbody;
			Rigidbody rb = other.rigidbody;
			Vector3 otherVelocity = rb != null ? rb.velocity : Vector3.zero;
			int axis = overlap.x < overlap.z ? 0 : 2;
			if (overlap.y < overlap[axis] || (a.center.y > b.max.y && overlap.y < a.extents.y))
				axis = 1;
			float sign = a.center[axis] >= b.center[axis] ? 1f : -1f;
			Vector3 n = Vector3.zero;
			n[axis] = sign;

			if (axis == 1 && sign > 0)
			{
				ra.transform.position += n * Math.Max(0f, overlap.y);
				if (ra.velocity.y < otherVelocity.y)
					ra.velocity = new Vector3(ra.velocity.x, otherVelocity.y, ra.velocity.z);
				Vector3 slide = ra.velocity - otherVelocity;
				slide.y = 0;
				float slow = Friction * -gravity.y * dt;
				slide = slide.magnitude <= slow ? Vector3.zero : slide - slide.normalized * slow;
				ra.velocity = new Vector3(otherVelocity.x + slide.x, ra.velocity.y, otherVelocity.z + slide.z);
				return true;
			}

			float invA = 1f / Math.Max(ra.mass, 1e-4f);
			float invB = shareImpulse ? 1f / Math.Max(rb.mass, 1e-4f) : 0f;
			float depth = Math.Max(0f, overlap[axis]);
			ra.transform.position += n * (depth * invA / (invA + invB));
			if (shareImpulse)
				rb.transform.position -= n * (depth * invB / (invA + invB));
			float approach = Vector3.Dot(ra.velocity - otherVelocity, n);
			if (approach < 0)
			{
				float j = -(1f + Restitution) * approach / (invA + invB);
				ra.velocity += n * (j * invA);
				if (shareImpulse)
					rb.velocity -= n * (j * invB);
			}
			return true;
		}
	}
}
