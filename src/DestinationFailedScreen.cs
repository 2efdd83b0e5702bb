using UnityEngine;

/// <summary>
/// Shown when a destination stage runs out of lives: retry the stage or go back to the world map.
/// </summary>
public class DestinationFailedScreen : Window
{
	public UIButton m_retryButton;
	public UIButton m_worldMapButton;

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_retryButton.SetInputDelegate(ButtonInputDelegate);
		m_worldMapButton.SetInputDelegate(ButtonInputDelegate);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_retryButton = null;
		m_worldMapButton = null;
	}
	#endregion

	private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (pointerInfo.targetObj == m_retryButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();

				CloseWindow();

				// Clearing the current type lets the destination load again even though it is
				// already the current one, so the stage restarts.
				ScreenManager.Instance.CurrentScreenType = ScreenManager.ScreenType.None;
				ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Destination);
			}
			else if (pointerInfo.targetObj == m_worldMapButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();

				CloseWindow();
				ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.WorldMap);
			}
		}
	}

	/// <summary>
	/// Slides up from below with the time scale ignored, as the game is paused straight after.
	/// </summary>
	public override void ShowWindow(bool forceShowing = false)
	{
		base.ShowWindow(forceShowing);

		transform.localPosition = new Vector3(0.0f, -1500.0f, -900.0f);
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", 0.0f,
			"y", 0.0f,
			"z", -900.0f,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutExpo,
			"islocal", true,
			"ignoretimescale", true
		));

		Game.PauseGame();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();

		DefaultCloseWindowTransition();
	}
}
