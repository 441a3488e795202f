// Stand-in of the Unity engine: physics queries. A collider is the unit box of its object, scaled by
// localScale and centred on its position (rotation ignored); nothing is simulated.
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal Bounds box { get { return new Bounds(transform.position, transform.localScale); } }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		static bool OnMask(Collider c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Engine.Components().OfType<Collider>().Where(c => OnMask(c, layerMask)).Where(c =>
			{
				Bounds b = c.box;
				var nearest = new Vector3(System.Math.Clamp(position.x, b.min.x, b.max.x), System.Math.Clamp(position.y, b.min.y, b.max.y), System.Math.Clamp(position.z, b.min.z, b.max.z));
				return Vector3.Distance(nearest, position) <= radius;
			}).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (var c in Engine.Components().OfType<Collider>().Where(c => OnMask(c, layerMask)))
			{
				float t = Enter(c.box, start, end - start);
				if (t < best)
				{
					best = t;
					hitInfo.transform = c.transform;
				}
			}
			return hitInfo.transform != null;
		}

		/// <summary>Where the segment start + t * d, t in [0, 1], enters the box; MaxValue when it misses.</summary>
		static float Enter(Bounds b, Vector3 start, Vector3 d)
		{
			float tMin = 0, tMax = 1;
			float[] s = { start.x, start.y, start.z }, v = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (v[i] == 0)
				{
					if (s[i] < lo[i] || s[i] > hi[i]) return float.MaxValue;
					continue;
				}
				float t1 = (lo[i] - s[i]) / v[i], t2 = (hi[i] - s[i]) / v[i];
				tMin = System.Math.Max(tMin, System.Math.Min(t1, t2));
				tMax = System.Math.Min(tMax, System.Math.Max(t1, t2));
			}
			return tMin <= tMax ? tMin : float.MaxValue;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
	}
}
