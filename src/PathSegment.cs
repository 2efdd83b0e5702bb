/*
 * Joins two PathNodes and caches their unit direction and distance in Awake; Path uses these to
 * project points onto the segment. A segment missing either node keeps a zero normal and zero
 * length, and draws a red wire sphere when selected.
 */
using System;
using UnityEngine;

[AddComponentMenu("Path/Segment")]
public class PathSegment : Base
{
	public PathNode m_node0 = null;
	public PathNode m_node1 = null;
	public Color m_color = Color.yellow;
	public Color m_selectedColor = Color.yellow;
	
	private float m_length;
	private Vector3 m_normal;
	
	public PathNode Node0
	{
		get { return m_node0; }
	}
	
	public PathNode Node1
	{
		get { return m_node1; }
	}
	
	public float Length
	{
		get { return m_length; }
	}
	
	public Vector3 Normal
	{
		get { return m_normal; }
	}
	
	public override void Awake()
	{
		base.Awake();
		
		m_normal = new Vector3(0f, 0f, 0f);
		m_length = 0f;
		
		// The values are taken once here, so moving a node later does not update Normal or Length.
		// For nodes at (0,0,0) and (3,4,0), the length is 5 and the normal is (0.6,0.8,0).
		if (m_node0 != null && m_node1 != null) {
			m_normal = m_node1.transform.position - m_node0.transform.position;
			m_length = Vector3.Magnitude(m_normal);
			m_normal = Vector3.Normalize(m_normal);
		}
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_node0 = null;
		m_node1 = null;
	}

	private void OnDrawGizmosSelected()
	{
		if (m_node0 == null || m_node1 == null) {
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(transform.position, 50f);
		}
		else {
			Gizmos.color = m_selectedColor;
			Gizmos.DrawLine(m_node0.transform.position, m_node1.transform.position);

			Gizmos.color = m_selectedColor;
			Gizmos.DrawSphere(m_node0.transform.position, 15f);
			Gizmos.DrawSphere(m_node1.transform.position, 15f);
		}
	}
	
	private void OnDrawGizmos()
	{
		if (m_node0 != null && m_node1 != null) {
			Gizmos.color = m_color;
			Gizmos.DrawLine(m_node0.transform.position, m_node1.transform.position);
		}
	}
}
