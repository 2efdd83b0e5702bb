// Stand-in for the Unity engine (plain, only what the game's scripts call): colliders and ray
// casts against boxes (oriented by their transform) and spheres.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_collider;

		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
	}

	public class Collider : Component
	{
		/// <summary>Distance along the ray to this collider, or false.</summary>
		internal virtual bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			return false;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			// In local space the ray stays a line with the same parameter, so distances carry over.
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 e = size * 0.5f;
			float t;
			if (!Physics.SlabTest(o, d, center - e, center + e, out t) || t > maxDistance)
				return false;
			hit.m_collider = this;
			hit.distance = t;
			hit.point = ray.GetPoint(t);
			return true;
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;

		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float cc = Vector3.Dot(oc, oc) - r * r;
			float disc = b * b - cc;
			if (disc < 0f)
				return false;
			float sq = (float)Math.Sqrt(disc);
			float t = -b - sq;
			if (t < 0f)
				t = cc <= 0f ? 0f : -b + sq;
			if (t < 0f || t > maxDistance)
				return false;
			hit.m_collider = this;
			hit.distance = t;
			hit.point = ray.GetPoint(t);
			return true;
		}
	}

	public static class Physics
	{
		/// <summary>Every enabled collider of an active object in the layer mask that the ray meets.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in World.FindObjects(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				if (((1 << c.gameObject.layer) & layerMask) == 0)
					continue;
				RaycastHit hit;
				if (c.Intersect(ray, distance, out hit))
					hits.Add(hit);
			}
			return hits.ToArray();
		}

		/// <summary>The nearest hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in RaycastAll(ray, distance, layerMask))
			{
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		/// <summary>Ray (origin o, direction d) against the box [min, max]: the entry parameter (0 when inside).</summary>
		internal static bool SlabTest(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
			t = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i])
						return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i];
				float t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float tmp = t1; t1 = t2; t2 = tmp;
				}
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax)
					return false;
			}
			t = tmin;
			return true;
		}
	}
}
