using UnityEngine;

/// <summary>
/// World map tutorial stage 3: shows tutorial group 2; Continue goes on to TutorialStage4ExplainShoppingButton.
/// </summary>
public class GameModeWorldMapState_TutorialStage3MoneyEarned : GameModeWorldMapTutorialState
{
	public GameModeWorldMapState_TutorialStage3MoneyEarned(string name, GameStateController gameStateController) :
		base(name, gameStateController, 2, "TutorialStage4ExplainShoppingButton")
	{
	}
}
