using UnityEngine;

/// <summary>
/// World map tutorial stage 4: shows tutorial group 3; Continue goes on to TutorialStage5ExplainSatisfaction.
/// </summary>
public class GameModeWorldMapState_TutorialStage4ExplainShoppingButton : GameModeWorldMapTutorialState
{
	public GameModeWorldMapState_TutorialStage4ExplainShoppingButton(string name, GameStateController gameStateController) :
		base(name, gameStateController, 3, "TutorialStage5ExplainSatisfaction")
	{
	}
}
