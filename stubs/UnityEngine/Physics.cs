// A plain stand-in for the game engine, which these machines do not have: colliders, triggers,
// raycasts and rigidbody motion, as simple as the scripts' jobs allow.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 min, max;

		public bool Contains(Vector3 p)
		{
			return p.x >= min.x && p.y >= min.y && p.z >= min.z && p.x <= max.x && p.y <= max.y && p.z <= max.z;
		}

		internal bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && min.y <= b.max.y && min.z <= b.max.z && b.min.x <= max.x && b.min.y <= max.y && b.min.z <= max.z;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		internal float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public abstract Bounds bounds { get; }
		// The point of the collider nearest to p.
		internal abstract Vector3 Closest(Vector3 p);
		// How far along the ray the collider starts, or -1 where the ray misses it.
		internal abstract float Cast(Vector3 origin, Vector3 direction);
	}

	/// <summary>
	/// The unit cube under its transform.
	/// </summary>
	public class BoxCollider : Collider
	{
		public override Bounds bounds
		{
			get
			{
				Vector3[] corners = new Vector3[8];
				for(int i = 0; i < 8; i++)
					corners[i] = transform.TransformPoint(new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f));
				return new Bounds
				{
					min = new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), corners.Min(c => c.z)),
					max = new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), corners.Max(c => c.z))
				};
			}
		}

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			return transform.TransformPoint(new Vector3(Mathf.Clamp(l.x, -0.5f, 0.5f), Mathf.Clamp(l.y, -0.5f, 0.5f), Mathf.Clamp(l.z, -0.5f, 0.5f)));
		}

		internal override float Cast(Vector3 origin, Vector3 direction)
		{
			Vector3 o = transform.InverseTransformPoint(origin);
			Vector3 d = transform.InverseTransformPoint(origin + direction) - o;
			float near = 0, far = Mathf.Infinity;
			for(int i = 0; i < 3; i++)
			{
				if(Mathf.Abs(d[i]) < 1e-7f)
				{
					if(Mathf.Abs(o[i]) > 0.5f)
						return -1;
					continue;
				}
				float t1 = (-0.5f - o[i]) / d[i], t2 = (0.5f - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float worldRadius { get { return radius * Mathf.Max(Mathf.Abs(transform.localScale.x), Mathf.Abs(transform.localScale.y), Mathf.Abs(transform.localScale.z)); } }

		public override Bounds bounds
		{
			get { return new Bounds { min = transform.position - Vector3.one * worldRadius, max = transform.position + Vector3.one * worldRadius }; }
		}

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 c = transform.position;
			return Vector3.Distance(p, c) <= worldRadius ? p : c + (p - c).normalized * worldRadius;
		}

		internal override float Cast(Vector3 origin, Vector3 direction)
		{
			Vector3 m = origin - transform.position;
			float b = m.x * direction.x + m.y * direction.y + m.z * direction.z;
			float c = m.magnitude * m.magnitude - worldRadius * worldRadius;
			float disc = b * b - c;
			if(disc < 0)
				return -1;
			float t = -b - System.MathF.Sqrt(disc);
			return t >= 0 ? t : c <= 0 ? 0 : -1;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force)
		{
			velocity += force * Time.deltaTime;
		}

		public void Sleep()
		{
			velocity = angularVelocity = Vector3.zero;
		}
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<T> Active<T>() where T : Component
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());
		}

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			return Active<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);
		}

		/// <summary>
		/// Moves the bodies, then sends OnTriggerEnter, OnTriggerStay and OnTriggerExit to both
		/// objects of each overlap.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach(Rigidbody b in Active<Rigidbody>().Where(b => !b.isKinematic).ToArray())
			{
				if(b.useGravity)
					b.velocity += gravity * dt;
				b.transform.position += b.velocity * dt;
				if(b.angularVelocity.magnitude > 0)
					b.transform.rotation = Quaternion.AxisAngle(b.angularVelocity, b.angularVelocity.magnitude * dt) * b.transform.rotation;
			}
			Collider[] all = Colliders(~0).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < all.Length; i++)
			{
				for(int j = i + 1; j < all.Length; j++)
				{
					// Every pair of overlapping colliders on different objects gets trigger
					// messages here, with no rigidbody or trigger flag needed, and bodies are
					// never pushed apart. Unity needs a rigidbody and a trigger collider in the
					// pair, and it resolves solid contacts.
					if(all[i].gameObject != all[j].gameObject && Overlap(all[i], all[j]))
						now.Add((all[i], all[j]));
				}
			}
			foreach((Collider a, Collider b) in now)
			{
				if(!touching.Contains((a, b)))
					Send("OnTriggerEnter", a, b);
				Send("OnTriggerStay", a, b);
			}
			foreach((Collider a, Collider b) in touching.Where(p => !now.Contains(p)))
				Send("OnTriggerExit", a, b);
			touching = now;
		}

		static void Send(string message, Collider a, Collider b)
		{
			a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		static bool Overlap(Collider a, Collider b)
		{
			SphereCollider s = a as SphereCollider ?? b as SphereCollider;
			if(s == null)
				return a.bounds.Intersects(b.bounds);
			Vector3 c = s.transform.position;
			return Vector3.Distance((s == a ? b : a).Closest(c), c) <= s.worldRadius;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			direction = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach(Collider c in Colliders(layerMask))
			{
				// A collider that holds the origin is hit at distance 0 here, while Unity's
				// raycasts do not report it.
				float t = c.Cast(origin, direction);
				if(t >= 0 && t <= maxDistance)
					hits.Add(new RaycastHit { point = origin + direction * t, distance = t, collider = c });
			}
			// Hits come sorted nearest first, while Unity's RaycastAll gives them in no set order.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		/// <summary>
		/// Sweeps a sphere along the ray in small steps; a collider counts from the first step it
		/// touches.
		/// </summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance)
		{
			direction = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			// Unity's SphereCastAll also takes a layer mask. This one always sweeps every layer
			// and finds a hit only to within the 0.05 step.
			foreach(Collider c in Colliders(~0))
			{
				for(float t = 0; t <= maxDistance; t += 0.05f)
				{
					Vector3 p = origin + direction * t;
					if(Vector3.Distance(c.Closest(p), p) <= radius)
					{
						hits.Add(new RaycastHit { point = c.Closest(p), distance = t, collider = c });
						break;
					}
				}
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}
