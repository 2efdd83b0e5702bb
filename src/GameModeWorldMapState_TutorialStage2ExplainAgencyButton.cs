using UnityEngine;

/// <summary>
/// World map tutorial stage 2: shows tutorial group 1; Continue goes on to TutorialStage3MoneyEarned.
/// </summary>
public class GameModeWorldMapState_TutorialStage2ExplainAgencyButton : GameModeWorldMapTutorialState
{
	public GameModeWorldMapState_TutorialStage2ExplainAgencyButton(string name, GameStateController gameStateController) :
		base(name, gameStateController, 1, "TutorialStage3MoneyEarned")
	{
	}
}
