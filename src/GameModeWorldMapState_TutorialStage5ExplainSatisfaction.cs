using UnityEngine;

/// <summary>
/// World map tutorial stage 5: shows tutorial group 4; Continue goes on to TutorialStage6BackToAgency.
/// </summary>
public class GameModeWorldMapState_TutorialStage5ExplainSatisfaction : GameModeWorldMapTutorialState
{
	public GameModeWorldMapState_TutorialStage5ExplainSatisfaction(string name, GameStateController gameStateController) :
		base(name, gameStateController, 4, "TutorialStage6BackToAgency")
	{
	}
}
