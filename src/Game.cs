using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Persistent game singleton. It owns the pause and audio counters, the real frame delta,
/// fullscreen switching, and the start-up run states that lead to the splash screen.
/// </summary>
public class Game : Base
{
	// Game properly
	private static Game m_instance = null;
	public static Game Instance
	{
		get
		{
			// Lazy lookup. If there is no Game in the scene, one is created on a new object. A
			// Game made this way has no cameras assigned, so it has no aspect utility.
			if (m_instance == null)
			{
				m_instance = GameObject.FindObjectOfType(typeof(Game)) as Game;
				if(m_instance == null)
				{
					GameObject singletonObject = new GameObject("Game");
					m_instance = singletonObject.AddComponent<Game>();
				}
			}
			return m_instance;
		}
	}

	// Cameras
	public Camera m_gameCamera;
	public Camera m_guiCamera;
	private Camera m_backgroundCamera;
	
	// Some states of the game
	private Global.LocationType m_currentLocation;
	private Global.LocationType m_lastPlayedLocation;
	private Global.DestinationType m_currentDestination;
	private Global.FlightDestinationType m_currentFlightDestination;
	private Global.GameModeType m_gameModeType;
	private Global.StoryType m_currentStoryType;

	// Controls the pausing/resuming of the game and game audio
	private int m_isGamePausedStack;
	private bool m_isGamePaused;
	private int m_isAudioPausedStack;
	private bool m_isAudioPaused;
	
	// Aspect utility
	private AspectUtility m_aspectUtility;
	
	// Timing
	private float m_lastRealTime = 0.0f;
	private float m_deltaTime = 0.0f;
	
	// How to play leads to tutorial
	private bool m_loadedTutorialFromHowToPlay;

    [DllImport ("PluginSystem")]
    static extern void PluginSystem_Initialize();
	
    [DllImport ("PluginSystem")]
    static extern bool PluginSystem_IsMinimized();
	
    [DllImport ("PluginSystem")]
    static extern void PluginSystem_SetFullscreen(bool fullscreen);
	
	Resolution m_desktopResolution;
	RunState m_runState = RunState.ChangeToWindowedMode;
	bool m_isMinimized;

	void OnApplicationQuit()
	{
		// Cleared on quit so that later access during shutdown does not return a destroyed
		// instance.
		m_instance = null;
	}

    public override void Awake()
    {
        base.Awake();
		
		// Save the one and only desktop resolution. It's going to be reported as a smaller
		// resolution after a second thanks to the silly title bar
		m_desktopResolution = UnityEngine.Screen.currentResolution;
		Debug.Log("Desktop resolution: (" + m_desktopResolution.width + "x" + m_desktopResolution.height + ") " + m_desktopResolution.refreshRate + "hz");
		
		m_isMinimized = false;
		PluginSystem_Initialize();
		
		// Keeps the player loop running while the window is unfocused. Pausing is then handled
		// only through the pause counters.
		Application.runInBackground = true;
		Input.multiTouchEnabled = true;

		if (m_backgroundCamera == null)
		{
			// A black camera at depth -1000 that draws no layers. It clears the whole screen
			// behind the other cameras, so areas outside the aspect-corrected view show black.
			m_backgroundCamera = new GameObject("BackgroundCam", typeof(Camera)).camera;
			m_backgroundCamera.depth = -1000;
			m_backgroundCamera.backgroundColor = Color.black;
			m_backgroundCamera.cullingMask = 0;
			m_backgroundCamera.rect = new Rect(0, 0, 1, 1);
			m_backgroundCamera.depthTextureMode = DepthTextureMode.None;
        }

		Application.runInBackground = true;
		
		// Set sane values for some states and variables in the game
		m_loadedTutorialFromHowToPlay = false;
		m_lastRealTime = Time.realtimeSinceStartup;
		m_deltaTime = 0.0f;
		
		// Get the aspect utility attached to the gui camera
		if (m_guiCamera != null)
		{
			m_aspectUtility = m_guiCamera.GetComponent<AspectUtility>();
		}
		
		// Par for the course for some states that control game functionality
		m_isGamePausedStack = 0;
		m_isGamePaused = false;
		m_isAudioPausedStack = 0;
		m_isAudioPaused = false;
		
		m_currentLocation = Global.LocationType.Location1;
		m_lastPlayedLocation = Global.LocationType.None;
		m_currentDestination = Global.DestinationType.Beach;
		m_currentFlightDestination = Global.FlightDestinationType.None;

		m_gameModeType = Global.GameModeType.None;
		m_currentStoryType = Global.StoryType.None;

		// Make sure stuff stays
		GameObject.DontDestroyOnLoad(this.gameObject);
    }
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_gameCamera = null;
		m_guiCamera = null;
		m_backgroundCamera = null;
		
		m_aspectUtility = null;
		
