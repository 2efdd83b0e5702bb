/*
 * Brain states for pedestrians: the abstract base keeps the controller's character cast to
 * Pedestrian. WalkPastAgency puts the pedestrian on a random spawn-start node, moves it toward a
 * random spawn-end node and removes it through CharacterManager when it arrives.
 */
using UnityEngine;

public abstract class PedestrianBrainState : BrainState
{
	protected Pedestrian m_pedestrian = null;
	public PedestrianBrainState(string name, BrainController brainController) : base(name, brainController)
	{
		// The cast throws InvalidCastException if the controller's character is not a Pedestrian.
		m_pedestrian = (Pedestrian)brainController.Character;
	}
	~PedestrianBrainState()
	{
		m_pedestrian = null;
	}
}

public class PedestrianBrainState_WalkPastAgency : PedestrianBrainState
{
	public PedestrianBrainState_WalkPastAgency(string name, BrainController brainController) : base(name, brainController) {}
	
	public override void Enter(object param1, object param2)
	{
		PathNode startNode = m_pedestrian.Path.GetRandomSpawnStartNode();
		PathNode endNode = m_pedestrian.Path.GetRandomSpawnEndNode();
		
		m_pedestrian.transform.position = startNode.Position;
		m_pedestrian.MoveTo(endNode.Position);
	}
	
	public override void Exit()
	{
	}
	
	public override void Update()
	{
		if (m_character.ArrivedAtMoveToLocation())
		{
			CharacterManager.Instance.RemoveCharacter(m_character);
		}
	}
}
