/*
 * Common base for the sightseeing stage's states, adding nothing to GameState.
 */
using UnityEngine;

public abstract class GameModeDestinationSightSeeingState : GameState
{
    public GameModeDestinationSightSeeingState(string name, GameStateController gameStateController) : base(name, gameStateController) { }
}