		m_instance = null;
	}

    public override void Start()
    {
        base.Start();
		
		Debug.Log("Save data folder [" + ProfileManager.PathForDocumentsFile() + "]");

		// Forces a 1024x768 window first. The run states then wait until fullscreen is off before
		// choosing the final resolution.
		UnityEngine.Screen.SetResolution(1024, 768, false);

		m_runState = RunState.ChangeToWindowedMode;
    }
	
	/// <summary>
	/// Calls nest. The game stays paused until every PauseGame has a matching ResumeGame. The pause
	/// takes effect on the next Running update, not right away.
	/// </summary>
	public static void PauseGame()
	{
		Game.Instance.m_isGamePausedStack++;
	}
	
	public static void ResumeGame()
	{
		Game.Instance.m_isGamePausedStack--;
		// Clamped at zero so extra resumes cannot leave the counter negative, which would swallow
		// a later pause.
		if (Game.Instance.m_isGamePausedStack < 0) Game.Instance.m_isGamePausedStack = 0;
	}
	
	/// <summary>
	/// Clears every outstanding pause at once, no matter how many callers paused.
	/// </summary>
	public static void ForceResumeGame()
	{
		Game.Instance.m_isGamePausedStack = 0;
	}
	
	public static void PauseAudio()
	{
		Game.Instance.m_isAudioPausedStack++;
	}
	
	public static void ResumeAudio()
	{
		Game.Instance.m_isAudioPausedStack--;
		if (Game.Instance.m_isAudioPausedStack < 0) Game.Instance.m_isAudioPausedStack = 0;
	}
	
	public static void ForceResumeAudio()
	{
		Game.Instance.m_isAudioPausedStack = 0;
	}
	
	/// <summary>
	/// Focus loss adds one pause to both counters and focus gain removes one, so focus events have
	/// to arrive in pairs to stay balanced.
	/// </summary>
	void OnApplicationFocus(bool value)
	{
		if (value == false)
		{
			PauseGame();
			PauseAudio();
		}
		else
		{
			ResumeGame();
			ResumeAudio();
		}
	}
	
	void Update()
	{
		// Compute the real delta time once per frame cause we'll need it a bunch of times in different places.
		float newRealTime = Time.realtimeSinceStartup;
		// Real time is used so timing keeps advancing while timeScale is near zero during a pause.
		m_deltaTime = newRealTime - m_lastRealTime;
		m_lastRealTime = newRealTime;
		
		switch (m_runState)
		{
		case RunState.ChangeToWindowedMode: UpdateRunStateChangeToWindowedMode(); break;
		case RunState.DetermineDesktopResolution: UpdateRunStateDetermineDesktopResolution(); break;
		case RunState.ChooseBestResolution: UpdateRunStateChooseBestResolution(); break;
		case RunState.Running: UpdateRunStateRunning(); break;
		}
	}
	
	void UpdateRunStateChangeToWindowedMode()
	{
		// Waits one or more frames until the forced windowed mode has taken effect before moving
		// on.
		if (!UnityEngine.Screen.fullScreen)
		{
			m_runState = RunState.DetermineDesktopResolution;
		}
	}
	
	void UpdateRunStateDetermineDesktopResolution()
	{
		if (!UnityEngine.Screen.fullScreen)
		{
			// The desktop resolution is sampled again once the game is windowed, replacing the
			// value stored in Awake.
			m_desktopResolution = UnityEngine.Screen.currentResolution;
			
			// Start the game
			SetScreenResolution();
			m_runState = RunState.ChooseBestResolution;
		}
	}
	
	void UpdateRunStateChooseBestResolution()
	{
		// Runs for exactly one frame: it loads the splash screen once, then moves to Running.
		ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Splash, false);
		m_runState = RunState.Running;
	}
	
	void UpdateRunStateRunning()
	{
		// Minimise is detected by polling. It counts as one pause for both game and audio, and
		// that pause is released when the window is restored.
		if (!m_isMinimized)
		{
			if (PluginSystem_IsMinimized())
			{
				m_isMinimized = true;
				PauseGame();
				PauseAudio();
			}
		}
		else if (m_isMinimized)
		{
			if (!PluginSystem_IsMinimized())
			{
				m_isMinimized = false;
				ResumeGame();
				ResumeAudio();
			}
		}
		
		// The counters are only turned into actual pause and resume effects here, and only once
		// the start-up states have finished.
		if (!m_isGamePaused)
		{
			if (Game.Instance.m_isGamePausedStack != 0)
			{
				m_isGamePaused = true;
				// A tiny non-zero scale is used instead of zero. It still freezes scaled-time
				// logic in practice, and the animation pumps are stopped separately.
				Time.timeScale = 0.00000001f;
				
				EZAnimator.StopAnimationPump();
				SpriteAnimationPump.StopAnimationPump();
			}
		}
		else
		{
			if (Game.Instance.m_isGamePausedStack == 0)
			{
				m_isGamePaused = false;
				Time.timeScale = 1.0f;
				
				EZAnimator.instance.StartAnimationPump();
				SpriteAnimationPump.Instance.StartAnimationPump();
			}
		}
		
		if (!m_isAudioPaused)
		{
			if (Game.Instance.m_isAudioPausedStack != 0)
			{
				m_isAudioPaused = true;
				AudioManager.Instance.Pause();
			}
		}
		else
		{
			if (Game.Instance.m_isAudioPausedStack == 0)
			{
				m_isAudioPaused = false;
				AudioManager.Instance.Resume();
			}
		}
		
		// The current fullscreen state is sent to the plugin every frame.
		PluginSystem_SetFullscreen(UnityEngine.Screen.fullScreen);
		
		// Leave fullscreen when the player switches away with Command + Tab
		bool leftCommandHeld = Input.GetKey(KeyCode.LeftApple);
		bool rightCommandHeld = Input.GetKey(KeyCode.RightApple);
		bool tabPressed = Input.GetKey(KeyCode.Tab);
		// Command+Tab while in fullscreen switches to windowed mode, and that choice is saved to
		// the profile.
		if (leftCommandHeld || rightCommandHeld)
		{
			if (tabPressed && FullScreen)
			{
				FullScreen = false;
			}
		}
	}

	// Current Location
	public static Global.LocationType CurrentLocation
	{
		get { return Game.Instance.m_currentLocation; }
		set { Game.Instance.m_currentLocation = value; }
	}
	
	// Last place you flew from
	public static Global.LocationType LastPlayedLocation
	{
		get { return Game.Instance.m_lastPlayedLocation; }
		set { Game.Instance.m_lastPlayedLocation = value; }
	}

	// Current Destination
	public static Global.DestinationType CurrentDestination
	{
		get { return Game.Instance.m_currentDestination; }
		set { Game.Instance.m_currentDestination = value; }
	}
	
	// Current Flight Destination
	public static Global.FlightDestinationType CurrentFlightDestination
	{
		get { return Game.Instance.m_currentFlightDestination; }
		set { Game.Instance.m_currentFlightDestination = value; }
	}

	// Game Mode Type
	public static Global.GameModeType GameModeType
	{
		get { return Game.Instance.m_gameModeType; }
		set { Game.Instance.m_gameModeType = value; }
	}

	// Current Story Type
	public static Global.StoryType CurrentStoryType
	{
		get { return Game.Instance.m_currentStoryType; }
		set { Game.Instance.m_currentStoryType = value; }
	}
	
	// Accessor for game camera
	public Camera GameCamera
	{
		get { return m_gameCamera; }
	}
	
	// Accessor for gui camera
	public Camera GUICamera
	{
		get { return m_guiCamera; }
	}
	
	// Fetch the aspect utility to resolve sizing of asset to aspect ratio
	public static AspectUtility AspectUtility
	{
		get { return Game.Instance.m_aspectUtility; }
	}
	
	// How much actual REAL time passed this frame
	public static float RealDeltaTime
	{
		get { return Game.Instance.m_deltaTime; }
	}
	
	// Check if the player loaded the tutorial from the How To Play screen
	public static bool LoadedTutorialFromHowToPlay
	{
		get { return Game.Instance.m_loadedTutorialFromHowToPlay; }
		set { Game.Instance.m_loadedTutorialFromHowToPlay = value; }
	}
	
	/// <summary>
	/// Uses the profile's fullscreen setting to pick the best resolution for a 1024x768 target.
	/// </summary>
	public void SetScreenResolution()
	{
		bool isFullscreen = ProfileManager.Instance.FullScreen;
		Resolution bestFitResolution;
		if (isFullscreen)
		{
			bestFitResolution = Global.GetBestFullScreenResolution(1024, 768);
		}
		else
		{
			bestFitResolution = Global.GetBestWindowedResolution(1024, 768);
		}
		UnityEngine.Screen.SetResolution(bestFitResolution.width, bestFitResolution.height, isFullscreen, bestFitResolution.refreshRate);
	}
	
	public bool FullScreen
	{
		get
		{
			return UnityEngine.Screen.fullScreen;
		}
		set
		{
			// Does nothing if the state is unchanged, so there is no profile write and no
			// resolution reset.
			if (UnityEngine.Screen.fullScreen == value)
			{
				return;
			}
			
			// The new choice is saved before the resolution change, so it applies on the next
			// launch.
			ProfileManager.Instance.FullScreen = value;
			ProfileManager.Instance.WriteProfiles();
			
			Resolution bestFitResolution;
			if (value)
			{
				bestFitResolution = Global.GetBestFullScreenResolution(1024, 768);
			}
			else
			{
				bestFitResolution = Global.GetBestWindowedResolution(1024, 768);
			}
			UnityEngine.Screen.SetResolution(bestFitResolution.width, bestFitResolution.height, value, bestFitResolution.refreshRate);
		}
	}
	
	public Resolution DesktopResolution
	{
		get { return m_desktopResolution; }
		set { m_desktopResolution = value; }
	}
	
	enum RunState
	{
		ChangeToWindowedMode,
		DetermineDesktopResolution,
		ChooseBestResolution,
		Running
	}
}
