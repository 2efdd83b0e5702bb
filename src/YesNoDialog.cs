using UnityEngine;

/// <summary>
/// A question with Yes and No buttons. No only closes it. What Yes does is chosen per dialog in
/// the scene that holds it (m_yesAction), since the same dialog asks to skip the story, play the
/// tutorial, quit, or leave a day for the title screen or the world map. The game is paused while
/// it is shown.
/// </summary>
public class YesNoDialog : Window
{
	public enum YesAction
	{
		None,
		SkipStory,
		PlayTutorial,
		Quit,
		MainMenu,
		WorldMap,
	}

	public UIButton m_yesButton;
	public UIButton m_noButton;
	public YesAction m_yesAction = YesAction.None;

	#region Initialization
	public override void Awake()
	{
		base.Awake();

		m_yesButton.SetInputDelegate(ButtonInputDelegate);
		m_noButton.SetInputDelegate(ButtonInputDelegate);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_yesButton = null;
		m_noButton = null;
	}
	#endregion

	#region Showing and Closing
	public override void ShowWindow(bool forceShowing = false)
	{
		base.ShowWindow(forceShowing);

		DefaultShowWindowTransition();

		Game.PauseGame();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();

		DefaultCloseWindowTransition();

		Game.ResumeGame();
	}
	#endregion

	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (pointerInfo.targetObj == m_yesButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				CloseWindow();

				DoYesAction();
			}
			else if (pointerInfo.targetObj == m_noButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				CloseWindow();
			}
		}
	}

	/// <summary>
	/// Runs after the dialog has closed, so the game is resumed before a screen change.
	/// </summary>
	void DoYesAction()
	{
		switch (m_yesAction)
		{
		case YesAction.SkipStory:
			// Skipping ends the story as its last balloon would: a skipped intro counts as seen.
			if (Game.CurrentStoryType == Global.StoryType.Intro)
			{
				ProfileManager.Instance.CurrentPlayerProfile.HasSeenIntroStory = true;
				ProfileManager.Instance.WriteProfiles();
				ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.AgencyMap, false);
			}
			else if (Game.CurrentStoryType == Global.StoryType.Outro)
			{
				ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Frontend, false);
			}
			break;

		case YesAction.PlayTutorial:
			ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.InGameTutorial);
			break;

		case YesAction.Quit:
			Application.Quit();
			break;

		case YesAction.MainMenu:
			ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Frontend);
			break;

		case YesAction.WorldMap:
			ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.WorldMap);
			break;
		}
	}
}
