using UnityEngine;

/// <summary>
/// World map tutorial stage 1: shows tutorial group 0; Continue goes on to TutorialStage2ExplainAgencyButton.
/// </summary>
public class GameModeWorldMapState_TutorialStage1ExplainBars : GameModeWorldMapTutorialState
{
	public GameModeWorldMapState_TutorialStage1ExplainBars(string name, GameStateController gameStateController) :
		base(name, gameStateController, 0, "TutorialStage2ExplainAgencyButton")
	{
	}
}
