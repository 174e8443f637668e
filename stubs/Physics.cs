// Stand-in for UnityEngine's physics: sphere and box colliders, Rigidbody, raycasts and contact messages.
// Plain and small: no general physics beyond what ../shared/ENGINE.md names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool isTrigger;
		internal abstract bool Ray(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal);
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override bool Ray(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			Vector3 oc = origin - transform.position;
			float b = Vector3.Dot(oc, dir), disc = b * b - Vector3.Dot(oc, oc) + radius * radius;
			distance = -b - MathF.Sqrt(Math.Max(disc, 0));
			normal = (oc + dir * distance).normalized;
			return disc >= 0 && distance >= 0;
		}
	}

	/// <summary>A box of size around its transform's position, turned with it.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal override bool Ray(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 o = inv * (origin - transform.position), d = inv * dir, h = size / 2;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (Mathf.Abs(o[i]) > h[i])
						far = -1;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (Math.Min(t1, t2) > near)
				{
					near = Math.Min(t1, t2);
					axis = i;
				}
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			normal = transform.rotation * new Vector3(axis == 0 ? -Math.Sign(d.x) : 0, axis == 1 ? -Math.Sign(d.y) : 0, axis == 2 ? -Math.Sign(d.z) : 0);
			return near <= far && near >= 0;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
	}

	/// <summary>Layers by number: Default = 0, Terrain = 8.</summary>
	public static class LayerMask
	{
		/// <summary>
		/// Any name other than "Terrain" gives bit 0 here, and the bits are added rather than
		/// or-ed, so a repeated "Terrain" carries into bit 9. Unity instead looks each name up
		/// among the defined layers and skips unknown ones.
		/// </summary>
		public static int GetMask(params string[] names) => names.Sum(n => 1 << (n == "Terrain" ? 8 : 0));
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() => Engine.Active().SelectMany(g => g.comps.OfType<Collider>()).ToList();

		/// <summary>The nearest collider in the mask; a ray that starts inside a collider does not hit it.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = -1)
		{
			hit = new RaycastHit();
			bool any = false;
			direction = direction.normalized;
			foreach (Collider c in Colliders())
				if ((layerMask >> c.gameObject.layer & 1) != 0 && c.Ray(origin, direction, out float d, out Vector3 n) && d <= maxDistance)
				{
					maxDistance = d;
					any = true;
					hit = new RaycastHit { point = origin + direction * d, normal = n };
				}
			return any;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

		static bool Overlap(Collider a, Collider b)
		{
			if (a is BoxCollider)
				(a, b) = (b, a);
			// Two box colliders never overlap in this stub, so a pair of boxes raises no contact
			// message, unlike Unity, where boxes collide with each other.
			if (!(a is SphereCollider s))
				return false;
			Vector3 c = s.transform.position;
			if (b is SphereCollider t)
				return Vector3.Distance(c, t.transform.position) < s.radius + t.radius;
			BoxCollider box = (BoxCollider)b;
			Vector3 l = Quaternion.Inverse(box.transform.rotation) * (c - box.transform.position), h = box.size / 2;
			return Vector3.Distance(l, new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z))) < s.radius;
		}

		/// <summary>Moves rigidbodies (gravity stops on a collider without one), then sends the new contacts.</summary>
		internal static void Step()
		{
			List<Collider> cols = Colliders();
			HashSet<Collider> moving = cols.Where(c => c.GetComponent<Rigidbody>()).ToHashSet();
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody r in Engine.Active().Select(g => g.GetComponent<Rigidbody>()).Where(r => r).ToList())
			{
				if (r.useGravity)
					r.velocity = r.GetComponent<Collider>() is Collider own && cols.Any(c => !moving.Contains(c) && Overlap(own, c))
						? Vector3.zero : r.velocity + new Vector3(0, -9.81f * dt, 0);
				r.transform.position += r.velocity * dt;
			}
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// Only the Enter messages are sent, once for each newly touching pair. Unity
					// also sends the Stay and Exit messages.
					if (!moving.Contains(a) && !moving.Contains(b) || !Overlap(a, b) || !now.Add((a, b)) || touching.Contains((a, b)))
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					Notify(a, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)b : new Collision { collider = b });
					Notify(b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)a : new Collision { collider = a });
				}
			touching = now;
		}

		static void Notify(Collider c, string message, object arg)
		{
			foreach (MonoBehaviour b in c.gameObject.comps.OfType<MonoBehaviour>().ToList())
				Engine.Send(b, message, arg);
		}
	}
}
