using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every popup and panel. ShowWindow activates the window and, when asked, gives it the
/// input focus through the InterfaceManager; CloseWindow hands the focus back at once. Derived
/// windows start their own tweens after calling the base (DefaultShowWindowTransition,
/// DefaultCloseWindowTransition or one of their own); a close tween ends in WindowClosed, which
/// hides the window. A window that starts no close tween is hidden on the next frame.
/// </summary>
public class Window : Base
{
	#region Constants
	const float TRANSITION_TIME = 0.5f;
	#endregion

	#region Member Variables
	bool m_hasFocus = false;
	bool m_closing = false;
	bool m_closeTransitionStarted = false;
	#endregion

	#region Showing and Closing
	/// <summary>
	/// Activates the window. forceShowing (the overrides call it modal) makes the window take the
	/// input focus: its buttons are registered with the InterfaceManager and only they stay
	/// enabled until it closes. Notifiers are shown without it and take no input from others.
	/// </summary>
	public virtual void ShowWindow(bool forceShowing = false)
	{
		// A close tween still running would hide the window again when it completes.
		iTween.Stop(gameObject);
		m_closing = false;
		m_closeTransitionStarted = false;

		gameObject.SetActiveRecursively(true);

		if (forceShowing)
		{
			InterfaceManager.Instance.AddGameObject(gameObject);
			InterfaceManager.Instance.PushFocus(gameObject);
			m_hasFocus = true;
		}
	}

	/// <summary>
	/// Gives the focus back to the panel below at once, so a window shown straight after this one
	/// closes stacks above that panel. The window stays visible until WindowClosed.
	/// </summary>
	public virtual void CloseWindow()
	{
		if (m_hasFocus)
		{
			m_hasFocus = false;
			InterfaceManager.Instance.PopFocus(gameObject);
		}

		m_closing = true;
		if (gameObject.active)
		{
			StartCoroutine(HideIfNoCloseTransition());
		}
	}

	/// <summary>
	/// Called when the close tween completes ("oncomplete"): hides the window and puts its scale
	/// back to the resting one for the next showing.
	/// </summary>
	public virtual void WindowClosed()
	{
		m_closing = false;
		gameObject.SetActiveRecursively(false);
		transform.localScale = m_defaultLocalScale;
	}

	/// <summary>
	/// Grows the window from nothing to its resting scale. The tween ignores the time scale, as
	/// most windows pause the game while they are shown.
	/// </summary>
	protected void DefaultShowWindowTransition()
	{
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash(
			"x", m_defaultLocalScale.x,
			"y", m_defaultLocalScale.y,
			"z", m_defaultLocalScale.z,
			"time", TRANSITION_TIME,
			"easetype", iTween.EaseType.easeOutQuint,
			"ignoretimescale", true
		));
	}

	/// <summary>
	/// Shrinks the window to nothing, then WindowClosed hides it.
	/// </summary>
	protected void DefaultCloseWindowTransition()
	{
		m_closeTransitionStarted = true;
		iTween.ScaleTo(gameObject, iTween.Hash(
			"x", 0.0f,
			"y", 0.0f,
			"z", 0.0f,
			"time", TRANSITION_TIME,
			"easetype", iTween.EaseType.easeOutQuint,
			"ignoretimescale", true,
			"oncomplete", "WindowClosed"
		));
	}

	/// <summary>
	/// Windows whose CloseWindow starts no tween of their own (FrontendDemoInfoDialog) would
	/// never get WindowClosed; they are hidden one frame after closing.
	/// </summary>
	IEnumerator HideIfNoCloseTransition()
	{
		yield return null;

		if (m_closing && m_closeTransitionStarted == false && GetComponent<iTween>() == null)
		{
			WindowClosed();
		}
	}
	#endregion
}
