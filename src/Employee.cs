/*
 * Sets a character up as an employee that works stations of its assigned types. Awake builds its
 * brain states and the PerformService motion state under the names the brain states pass to
 * ChangeState, looks up the path tagged PlayerPath and starts the motion controller in Idle.
 * HasActionOrServiceToPerform is the work search polled by the Idle state and picks the nearest
 * usable station. Update counts down PerformServiceDelay, which the service state checks before
 * taking the next customer.
 */
using System.Collections.Generic;
using UnityEngine;

public class Employee : Character 
{
    /// <summary>
    /// With an empty array, HasActionOrServiceToPerform finds no work and IsLookingAfterStation
    /// returns false for every station.
    /// </summary>
    public Station.StationType[] m_assignedStationTypes;
    public EmployeeBrainState_Idle m_brainStateIdle;
    public EmployeeBrainState_EnterAgency m_brainStateEnterAgency;
    public EmployeeBrainState_PerformServiceOnCustomerAtStation m_brainStatePerformServiceOnCustomerAtStation;
    public EmployeeBrainState_PerformActionAtEmptyStation m_brainStatePerformActionAtEmptyStation;
    public EmployeeBrainState_WaitAtStationBeforePerformingService m_brainStateWaitAtStationBeforePerformingService;
    public EmployeeMotionState_PerformService m_motionStatePerformService;
    private float m_performServiceDelay;
    /// <summary>
    /// Spot the employee returns to between jobs; EnterAgency records it from where the employee
    /// stood before being moved to a spawn node.
    /// </summary>
    Vector3 m_waitPosition;

    //*****************************************************************************
    public float PerformServiceDelay { get { return m_performServiceDelay; } set { m_performServiceDelay = value; } }
    public Vector3 WaitPosition { get { return m_waitPosition; } set { m_waitPosition = value; } }

    //*****************************************************************************	
    public Employee() : base()
	{
	}
	
	//*****************************************************************************
    public override void Awake() 
    {
		base.Awake();
        m_characterType = CharacterType.Employee;

        m_brainStateIdle = new EmployeeBrainState_Idle("Idle", m_brainController);
        m_brainStateEnterAgency = new EmployeeBrainState_EnterAgency("EnterAgency", m_brainController);
        m_brainStatePerformServiceOnCustomerAtStation = new EmployeeBrainState_PerformServiceOnCustomerAtStation("PerformServiceOnCustomerAtStation", m_brainController);
        m_brainStatePerformActionAtEmptyStation = new EmployeeBrainState_PerformActionAtEmptyStation("PerformActionAtEmptyStation", m_brainController);
        m_brainStateWaitAtStationBeforePerformingService = new EmployeeBrainState_WaitAtStationBeforePerformingService("WaitAtStationBeforePerformingService", m_brainController);
        m_motionStatePerformService = new EmployeeMotionState_PerformService("PerformService", m_motionController);

        GameObject pathGameObject = GameObject.FindWithTag("PlayerPath");
        // Without a PlayerPath object m_path is left unchanged, yet EnterAgency reads Path to pick
        // a spawn node.
        if (pathGameObject != null)
        {
            m_path = pathGameObject.GetComponent<Path>();
        }

        m_motionController.ChangeState("Idle", null, null);
        m_performServiceDelay = 0.0f;
    }
	
	//*****************************************************************************
    public override void OnDestroy()
    {
		base.OnDestroy();

        m_brainStateIdle = null;
        m_brainStateEnterAgency = null;
        m_brainStatePerformServiceOnCustomerAtStation = null;
        m_brainStatePerformActionAtEmptyStation = null;
        m_brainStateWaitAtStationBeforePerformingService = null;
        m_motionStatePerformService = null;
    }

	//*****************************************************************************
    public override void Update()
    {
		base.Update();

        // The countdown stops at or below zero and may end slightly negative: 0.1 with
        // 0.016-second frames reaches -0.012 after seven frames.
        if (m_performServiceDelay > 0.0f)
        {
            m_performServiceDelay -= Time.deltaTime;
        }
    }
	
	//*****************************************************************************
    public override void SpawnedIn()
    {
    }

	//*****************************************************************************
    public void FinishedPerformingServiceOnCustomerAtStation(Station station)
    {
    }

	//*****************************************************************************
    public void FinishedPerformingActionAtEmptyStation(Station station)
    {
    }

	//*****************************************************************************
    public bool HasActionOrServiceToPerform(out bool performService, out bool performAction, out Station stationToPerformServiceAt)
    {
        Station closestStation = null;
        // Sentinel squared distance: a station 1000 units or more away can never be chosen.
        float closestStationDistanceSq = 999999.9f;
        performService = false;
        performAction = false;
        stationToPerformServiceAt = null;

        foreach (Station.StationType stationType in m_assignedStationTypes)
        {
            List<Station> stations = StationManager.Instance.GetStationsOfType(stationType);
            foreach (Station station in stations)
            {
                // For a single station an empty-station action wins over serving a customer,
                // because the service test runs only when the action test fails.
                if (station.CanPerformActionAtEmptyStation(this))
                {
                    Vector3 toStation = station.transform.position - transform.position;
                    float distanceSq = toStation.sqrMagnitude;
                    // Strict less-than keeps the first station found at an equal distance. The
                    // flags are rewritten whenever a nearer station wins, so they always describe
                    // the chosen one.
                    if (distanceSq < closestStationDistanceSq)
                    {
                        closestStationDistanceSq = distanceSq;
                        closestStation = station;
                        performAction = true;
                        performService = false;
                    }
                }
                else if (station.CanPerformServiceOnCustomerAtStation(this))
                {
                    Vector3 toStation = station.transform.position - transform.position;
                    float distanceSq = toStation.sqrMagnitude;
                    if (distanceSq < closestStationDistanceSq)
                    {
                        closestStationDistanceSq = distanceSq;
                        closestStation = station;
                        performService = true;
                        performAction = false;
                    }
                }
            }
        }
        if (closestStation != null)
        {
            // One out parameter carries the station for both action and service; the flags tell
            // the caller which applies.
            stationToPerformServiceAt = closestStation;
            return true;
        }

        return false;
    }

	//*****************************************************************************
    public bool IsLookingAfterStation(Station station)
    {
        // Matches only on station type, not on a particular station instance.
        foreach (Station.StationType stationType in m_assignedStationTypes)
        {
            if (stationType == station.Type)
            {
                return true;
            }
        }
        return false;
    }
}
