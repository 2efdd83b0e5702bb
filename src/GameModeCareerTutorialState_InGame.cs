using UnityEngine;

/// <summary>
/// Replaces the career day's "InGame" in the tutorial: once the player has walked in, the player
/// takes tasks and the start dialog opens; its Continue starts the first tutorial step. There is
/// no clock and no end of day.
/// </summary>
public class GameModeCareerTutorialState_InGame : GameModeCareerState
{
	public GameModeCareerTutorialState_InGame(string name, GameStateController gameStateController) : base(name, gameStateController)
	{
	}

	public override void Enter(object param1, object param2)
	{
		CharacterManager.Player.ReadyToAcceptTasks = true;

		InGameTutorialRoot tutorialRoot = ((InGameTutorialScreen)ScreenManager.Instance.CurrentScreen).InGameTutorialRoot;
		tutorialRoot.m_startDialog.ShowWindow(true);
	}
}
