using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A walk as a line through points: its length, the distance along it of the point nearest a
/// position, and the position at a distance along it.
/// </summary>
public class Route
{
	List<Vector3> m_points;
	/// <summary>
	/// Distance along the route at each point; the last is the length.
	/// </summary>
	List<float> m_distances;

	public Route(List<Vector3> points)
	{
		m_points = points;
		m_distances = new List<float>();
		float distance = 0.0f;
		for (int i = 0; i < m_points.Count; ++i)
		{
			if (i > 0)
			{
				distance += (m_points[i] - m_points[i - 1]).magnitude;
			}
			m_distances.Add(distance);
		}
	}

	~Route()
	{
		m_points = null;
		m_distances = null;
	}

	public bool GetEndPosition(out Vector3 endPosition)
	{
		if (m_points.Count == 0)
		{
			endPosition = Vector3.zero;
			return false;
		}
		endPosition = m_points[m_points.Count - 1];
		return true;
	}

	/// <summary>
	/// The distance along the route of the point on it nearest the position.
	/// </summary>
	public float GetDistanceAlongRouteFromPosition(Vector3 position)
	{
		if (m_points.Count < 2)
		{
			return 0.0f;
		}

		float closestDistanceSq = float.MaxValue;
		float distanceAlongRoute = 0.0f;
		for (int i = 1; i < m_points.Count; ++i)
		{
			Vector3 start = m_points[i - 1];
			Vector3 segment = m_points[i] - start;
			float segmentLength = segment.magnitude;
			Vector3 direction = (segmentLength > 0.0f) ? segment / segmentLength : Vector3.zero;
			float along = Mathf.Clamp(Vector3.Dot(position - start, direction), 0.0f, segmentLength);
			Vector3 closestPoint = start + direction * along;
			float distanceSq = (position - closestPoint).sqrMagnitude;
			if (distanceSq < closestDistanceSq)
			{
				closestDistanceSq = distanceSq;
				distanceAlongRoute = m_distances[i - 1] + along;
			}
		}
		return distanceAlongRoute;
	}

	/// <summary>
	/// The position at a distance along the route, clamped to its ends; false for an empty route.
	/// </summary>
	public bool GetPositionFromDistanceAlongRoute(float distance, out Vector3 position)
	{
		if (m_points.Count == 0)
		{
			position = Vector3.zero;
			return false;
		}

		for (int i = 1; i < m_points.Count; ++i)
		{
			if (distance <= m_distances[i])
			{
				float segmentLength = m_distances[i] - m_distances[i - 1];
				float t = segmentLength > 0.0f ? Mathf.Clamp01((distance - m_distances[i - 1]) / segmentLength) : 1.0f;
				position = Vector3.Lerp(m_points[i - 1], m_points[i], t);
				return true;
			}
		}
		position = m_points[m_points.Count - 1];
		return true;
	}

	#region Properties
	public float Length
	{
		get { return m_distances.Count > 0 ? m_distances[m_distances.Count - 1] : 0.0f; }
	}

	public List<Vector3> Points
	{
		get { return m_points; }
	}
	#endregion
}
