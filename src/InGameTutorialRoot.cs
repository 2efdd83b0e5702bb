using UnityEngine;

/// <summary>
/// Scene object of the "InGameTutorial" scene: the start and skip dialogs, the skip button and the
/// tutorial groups, one per tutorial step in order, that GameModeCareerTutorial shows.
/// </summary>
public class InGameTutorialRoot : Base
{
	public InGameTutorialStartDialog m_startDialog;
	public InGameTutorialSkipDialog m_skipDialog;
	public UIButton m_skipButton;
	public InGameTutorialGroup[] m_tutorialGroups;

	#region Initialization
	public override void Awake()
	{
		base.Awake();

		m_skipButton.SetInputDelegate(ButtonInputDelegate);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_startDialog = null;
		m_skipDialog = null;
		m_skipButton = null;
		m_tutorialGroups = null;
	}
	#endregion

	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == m_skipButton)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			m_skipDialog.ShowWindow(true);
		}
	}
}
