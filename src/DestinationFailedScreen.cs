using UnityEngine;

/// <summary>
/// Shown when a destination stage runs out of lives: as InGameFailedScreen (No goes back to the
/// world map), but Yes retries the destination stage instead of the day.
/// </summary>
public class DestinationFailedScreen : InGameFailedScreen
{
	public override void Awake()
	{
		base.Awake();

		m_yesButton.SetInputDelegate(RetryInputDelegate);
	}

	private void RetryInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AudioManager.Instance.PlayDefaultButtonClick();

			CloseWindow();

			// Clearing the current type lets the destination load again even though it is
			// already the current one, so the stage restarts.
			ScreenManager.Instance.CurrentScreenType = ScreenManager.ScreenType.None;
			ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Destination);
		}
	}
}
