using UnityEngine;

/// <summary>
/// Owns the current screen. LoadAndChangeScreen shuts the current screen down and brings up the
/// LoadingScreen, which loads the scenes of AfterLoadScreenType and then calls ChangeScreen.
/// </summary>
public class ScreenManager : Base
{
	#region Singleton
	static ScreenManager m_instance = null;
	public static ScreenManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(ScreenManager)) as ScreenManager;
				if (m_instance == null)
				{
					GameObject gameObject = new GameObject("ScreenManager");
					m_instance = gameObject.AddComponent<ScreenManager>();
				}
			}
			return m_instance;
		}
	}
	
	void OnApplicationQuit()
	{
		m_instance = null;
	}
	#endregion
	
	public enum ScreenType
	{
		None,
		Splash,
		Frontend,
		Story,
		HowToPlay,
		AgencyMap,
		WorldMap,
		TravelMap,
		InGame,
		InGameTutorial,
		Shop,
		Destination,
		Endless
	}
	
	#region Member Variables
	// Optional indicator shown while a screen loads with showLoadingScreen (set by the scene).
	public LoadingIndicator m_loadingIndicator;
	
	private Screen m_currentScreen;
	private ScreenType m_currentScreenType = ScreenType.None;
	private ScreenType m_afterLoadScreenType = ScreenType.None;
	#endregion
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		DontDestroyOnLoad(gameObject);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_loadingIndicator = null;
		m_currentScreen = null;
		m_instance = null;
	}
	#endregion
	
	#region Screen Changes
	/// <summary>
	/// Records screenType as the screen to show after loading, shuts the current screen down and
	/// makes a LoadingScreen current; it loads the scenes and calls ChangeScreen(screenType).
	/// A request for the type that is already current does nothing (set CurrentScreenType to None
	/// first to load it again).
	/// </summary>
	public void LoadAndChangeScreen(ScreenType screenType, bool showLoadingScreen = true)
	{
		if (screenType == m_currentScreenType)
		{
			return;
		}
		
		Debug.Log("ScreenManager: load " + screenType + " (from " + m_currentScreenType + ")");
		
		m_afterLoadScreenType = screenType;
		
		// The stage's customers read the game mode type when its scene loads, so a day's type is set
		// here, before loading. A career day runs as Stickler: customers have patience hearts only
		// in Stickler, CareerTutorial and Endless, and a day's lives and payments need them.
		switch (screenType)
		{
		case ScreenType.InGame: Game.GameModeType = Global.GameModeType.Stickler; break;
		case ScreenType.InGameTutorial: Game.GameModeType = Global.GameModeType.CareerTutorial; break;
		case ScreenType.Endless: Game.GameModeType = Global.GameModeType.Endless; break;
		}
		
		ShutdownCurrentScreen();
		
		if (showLoadingScreen && m_loadingIndicator != null)
		{
			m_loadingIndicator.Show(true);
		}
		
		m_currentScreen = new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
	}
	
	/// <summary>
	/// Shuts the current screen down, clears every pause and makes a new screen of screenType
	/// current.
	/// </summary>
	public void ChangeScreen(ScreenType screenType)
	{
		Debug.Log("ScreenManager: change screen " + m_currentScreenType + " -> " + screenType);
		
		ShutdownCurrentScreen();
		
		if (m_loadingIndicator != null && m_loadingIndicator.gameObject.active)
		{
			m_loadingIndicator.Show(false);
		}
		
		// A pause that the screen left behind (a tally, the failed screen) ends with it.
		Game.ForceResumeGame();
		Game.ForceResumeAudio();
		
		m_currentScreenType = screenType;
		m_currentScreen = CreateScreen(screenType);
		
		// The splash has nothing to wait for: it moves straight on to the title screen.
		if (screenType == ScreenType.Splash)
		{
			LoadAndChangeScreen(ScreenType.Frontend);
		}
	}
	
	void ShutdownCurrentScreen()
	{
		if (m_currentScreen != null)
		{
			m_currentScreen.Shutdown();
			m_currentScreen = null;
		}
	}
	
	/// <summary>
	/// Makes the screen component for a type on a new object named after the type.
	/// </summary>
	Screen CreateScreen(ScreenType screenType)
	{
		GameObject screenObject = new GameObject(screenType.ToString() + "Screen");
		switch (screenType)
		{
		case ScreenType.Frontend: return screenObject.AddComponent<FrontendScreen>();
		case ScreenType.Story: return screenObject.AddComponent<StoryScreen>();
		case ScreenType.HowToPlay: return screenObject.AddComponent<HowToPlayScreen>();
		case ScreenType.InGame: return screenObject.AddComponent<InGameScreen>();
		case ScreenType.InGameTutorial: return screenObject.AddComponent<InGameTutorialScreen>();
		case ScreenType.Endless: return screenObject.AddComponent<EndlessScreen>();
		case ScreenType.Destination: return screenObject.AddComponent<DestinationScreen>();
		case ScreenType.AgencyMap: return screenObject.AddComponent<AgencyMapScreen>();
		case ScreenType.WorldMap: return screenObject.AddComponent<WorldMapScreen>();
		case ScreenType.TravelMap: return screenObject.AddComponent<TravelMapScreen>();
		case ScreenType.Shop: return screenObject.AddComponent<ShopScreen>();
		default: return screenObject.AddComponent<Screen>();
		}
	}
	#endregion
	
	#region Properties
	public Screen CurrentScreen
	{
		get { return m_currentScreen; }
	}
	
	public ScreenType CurrentScreenType
	{
		get { return m_currentScreenType; }
		set { m_currentScreenType = value; }
	}
	
	public ScreenType AfterLoadScreenType
	{
		get { return m_afterLoadScreenType; }
	}
	#endregion
}
