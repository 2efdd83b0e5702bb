using UnityEngine;

/// <summary>
/// Shows what the world map has to tell: its tutorial, on the first visit, else nothing; then the
/// map waits in Idle for its buttons.
/// </summary>
public class GameModeWorldMapState_ShowDialogs : GameModeWorldMapState
{
	public GameModeWorldMapState_ShowDialogs(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}

	public override void Enter(object param1, object param2)
	{
		if (!ProfileManager.Instance.CurrentPlayerProfile.GetHasSeenTutorial(Global.TutorialType.WorldMap))
		{
			m_gameMode.GameStateController.ChangeState("TutorialStage1ExplainBars", null, null);
		}
		else
		{
			m_gameMode.GameStateController.ChangeState("Idle", null, null);
		}
	}

	public override void Exit()
	{
	}

	public override void Update()
	{
	}
}
