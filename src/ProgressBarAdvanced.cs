using UnityEngine;

/// <summary>
/// A bar whose fill object is scaled along x from 0 (empty) to 1 (full). SetValue sets the fill at
/// once or lets it run to the new value at a steady rate (a full bar in m_fillTime seconds of real
/// time, so it also runs while the game is paused) after a delay.
/// </summary>
public class ProgressBarAdvanced : Base
{
	public Transform m_fill;
	public float m_fillTime = 0.5f;

	private float m_value;
	private float m_displayedValue;
	private float m_delay;
	private float m_lastRealTime;

	#region Initialization
	public override void Awake()
	{
		base.Awake();

		m_lastRealTime = Time.realtimeSinceStartup;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_fill = null;
	}
	#endregion

	/// <summary>
	/// value is the fill, clamped to 0..1.
	/// </summary>
	public void SetValue(float value, float delay, bool animate)
	{
		m_value = Mathf.Clamp01(value);
		m_delay = delay;

		if (!animate)
		{
			m_displayedValue = m_value;
			ShowValue();
		}
	}

	public void Update()
	{
		float realTime = Time.realtimeSinceStartup;
		float deltaTime = realTime - m_lastRealTime;
		m_lastRealTime = realTime;

		if (m_displayedValue == m_value)
		{
			return;
		}

		if (m_delay > 0.0f)
		{
			m_delay -= deltaTime;
			return;
		}

		float step = (m_fillTime > 0.0f) ? deltaTime / m_fillTime : 1.0f;
		m_displayedValue = Mathf.MoveTowards(m_displayedValue, m_value, step);
		ShowValue();
	}

	void ShowValue()
	{
		if (m_fill != null)
		{
			Vector3 scale = m_fill.localScale;
			m_fill.localScale = new Vector3(m_displayedValue, scale.y, scale.z);
		}
	}

	#region Properties
	public float Value
	{
		get { return m_value; }
	}

	/// <summary>
	/// The fill shown, which runs behind Value while the bar animates.
	/// </summary>
	public float DisplayedValue
	{
		get { return m_displayedValue; }
	}
	#endregion
}
