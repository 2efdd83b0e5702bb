/*
 * Rotates the travel map globe to face a chosen flight destination and keeps the selection in step
 * with its pointer markers and the travel map interface. ScrollToDestination does the work; the
 * previous and next methods step through the available destinations in order, wrapping at either
 * end.
 */
using UnityEngine;

public class TravelMapGlobe : Base
{	
	public TravelMapDestinationPointer[] m_destinationPointers;
	
	private Global.FlightDestinationType[] m_availableFlightDestination;
	private Global.FlightDestinationType m_currentFlightDestination;
	
	private TravelMapDestinationPointer m_currentPointer;
	
	public TravelMapGlobe()
	{
	}
	
	public override void Awake()
	{
		base.Awake();
		
		m_availableFlightDestination = Global.GetAvailableFlightDestinationTypeArray();
		m_currentFlightDestination = Global.FlightDestinationType.None;
		m_currentPointer = null;
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	
		m_destinationPointers = null;
		m_availableFlightDestination = null;
		m_currentPointer = null;
	}
	
	public void ScrollToDestination(Global.FlightDestinationType flightDestination, bool snap)
	{
		// Any running rotation is stopped even when the destination has no pointer and the call
		// returns early.
		iTween.Stop(gameObject);
		
		TravelMapDestinationPointer destinationPointer = null;
		foreach(TravelMapDestinationPointer pointer in m_destinationPointers)
		{
			if(pointer.m_flightDestinationType == flightDestination)
			{
				destinationPointer = pointer;
				break;
			}
		}
		
		if(destinationPointer == null)
		{
			return;
		}
		
		m_currentFlightDestination = flightDestination;
		
		Vector3 globalAngle = destinationPointer.m_globalAngle;
		
		// Snap sets the angle at once; otherwise the globe turns over one second regardless of
		// time scale.
		if(snap == true)
		{
			gameObject.transform.rotation = Quaternion.Euler(globalAngle);
		}
		else
		{
			iTween.RotateTo(gameObject,	iTween.Hash("x", globalAngle.x, "y", globalAngle.y, "z", globalAngle.z, "time", 1.0f,	"easetype", iTween.EaseType.easeInOutCubic, "ignoretimescale", true));
		}
		
		if(m_currentPointer != null)
		{
			m_currentPointer.Show(false);
		}
		
		m_currentPointer = destinationPointer;
		
		if(m_currentPointer != null)
		{
			m_currentPointer.Show(true);
		}
		
		// The cast requires the current screen to be the travel map screen.
		TravelMapScreen travelMapScreen = (TravelMapScreen)ScreenManager.Instance.CurrentScreen;
		
		// tell the top bar the newly selected destination
		travelMapScreen.TravelMapRoot.m_travelMapTopInterfaceBar.ShowHeader(m_currentFlightDestination, snap);
		
		// flight status
		travelMapScreen.TravelMapRoot.m_travelMapInterfaceScreen.ShowFlightStatus(m_currentFlightDestination, snap);
	}
	
	public void ScrollToPreviousDestination(bool snap)
	{
		// If the current destination is not in the list, such as None before any selection, index
		// 0 is assumed, so previous goes to the last entry and next to the second.
		int currentId = 0;
		
		for(int i=0; i<m_availableFlightDestination.Length; i++)
		{
			if(m_availableFlightDestination[i] == m_currentFlightDestination)
			{
				currentId = i;
				break;
			}
		}
		
		int previousId = currentId-1;
		if(previousId < 0)
		{
			// For example, with four destinations and the first selected, previous wraps to index
			// 3.
			previousId = m_availableFlightDestination.Length-1;
		}
		
		ScrollToDestination(m_availableFlightDestination[previousId], snap);
	}
	
	public void ScrollToNextDestination(bool snap)
	{
		int currentId = 0;
		
		for(int i=0; i<m_availableFlightDestination.Length; i++)
		{
			if(m_availableFlightDestination[i] == m_currentFlightDestination)
			{
				currentId = i;
				break;
			}
		}
		
		int nextId = currentId+1;
		if(nextId > m_availableFlightDestination.Length-1)
		{
			nextId = 0;
		}
	
		ScrollToDestination(m_availableFlightDestination[nextId], snap);
	}
	
	public Global.FlightDestinationType CurrentFlightDestination
	{
		get
		{
			return m_currentFlightDestination;
		}
	}
}
