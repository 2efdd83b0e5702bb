/*
 * Pauses the game while shown. When its single continue button is tapped, it closes, resumes play
 * and moves the tutorial game mode on to its next state.
 */
using UnityEngine;

public class InGameTutorialStartDialog : Window
{
	public UIButton m_continueButton;
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		m_continueButton.SetInputDelegate(ButtonInputDelegate);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_continueButton = null;
	}
	#endregion
	
	#region Showing and Closing
	public override void ShowWindow(bool modal)
	{
		base.ShowWindow(modal);
		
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
			if (pointerInfo.targetObj == m_continueButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				CloseWindow();
				
				// Both casts assume the current screen is an InGameTutorialScreen running a
				// GameModeCareerTutorial; any other screen or mode throws InvalidCastException
				// here.
				GameModeCareerTutorial gameMode = (GameModeCareerTutorial)((InGameTutorialScreen)ScreenManager.Instance.CurrentScreen).GameMode;
				gameMode.StartNextTutorialState();
			}
		}
	}
}
