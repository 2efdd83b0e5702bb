using UnityEngine;

/// <summary>
/// The travel map's interface: the flight status of the destination the globe shows (its
/// passengers out of the plane's seats), the buttons that turn the globe to the previous and next
/// destination, Fly (shown while that destination's plane is full) and Back to the world map.
/// </summary>
public class TravelMapInterfaceScreen : Window
{
	public UIButton m_previousButton;
	public UIButton m_nextButton;
	public UIButton m_flyButton;
	public UIButton m_backButton;
	public BMTextMesh m_passengersLabel;
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		m_previousButton.SetInputDelegate(ButtonInputDelegate);
		m_nextButton.SetInputDelegate(ButtonInputDelegate);
		m_flyButton.SetInputDelegate(ButtonInputDelegate);
		m_backButton.SetInputDelegate(ButtonInputDelegate);
		
		InterfaceManager.Instance.AddGameObject(gameObject);
		InterfaceManager.Instance.PushFocus(gameObject);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_previousButton = null;
		m_nextButton = null;
		m_flyButton = null;
		m_backButton = null;
		m_passengersLabel = null;
	}
	#endregion
	
	/// <summary>
	/// Shows the destination's passengers from the current location; Fly shows only for a full
	/// plane. The status changes at once, snapped or not.
	/// </summary>
	public void ShowFlightStatus(Global.FlightDestinationType flightDestination, bool snap)
	{
		ProfileManager.PlayerProfile.FlightData flightData = ProfileManager.Instance.CurrentPlayerProfile.GetFlightData(Game.CurrentLocation, flightDestination);
		int numPassengers = (flightData != null) ? flightData.m_numPassengers : 0;
		
		m_passengersLabel.Text = Global.ToNumberString(numPassengers) + "/" + Global.ToNumberString(Global.GetMaxPlaneSeats());
		m_flyButton.gameObject.SetActiveRecursively(numPassengers >= Global.GetMaxPlaneSeats());
	}
	
	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		
		TravelMapScreen travelMapScreen = (TravelMapScreen)ScreenManager.Instance.CurrentScreen;
		TravelMapGlobe travelMapGlobe = travelMapScreen.TravelMapBackgroundRoot.m_travelMapGlobe;
		
		if (pointerInfo.targetObj == m_previousButton)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			travelMapGlobe.ScrollToPreviousDestination(false);
		}
		else if (pointerInfo.targetObj == m_nextButton)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			travelMapGlobe.ScrollToNextDestination(false);
		}
		else if (pointerInfo.targetObj == m_flyButton)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			
			// The destination's stage is loaded from these two.
			Game.CurrentFlightDestination = travelMapGlobe.CurrentFlightDestination;
			Game.CurrentDestination = travelMapScreen.TravelMapRoot.m_destinationTypes[(int)travelMapGlobe.CurrentFlightDestination];
			ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Destination);
		}
		else if (pointerInfo.targetObj == m_backButton)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.WorldMap);
		}
	}
}
