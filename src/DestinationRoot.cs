using UnityEngine;

/// <summary>
/// Scene object of the destination screen holding its windows, top bar, main menu and tally music
/// for the destination game modes to find through DestinationScreen.
/// </summary>
public class DestinationRoot : Base
{
	public InGameTutorialInfoWindow m_genericTutorialWindow;
	public InGameTutorialInfoWindow m_beachTutorialWindow;
	public InGameTutorialInfoWindow m_danceTutorialWindow;
	public InGameTutorialInfoWindow m_foodTutorialWindow;

	public NotifierWindow m_gameStartNotifierWindow;
	public NotifierWindow m_gameEndNotifierWindow;

	public Window m_destinationTallyScreen;
	public Window m_destinationFailedScreen;

	public DestinationTopInterfaceBar m_destinationTopInterfaceBar;

	public InGameMainMenu m_inGameMainMenu;

	public AudioClip m_tallyMusicTrack;

	#region Base
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_genericTutorialWindow = null;
		m_beachTutorialWindow = null;
		m_danceTutorialWindow = null;
		m_foodTutorialWindow = null;
		m_gameStartNotifierWindow = null;
		m_gameEndNotifierWindow = null;
		m_destinationTallyScreen = null;
		m_destinationFailedScreen = null;
		m_destinationTopInterfaceBar = null;
		m_inGameMainMenu = null;
		m_tallyMusicTrack = null;
	}
	#endregion
}
