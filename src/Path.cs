/*
 * Gathers the PathNode and PathSegment components found on this GameObject's direct children into
 * lists during Awake, and copies this path's gizmo colours onto each of them. Nodes are also
 * sorted into spawn-start, spawn-end and game-start lists by their flags, and one node can sit in
 * several. Callers pick nodes at random or by nearness. GetNodeFromClosestSegmentFromPosition uses
 * GetSquaredDistanceFromPositionToSegment to find the nearest segment and then returns its nearer
 * endpoint. All lists are null until Awake and after OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Path/Path")]
public class Path : Base
{
	private List<PathNode> m_nodes = null;
	private List<PathSegment> m_segments = null;
	private List<PathNode> m_spawnStartNodes = null;
	private List<PathNode> m_spawnEndNodes = null;
	private List<PathNode> m_gameStartNodes = null;
	
	public Color m_nodeColor = Color.blue;
	public Color m_nodeSelectedColor = Color.blue;
	public Color m_segmentColor = Color.yellow;
	public Color m_segmentSelectedColor = Color.yellow;
	
	public List<PathSegment> Segments
	{
		get { return m_segments; }
	}
	
	public override void Awake()
	{
		base.Awake();
		
		m_nodes = new List<PathNode>();
		m_spawnStartNodes = new List<PathNode>();
		m_spawnEndNodes = new List<PathNode>();
		m_gameStartNodes = new List<PathNode>();
		m_segments = new List<PathSegment>();
		
		// Only direct children are visited, in hierarchy order, and that order decides which nodes
		// the random getters fall back to.
		foreach (Transform child in transform)
		{
			PathNode node = child.GetComponent<PathNode>();
			if (node) {
				node.m_color = m_nodeColor;
				node.m_selectedColor = m_nodeSelectedColor;
				m_nodes.Add (node);
				
				if (node.m_spawnStart) {
					m_spawnStartNodes.Add(node);
				}
				if (node.m_spawnEnd) {
					m_spawnEndNodes.Add(node);
				}
				if (node.m_gameStart) {
					m_gameStartNodes.Add(node);
				}
			}

			PathSegment segment = child.GetComponent<PathSegment>();
			if (segment) {
				segment.m_color = m_segmentColor;
				segment.m_selectedColor = m_segmentSelectedColor;
				m_segments.Add (segment);
			}
		}
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_nodes = null;
		m_spawnStartNodes = null;
		m_spawnEndNodes = null;
		m_gameStartNodes = null;
		m_segments = null;
	}
	
	public PathNode GetClosestNodeToPosition(Vector3 position)
	{
		PathNode closestNode = null;
		float sqrdDistance;
		float closestSqrdDistance = 99999.0f;

		foreach (PathNode node in m_nodes) {
			sqrdDistance = Vector3.SqrMagnitude(node.Position - position);
			
			// The null test accepts the first node whatever its distance, so the 99999 start value
			// never excludes a node; an empty list returns null.
			if (closestNode == null || sqrdDistance < closestSqrdDistance) {
				closestSqrdDistance = sqrdDistance;
				closestNode = node;
			}
		}
		
		return closestNode;
	}
	
	public PathNode GetNodeFromClosestSegmentFromPosition(Vector3 position)
	{
		float sqrdDistance;
		float closestSqrdDistance = 99999.0f;
		PathSegment closestSegment = null;
		Vector3 node0Dir, node1Dir;
		float distanceAlongSegment;
		
		Vector3 closestPositionOnSegment;
		foreach (PathSegment segment in m_segments) {
			sqrdDistance = GetSquaredDistanceFromPositionToSegment(position, segment.Node0.Position, segment.Node1.Position, segment, out closestPositionOnSegment, out distanceAlongSegment);
			// Only segments with a squared distance below 99999 (about 316 units) can be chosen;
			// if none is that close, the method returns null.
			if (sqrdDistance < closestSqrdDistance) {
				closestSqrdDistance = sqrdDistance;
				closestSegment = segment;
			}
		}

		if (!closestSegment) {
			return null;
		}
		
		node0Dir = closestSegment.Node0.Position - position;
		node1Dir = closestSegment.Node1.Position - position;
		
		// Returns the endpoint nearer to position; on a tie Node1 wins.
		if (Vector3.SqrMagnitude(node0Dir) < Vector3.SqrMagnitude(node1Dir)) {
			return closestSegment.Node0;
		}
		
		return closestSegment.Node1;
	}
	
	/// <summary>
	/// Precondition: start and end should be the segment's Node0 and Node1 positions, because the
	/// projection uses the Normal and Length that PathSegment.Awake cached. Example: start (0,0,0),
	/// end (10,0,0) and position (4,3,0) give dist 4, positionOnSegment (4,0,0),
	/// distanceAlongSegment 4 and a result of 9. Position (-2,1,0) gives dist -2, so the start is
	/// used and the result is 5.
	/// </summary>
	public float GetSquaredDistanceFromPositionToSegment(Vector3 position, Vector3 start, Vector3 end, PathSegment segment, out Vector3 positionOnSegment, out float distanceAlongSegment)
	{
		Vector3 dir = position - start;
		
		// dist = (pt-p1) . (p2-p1) / |p2-p1|
		//      = (pt-p1) . (p2-p1) / |p1-p2|
		float dist = Vector3.Dot(segment.Normal, dir);

		Vector3 pointAlongSegmentToPosition;
		
		if (dist < 0f) {
			// closest point is start
			positionOnSegment = start;
			distanceAlongSegment = 0f;
			// return distance to start
			pointAlongSegmentToPosition = position - start;
			return pointAlongSegmentToPosition.sqrMagnitude;
		}
		else if (dist > segment.Length) {
			// closest point is end
			positionOnSegment = end;
			distanceAlongSegment = segment.Length;
			// return distance to end
			pointAlongSegmentToPosition = position - end;
			return pointAlongSegmentToPosition.sqrMagnitude;
		}
		
		// nearestPosition = start + dist * (end - start)/magnitude(end - start)
		//		           = start + dist * normal
		Vector3 pos = segment.Normal * dist;
		pos += start;
		
		positionOnSegment = pos;
		distanceAlongSegment = dist;

		pointAlongSegmentToPosition = position - pos;
		return pointAlongSegmentToPosition.sqrMagnitude;
	}
	
	public PathNode GetRandomSpawnStartNode()
	{
		// Random.Range with int arguments excludes its upper bound, so every index from 0 to
		// Count-1 can be picked. With no flagged nodes the first child node is used, which needs
		// m_nodes to be non-empty.
		if (m_spawnStartNodes.Count > 0) {
			return m_spawnStartNodes[UnityEngine.Random.Range(0, m_spawnStartNodes.Count)];
		}
		
		return m_nodes[0];
	}
	
	public PathNode GetRandomSpawnEndNode()
	{
		if (m_spawnEndNodes.Count > 0) {
			return m_spawnEndNodes[UnityEngine.Random.Range(0, m_spawnEndNodes.Count)];
		}
		
		return m_nodes[m_nodes.Count-1];
	}
	
	public PathNode GetRandomGameStartNode()
	{
		if (m_gameStartNodes.Count > 0) {
			return m_gameStartNodes[UnityEngine.Random.Range(0, m_gameStartNodes.Count)];
		}
		
		return m_nodes[0];
	}
	
	public PathNode GetSpawnStartNodeClosestToPosition(Vector3 position)
	{
		PathNode closestNode = null;
		float sqrdDistance;
		float closestSqrdDistance = 99999.0f;

		foreach (PathNode node in m_spawnStartNodes) {
			sqrdDistance = Vector3.SqrMagnitude(node.Position - position);
			
			if (closestNode == null || sqrdDistance < closestSqrdDistance) {
				closestSqrdDistance = sqrdDistance;
				closestNode = node;
			}
		}
		
		return closestNode;
	}
	
	/// <summary>
	/// index must lie within the spawn-start list, or List indexing throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public PathNode GetSpawnStartNode(int index)
	{
		return m_spawnStartNodes[index];
	}
	
	public PathNode GetSpawnEndNode(int index)
	{
		return m_spawnEndNodes[index];
	}
}
