using UnityEngine;

/// <summary>
/// Scene object the pointer can act on: it can be highlighted while highlightable, and the game
/// screen passes it mouse presses and releases.
/// </summary>
public class Prop : Base
{
	protected bool m_isHighlightable = true;
	protected bool m_isHighlighted = false;

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_isHighlighted = false;
	}
	#endregion

	/// <summary>
	/// Turns the highlight on only while the prop is highlightable; off always works.
	/// </summary>
	public void Highlight(bool highlight)
	{
		m_isHighlighted = highlight && m_isHighlightable;
	}

	/// <summary>
	/// A press on this prop; true when the prop handled it.
	/// </summary>
	public virtual bool MousePressed(int button, Vector3 hitPositionOnObject)
	{
		return false;
	}

	public virtual void MouseReleased(int button)
	{
	}

	#region Properties
	public bool IsHighlightable
	{
		get { return m_isHighlightable; }
		set
		{
			m_isHighlightable = value;
			if (!m_isHighlightable)
			{
				m_isHighlighted = false;
			}
		}
	}
	#endregion
}
