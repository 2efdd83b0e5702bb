using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks to a station, plays start, serve-loop and end motions, and serves queued customers one
/// after another until none remain.
/// </summary>
public class EmployeeBrainState_PerformServiceOnCustomerAtStation : EmployeeBrainState 
{
    private enum SubState
    {
        MovingToStation,
        PlayingStartServiceAnimation,
        PerformServiceOnCustomers,
        PerformingService,
        PlayingEndServiceAnimation,
    }
    private SubState m_subState;
    private Customer m_currentCustomerBeingServed;
    private Station m_station;
    private int m_numCustomersServed;
    private ServicesManager.ServiceType m_currentServiceType;

    //*****************************************************************************	
    public EmployeeBrainState_PerformServiceOnCustomerAtStation(string name, BrainController brainController)
        : base(name, brainController)
    {
    }

    //*****************************************************************************
    ~EmployeeBrainState_PerformServiceOnCustomerAtStation()
    {
        m_currentCustomerBeingServed = null;
        m_station = null;
    }
	
	//*****************************************************************************
    public override void Enter(object param1, object param2)
    {
        m_station = (Station)param1;

        Station.Location location = m_station.GetAvailableLocation(m_employee);
        if (location != null)
        {
            m_employee.MoveTo(m_station.TransformPointNoScale(location.Position));
        }
        m_subState = SubState.MovingToStation;
        m_currentCustomerBeingServed = null;
        m_numCustomersServed = 0;
    }

	//*****************************************************************************
    public override void Exit()
    {
        m_employee.FinishedPerformingServiceOnCustomerAtStation(m_station);
        m_character.MotionController.ForceChangeState("Idle", null, null);
    }
	
	//*****************************************************************************
    public override void Update()
    {
        switch(m_subState)
        {
            case SubState.MovingToStation:
                // Checked every frame while walking; if the station empties the employee gives up
                // and returns to Idle.
                if (m_station.NumOccupants <= 0)
                {
                    //someone else must have got to this station before we did, so just go back to idle
                    m_character.BrainController.ForceChangeState("Idle", null, null);
                    break;
                }

                if (m_character.ArrivedAtMoveToLocation())
                {
					// Called once on arrival, before customers are scanned.
					m_station.InitializePerformingService();
                    //now we actually perform the service at the station
                    //first check to see if there are any customers standing in front of us that want the type of service at this station
                    bool foundCustomerWantingService = false;
                    List<Character> customerOccupants = m_station.CustomerOccupants;
                    m_currentServiceType = ServicesManager.ServiceType.None;
                    foreach(Character character in customerOccupants)
                    {
                        if(character is Customer)
                        {
                            Customer customer = (Customer)character;

                            // The service type comes from the first Customer occupant, or from the
                            // one found servable; it selects every motion for this visit.
                            if (m_currentServiceType == ServicesManager.ServiceType.None)
                            {
                                m_currentServiceType = customer.DesiredService;
                            }

                            if (customer.CanCharacterPerformThisServiceAtThisTime(m_employee, customer.DesiredService, m_station))
                            {
                                m_currentServiceType = customer.DesiredService;
                                foundCustomerWantingService = true;
                                break;
                            }
                        }
                    }

                    if (foundCustomerWantingService)
                    {
                        //we found at least 1 customer who wants some service, so play the work start motion and proceed to start servicing customers
                        m_character.MotionController.ChangeState("PerformService", m_station.GetPerformServiceDirectionType(m_currentServiceType), m_station.GetPerformServiceStartMotionType(m_currentServiceType));
                        m_subState = SubState.PlayingStartServiceAnimation;
                    }
                    else
                    {
                        //there are no customers to serve, so just exit this state
                        m_character.MotionController.ForceChangeState("Idle", null, null);
                        m_character.BrainController.ForceChangeState("Idle", null, null);
                    }
                }
                break;
            case SubState.PlayingStartServiceAnimation:
                if (m_character.IsCurrentMotionFinished())
                {
                    m_character.ChangeMotion(m_station.GetPerformServiceIdleMotionType(m_currentServiceType));
                    m_subState = SubState.PerformServiceOnCustomers;
                }
                break;
            case SubState.PerformServiceOnCustomers:
                bool readyToServeNextCustomer = false;
                // PerformServiceDelay counts down in Employee.Update; service waits until it
                // reaches zero.
                if (m_employee.PerformServiceDelay <= 0.0f)
                {
                    //delay time is up... get the next customer to serve
                    readyToServeNextCustomer = true;
                    Customer nextCustomerToServe = m_station.GetNextCustomerToServe(m_employee.Position);

                    //check to see if there's a micro game and ready to start it
                    if (nextCustomerToServe != null && ServicesManager.ServiceHasMicroGame(nextCustomerToServe.DesiredService))
                    {
                        // For services with a micro game, the next customer is held until
                        // ServicesManager says a micro game can start.
                        readyToServeNextCustomer = ServicesManager.IsReadyToStartMicroGame();
                    }

                    if (readyToServeNextCustomer && m_station.NumOccupants > 0)
                    {
                        m_currentCustomerBeingServed = nextCustomerToServe;
                        // Customer is tested as a Unity object, so a null or destroyed customer
                        // fails here and falls through to the end check.
                        if (m_currentCustomerBeingServed && m_currentCustomerBeingServed.WaitingForServiceAtStation)
                        {
                            ++m_numCustomersServed;
                            m_station.StartPerformingService(m_currentCustomerBeingServed.DesiredService, m_currentCustomerBeingServed, m_employee);
                            m_subState = SubState.PerformingService;
                            break; //break out so we don't play/exit
                        }
                    }
                }
                // Reached when the delay is running, the micro game is not ready, or the customer
                // was not waiting; the end motion plays only if no one is left to serve.
                bool noMoreCustomersToServe = true;
                if (m_station.GetNextCustomerToServe(m_employee.Position) != null)
                {
                    noMoreCustomersToServe = false;
                }

                //all done servicing customers at this station, so play the final service end animation
                if (noMoreCustomersToServe)
                {
                    m_subState = SubState.PlayingEndServiceAnimation;
                    m_character.ChangeMotion(m_station.GetPerformServiceEndMotionType(m_currentServiceType));
                }
                break;
            case SubState.PerformingService:
                //check to see if we're done serving 
                if (m_station.IsFinishedPerformingService())
                {
                    if (m_station.GetNextCustomerToServe(m_employee.Position) == null)
                    {
                        //all done servicing customers at this station, so play the final service end animation
                        m_subState = SubState.PlayingEndServiceAnimation;
                        m_character.ChangeMotion(m_station.GetPerformServiceEndMotionType(m_currentServiceType));
                    }
                    else
                    {
                        //still another customer waiting, so go back to serve those customers
                        m_subState = SubState.PerformServiceOnCustomers;
                    }
                }
                break;
            case SubState.PlayingEndServiceAnimation:
                if (m_character.IsCurrentMotionFinished())
                {
                    m_character.MotionController.ForceChangeState("Idle", null, null);
                    m_character.BrainController.ForceChangeState("Idle", null, null);
                }
                break;
        }
    }
	
	//*****************************************************************************
    public override bool OkToChangeToState(State newState)
    {
        // Only an Idle request made before arrival is accepted; once working, the state leaves
        // only through its own forced changes.
        if(newState.Name == "Idle" && m_subState == SubState.MovingToStation)
        {
            return true;
        }
        return false;
    }
}
