using UnityEngine;

/// <summary>
/// A message panel ("Day start!", "Time up!"): the message is the window's own content in the
/// scene. It closes by itself after m_displayTime seconds, or earlier when its tap button (a
/// button covering the panel, optional) is tapped.
/// </summary>
public class NotifierWindow : Window
{
	public UIButton m_tapButton;
	public float m_displayTime = 2.0f;

	float m_displayTimer = 0.0f;

	#region Initialization
	public override void Awake()
	{
		base.Awake();

		if (m_tapButton != null)
		{
			m_tapButton.SetInputDelegate(ButtonInputDelegate);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_tapButton = null;
	}
	#endregion

	#region Showing and Closing
	public override void ShowWindow(bool forceShowing = false)
	{
		base.ShowWindow(forceShowing);

		DefaultShowWindowTransition();

		m_displayTimer = m_displayTime;
	}

	public override void CloseWindow()
	{
		base.CloseWindow();

		DefaultCloseWindowTransition();

		// A tap before the time is up must not close it a second time.
		m_displayTimer = 0.0f;
	}
	#endregion

	public void Update()
	{
		if (m_displayTimer > 0.0f)
		{
			m_displayTimer -= Time.deltaTime;
			if (m_displayTimer <= 0.0f)
			{
				CloseWindow();
			}
		}
	}

	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == m_tapButton && m_displayTimer > 0.0f)
		{
			CloseWindow();
		}
	}
}
