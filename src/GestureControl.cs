using UnityEngine;

/// <summary>
/// One stroke of the beach mat's gesture micro-game: a swipe from its start point to its end point
/// (local to the control, so mirroring the control flips the stroke). Frame 0 waits, 1 is a right
/// stroke, 2 a wrong one.
/// </summary>
public class GestureControl : Base
{
	public PackedSprite m_sprite;
	public Vector3 m_startPosition;
	public Vector3 m_endPosition;
	/// <summary>
	/// How near the start and end points the pointer must press and release.
	/// </summary>
	public float m_radius = 40.0f;

	#region Base
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_sprite = null;
	}
	#endregion

	public void ResetGesture()
	{
		ShowFrame(0);
	}

	/// <summary>
	/// True when a press at from and a release at to (GUI world positions) follow the stroke.
	/// </summary>
	public bool IsSwipe(Vector3 from, Vector3 to)
	{
		return IsNear(transform.TransformPoint(m_startPosition), from) && IsNear(transform.TransformPoint(m_endPosition), to);
	}

	public void FinishGesture(bool correct)
	{
		ShowFrame(correct ? 1 : 2);
	}

	private bool IsNear(Vector3 point, Vector3 position)
	{
		// Depth does not matter on the GUI plane.
		return new Vector2(point.x - position.x, point.y - position.y).magnitude <= m_radius;
	}

	private void ShowFrame(int frame)
	{
		m_sprite.PlayAnim(0, frame);
		m_sprite.PauseAnim();
	}
}
