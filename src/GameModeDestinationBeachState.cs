using UnityEngine;

/// <summary>
/// Common base for the beach stage states; it adds nothing to GameState.
/// </summary>
public abstract class GameModeDestinationBeachState : GameState
{
	public GameModeDestinationBeachState(string name, GameStateController gameStateController) : base(name, gameStateController) { }
}
