/*
 * Base for game modes: Awake builds a GameStateController around the mode for subclasses to add
 * states to, and the virtual hooks default to doing nothing or returning null.
 */
using UnityEngine;

public class GameMode : Base
{
	protected GameStateController m_gameStateController;
	
	public override void Awake()
	{
		base.Awake();
		
		m_gameStateController = new GameStateController(this);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_gameStateController = null;
	}
	
	public GameStateController GameStateController
	{
		get { return m_gameStateController; }
	}

	public virtual BaseMicroGame GetMicroGameForServiceType(ServicesManager.ServiceType serviceType)
	{
		return null;
	}

	public virtual void AddToScore(int value)
	{
	}

	public virtual void LoseLife(GameObject fromGameObject)
	{
	}
}
