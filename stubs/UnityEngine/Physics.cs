// Stand-in for the Unity engine (UnityEngine): rigidbodies and colliders as plain data, and the physics queries
// (OverlapSphere, Raycast, CapsuleCast) answered from the colliders' world boxes. There is no simulation: the host or a
// test sends the trigger and collision messages that the engine's physics would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, centerOfMass;
		public bool isKinematic;
		public float mass = 1f;
		public void Sleep() { velocity = Vector3.zero; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>The collider's world box.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Abs(transform.lossyScale)); } }
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(Abs(transform.lossyScale), size)); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get { Vector3 s = Abs(transform.lossyScale); float r = radius * Math.Max(s.x, Math.Max(s.y, s.z)) * 2; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r)); }
		}
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		public override Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(radius * 2, radius * 2, radius * 2);
				size[direction] = Math.Max(height, radius * 2);
				return new Bounds(transform.TransformPoint(center), Vector3.Scale(Abs(transform.lossyScale), size));
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	/// <summary>What OnCollisionEnter/Stay receive; the host builds it where the engine's physics would.</summary>
	public class Collision
	{
		public Collision(Collider other, params ContactPoint[] contacts) { collider = other; this.contacts = contacts; }
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 normal, point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static IEnumerable<Collider> Live(int mask)
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy && ((1 << g.layer) & mask) != 0)
				.SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Live(layerMask).Where(c => Vector3.Distance(c.bounds.ClosestPoint(position), position) <= radius).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, 0, out hit, maxDistance, layerMask);
		}

		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			return CapsuleCast(p1, p2, radius, direction, out hit, maxDistance, -1);
		}
		/// <summary>The capsule as its middle point with every box grown by the radius and half the capsule's length.</summary>
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			Vector3 half = Collider.Abs(p2 - p1) * 0.5f;
			return Cast((p1 + p2) * 0.5f, direction, radius, out hit, maxDistance, layerMask, half, true);
		}

		/// <summary>A sweep (<paramref name="sweep"/>), as Unity's, skips the colliders that the shape overlaps where it starts.</summary>
		static bool Cast(Vector3 origin, Vector3 direction, float grow, out RaycastHit hit, float maxDistance, int layerMask, Vector3 extra = default(Vector3), bool sweep = false)
		{
			hit = new RaycastHit();
			direction = direction.normalized;
			bool found = false;
			foreach (Collider c in Live(layerMask))
			{
				if (c.isTrigger) continue;
				Bounds b = c.bounds;
				b.size += new Vector3(grow, grow, grow) * 2 + extra * 2;
				if (sweep && b.ClosestPoint(origin) == origin) continue;
				float dist; Vector3 normal;
				if (!RayBox(origin, direction, b, out dist, out normal) || dist > maxDistance) continue;
				if (found && dist >= hit.distance) continue;
				found = true;
				hit = new RaycastHit { collider = c, distance = dist, normal = normal, point = origin + direction * dist };
			}
			return found;
		}

		/// <summary>Slab test of a ray against a box; a ray starting inside hits at distance 0.</summary>
		static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float dist, out Vector3 normal)
		{
			float tmin = 0, tmax = float.PositiveInfinity;
			normal = -d;
			Vector3 min = b.min, max = b.max;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i]) { dist = 0; return false; }
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				float sign = -1;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; sign = 1; }
				if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[i] = sign; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) { dist = 0; return false; }
			}
			dist = tmin;
			return true;
		}
	}
}
