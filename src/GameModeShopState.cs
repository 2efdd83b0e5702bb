/*
 * Defines the shop mode's two states. Intro waits half a second, shows the start notifier, and
 * switches to Shopping once that notifier closes. Shopping enables buying on the ShopScreen and
 * offers a cheat key for appeal. Both states reach the UI by casting the current screen to
 * ShopScreen.
 */
using UnityEngine;

public abstract class GameModeShopState : GameState
{
	public GameModeShopState(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}
}

//------------------------------------------------------------
// GameModeShopState_Intro
//------------------------------------------------------------
public class GameModeShopState_Intro : GameModeShopState
{	
	enum SubState
	{
		Delay,
		NotifierWindow,
		Finished
	}
	
	/// <summary>
	/// Enter resets both fields, so every entry into this state restarts the delay.
	/// </summary>
	private SubState m_subState;
	private float m_timer;
	
	public GameModeShopState_Intro(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}
	
	~GameModeShopState_Intro()
	{
	}
	
	public override void Enter(object param1, object param2)
	{
		m_subState = SubState.Delay;
		m_timer = 0.5f;
	}
	
	public override void Exit()
	{
	}

	public override void Update()
	{
		ShopRoot shopRoot = ((ShopScreen)ScreenManager.Instance.CurrentScreen).ShopRoot;
		
		switch(m_subState)
		{
		case SubState.Delay:
			// At 60 frames per second each frame removes about 0.0167, so the 0.5 delay lasts
			// roughly 30 frames.
			m_timer -= Time.deltaTime;
			if (m_timer <= 0.0f)
			{
				m_subState = SubState.NotifierWindow;
				
				// show the start notifier
				shopRoot.m_shopStartNotifierWindow.ShowWindow(false);
			}
			break;
			
		case SubState.NotifierWindow:
			if (!shopRoot.m_shopStartNotifierWindow.gameObject.active)
			{
				// Finished has no case, so setting it before the switch stops this branch from
				// running again.
				m_subState = SubState.Finished;
				
				m_gameMode.GameStateController.ChangeState("Shopping", null, null);
			}
			break;	
		}
	}
}


//------------------------------------------------------------
// GameModeShopState_Shopping
//------------------------------------------------------------
public class GameModeShopState_Shopping : GameModeShopState
{	
	public GameModeShopState_Shopping(string name, GameStateController gameStateController) :
		base(name, gameStateController)
	{
	}
	
	public override void Enter(object param1, object param2)
	{
		((ShopScreen)ScreenManager.Instance.CurrentScreen).ShoppingEnabled = true;
	}
	
	public override void Exit()
	{
	}

	public override void Update()
	{
		// test code
		// add appeal points
		if (Global.CheatEnabled() && Input.GetKeyDown(KeyCode.F2))
		{
			ShopRoot shopRoot = ((ShopScreen)ScreenManager.Instance.CurrentScreen).ShopRoot;
			shopRoot.m_shopTopInterfaceBar.AddToAppeal(10000, shopRoot.m_shopTopInterfaceBar.gameObject);
		}
	}
}
