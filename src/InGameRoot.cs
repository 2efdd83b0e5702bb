using UnityEngine;

/// <summary>
/// Scene object of the "InGame" scene holding the agency day's interface: the top bar, the start
/// and end notifiers, the tally, flight tally and failed screens, the main menu, the tally music
/// and the floating money text. InGameScreen finds it. Its windows are active in the scene, so
/// they wake with it (the flight tally counts passengers all day); it hides them at Start.
/// </summary>
public class InGameRoot : Base
{
	public InGameTopInterfaceBar m_inGameTopInterfaceBar;
	public NotifierWindow m_gameStartNotifierWindow;
	public NotifierWindow m_gameEndNotifierWindow;
	public Window m_inGameTallyScreen;
	public InGameFlightDestinationTallyScreen m_inGameFlightDestinationTallyScreen;
	public InGameFailedScreen m_inGameFailedScreen;
	public InGameMainMenu m_inGameMainMenu;
	public MicroGameDate m_microGameDate;
	public AudioClip m_tallyMusicTrack;
	public BMTextMesh m_floatingMoneyTextPrefab;

	#region Initialization
	public override void Start()
	{
		base.Start();

		Window[] windows = { m_gameStartNotifierWindow, m_gameEndNotifierWindow, m_inGameTallyScreen,
			m_inGameFlightDestinationTallyScreen, m_inGameFailedScreen, m_inGameMainMenu };
		foreach (Window window in windows)
		{
			window.gameObject.SetActiveRecursively(false);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_inGameTopInterfaceBar = null;
		m_gameStartNotifierWindow = null;
		m_gameEndNotifierWindow = null;
		m_inGameTallyScreen = null;
		m_inGameFlightDestinationTallyScreen = null;
		m_inGameFailedScreen = null;
		m_inGameMainMenu = null;
		m_microGameDate = null;
		m_tallyMusicTrack = null;
		m_floatingMoneyTextPrefab = null;
	}
	#endregion
}
