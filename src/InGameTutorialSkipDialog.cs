/*
 * Confirmation window for leaving the tutorial early. The game stays paused while it is open. "No"
 * only closes it and resumes play. "Yes" marks the career tutorial as seen, saves the profiles and
 * loads another screen.
 */
using UnityEngine;

public class InGameTutorialSkipDialog : Window
{
	public UIButton m_yesButton;
	public UIButton m_noButton;
	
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
	public override void ShowWindow(bool modal)
	{
		base.ShowWindow(modal);
		
		DefaultShowWindowTransition();
		
		// Paired with ResumeGame in CloseWindow, so play stays halted from showing until closing.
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
				
				// CloseWindow runs first, so the game is resumed before the profile is saved and
				// the next screen is requested.
				ProfileManager.PlayerProfile profile = ProfileManager.Instance.CurrentPlayerProfile;
				profile.SetHasSeenTutorial(Global.TutorialType.Career,true);
				ProfileManager.Instance.WriteProfiles();
				
				// A tutorial opened from the how-to-play screen goes back to the front end;
				// otherwise the InGame screen is loaded.
				if(Game.LoadedTutorialFromHowToPlay)
				{
					ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Frontend, false);
				}
				else
				{
					ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.InGame, false);
				}
			}
			else if (pointerInfo.targetObj == m_noButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				CloseWindow();
			}
		}
	}
}
