/*
 * Runs the endless mode. Awake builds the Intro, InGame and GameOver states on the shared state
 * controller, and Update ticks that controller every frame before it recalculates difficulty.
 * While the current screen is an EndlessScreen, the share of the day already used is fed through
 * two designer curves. These set a patience multiplier and a wallet range, which are read through
 * the three properties. Score and life changes are passed on to the endless top interface bar.
 */
using UnityEngine;

public class GameModeEndless : GameMode
{	
	protected GameModeEndlessState_Intro m_endlessStateIntro;
	protected GameModeEndlessState_InGame m_endlessStateInGame;
	protected GameModeEndlessState_GameOver m_endlessStateGameOver;
	
	public AnimationCurve m_patienceMultiplierCurve;
	public AnimationCurve m_walletCurve;
	
	/// <summary>
	/// These start values hold until the first Update on an EndlessScreen, and Awake resets them.
	/// </summary>
	private float m_patienceMultiplier = 1.0f;
	private int m_minWallet = 100;
	private int m_maxWallet = 100;
	public int m_maxWalletFrom = 100;
	public int m_maxWalletTo = 500;
	public int m_minWalletFrom = 50;
	public int m_minWalletTo = 450;
	
	public override void Awake()
	{	
		base.Awake();
		
		m_patienceMultiplier = 1.0f;
		m_minWallet = m_minWalletFrom;
		m_maxWallet = m_maxWalletFrom;
		
		m_endlessStateIntro	= new GameModeEndlessState_Intro("Intro", m_gameStateController);
		m_endlessStateInGame = new GameModeEndlessState_InGame("InGame", m_gameStateController);
		m_endlessStateGameOver = new GameModeEndlessState_GameOver("GameOver", m_gameStateController);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_endlessStateIntro = null;
		m_endlessStateInGame = null;
		m_endlessStateGameOver = null;
	}

	public override void Start()
	{
		base.Start();
	}
	
	public virtual void Update()
	{
		m_gameStateController.Update();
		
		// update patience based on time left
		Screen currentScreen = ScreenManager.Instance.CurrentScreen;
		if (currentScreen is EndlessScreen)
		{
			// The factor rises from 0 to 1 as the day runs down, so a TimeRemainingFactor of 0.25
			// gives 0.75. Clamping keeps the curve input within 0..1.
			float factor = Mathf.Clamp01(1.0f - DayManager.TimeRemainingFactor);
			m_patienceMultiplier = m_patienceMultiplierCurve.Evaluate(factor);
			// With the default ranges and a curve value of 0.5, the minimum is 50 + (int)(400 *
			// 0.5) = 250 and the maximum is 100 + (int)(400 * 0.5) = 300. The int cast truncates
			// toward zero.
			m_minWallet = m_minWalletFrom + (int)((m_minWalletTo - m_minWalletFrom) * m_walletCurve.Evaluate(factor));
			m_maxWallet = m_maxWalletFrom + (int)((m_maxWalletTo - m_maxWalletFrom) * m_walletCurve.Evaluate(factor));
		}
	}
	
	public override void AddToScore(int value)
	{
		// add score
		EndlessRoot endlessRoot = ((EndlessScreen)ScreenManager.Instance.CurrentScreen).EndlessRoot;
		endlessRoot.m_endlessTopInterfaceBar.AddToScore(value);
	}
	
	public override void LoseLife(GameObject fromGameObject)
	{
		EndlessRoot endlessRoot = ((EndlessScreen)ScreenManager.Instance.CurrentScreen).EndlessRoot;
		endlessRoot.m_endlessTopInterfaceBar.LoseLife(fromGameObject);
	}
	
	public float PatienceMultiplier
	{
		get { return m_patienceMultiplier; }
	}
	
	public int MinWallet
	{
		get { return m_minWallet; }
	}
	
	public int MaxWallet
	{
		get { return m_maxWallet; }
	}
}
