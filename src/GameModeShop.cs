/*
 * Runs the shop mode: Awake builds the Intro and Shopping states on the shared state controller,
 * and Update ticks that controller every frame.
 */
using UnityEngine;

public class GameModeShop : GameMode
{	
	protected GameModeShopState_Intro m_shopStateIntro;
	protected GameModeShopState_Shopping m_shopStateShopping;

	public override void Awake()
	{	
		base.Awake();
		
		m_shopStateIntro = new GameModeShopState_Intro("Intro", m_gameStateController);
		m_shopStateShopping = new GameModeShopState_Shopping("Shopping", m_gameStateController);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_shopStateIntro = null;
		m_shopStateShopping = null;
	}

	public override void Start()
	{
		base.Start();
	}
	
	public virtual void Update()
	{
		m_gameStateController.Update();
	}
}
