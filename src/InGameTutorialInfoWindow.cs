using UnityEngine;

/// <summary>
/// A tutorial info panel with a continue button. Whoever shows it (a tutorial step, a destination
/// tutorial state, the world map) sets the button's input delegate.
/// </summary>
public class InGameTutorialInfoWindow : Window
{
	public UIButton m_continueButton;

	#region Initialization
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_continueButton = null;
	}
	#endregion

	#region Showing and Closing
	public override void ShowWindow(bool forceShowing = false)
	{
		base.ShowWindow(forceShowing);

		DefaultShowWindowTransition();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();

		DefaultCloseWindowTransition();
	}
	#endregion
}
