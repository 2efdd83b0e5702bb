/*
 * Sets up a Character that walks the scene's pedestrian path. Awake builds its WalkPastAgency
 * brain state and takes the Path from the object tagged PedestrianPath, which must exist, and
 * SpawnedIn starts it idle in that brain state.
 */
using UnityEngine;

public class Pedestrian : Character
{
	public PedestrianBrainState_WalkPastAgency m_brainStateWalkPastAgency = null;
	
	public override void Awake()
	{
		base.Awake();
		
		m_characterType = CharacterType.Pedestrian;
		m_brainStateWalkPastAgency = new PedestrianBrainState_WalkPastAgency("WalkPastAgency", m_brainController);
		m_path = GameObject.FindWithTag("PedestrianPath").GetComponent<Path>();
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_brainStateWalkPastAgency = null;
	}
	
	public override void SpawnedIn()
	{
		m_motionController.ChangeState("Idle");
		m_brainController.ChangeState("WalkPastAgency");
	}
}
