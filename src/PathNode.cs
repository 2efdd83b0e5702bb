/*
 * Marks a point on a Path: its flags sort it into the owning Path's start and end lists, and path
 * queries measure against its world position. Gizmos show a small filled sphere, and a larger wire
 * sphere when selected.
 */
using UnityEngine;

[AddComponentMenu("Path/Node")]
public class PathNode : Base
{	
	public bool m_spawnStart = false;
	public bool m_spawnEnd = false;
	public bool m_gameStart = false;
	public float m_costMultiplier = 1.0f; // 1 = NORMAL
	public Color m_color = Color.blue;
	public Color m_selectedColor = Color.blue;

	public Vector3 Position
	{
		get { return transform.position; }
	}

	public override void Awake()
	{
		base.Awake();
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = m_selectedColor;
		Gizmos.DrawWireSphere(transform.position, 40f);
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.color = m_color;
		Gizmos.DrawSphere(transform.position, 10f);
	}
}
