/*
 * Parks an idle employee and polls for work. Enter stops movement; if work already exists it waits
 * 0.5 seconds in place, otherwise it first walks to WaitPosition. While waiting, the search
 * repeats every 0.5 seconds and passes the chosen station as param1 to
 * PerformServiceOnCustomerAtStation or PerformActionAtEmptyStation.
 */
using UnityEngine;

public class EmployeeBrainState_Idle : EmployeeBrainState
{
    private enum SubState
    {
        MovingToWaitPosition,
        Waiting
    }
    private SubState m_subState;
    private float m_checkForCustomersTimer;

    //***************************************************************	
    public EmployeeBrainState_Idle(string name, BrainController brainController)
        : base(name, brainController)
    {
    }

    //***************************************************************	
    public override void Enter(object param1, object param2)
    {
        m_employee.StopMoveTo();

        bool performService = false;
        bool performAction = false;
        Station stationToPerformServiceAt;
        if (m_employee.HasActionOrServiceToPerform(out performService, out performAction, out stationToPerformServiceAt))
        {
            m_subState = SubState.Waiting;
            // The station found here is not used; the search is repeated after the half-second
            // wait, so work that vanished meanwhile is not pursued.
            m_checkForCustomersTimer = 0.5f;
        }
        else
        {
            m_employee.MoveTo(m_employee.WaitPosition);
            m_subState = SubState.MovingToWaitPosition;
        }
    }

    //***************************************************************	
    public override void Update()
    {
        Station stationToPerformServiceAt;
        bool performService = false;
        bool performAction = false;

        switch (m_subState)
        {
            case SubState.MovingToWaitPosition:
                if (m_employee.ArrivedAtMoveToLocation())
                {
                    m_subState = SubState.Waiting;
                    m_character.StopMoveTo();
                    // A zero timer makes the first search run on the next Update after arrival.
                    m_checkForCustomersTimer = 0.0f;
                }
                break;
            case SubState.Waiting:
                m_checkForCustomersTimer -= Time.deltaTime;
                if (m_checkForCustomersTimer <= 0.0f)
                {
                    m_checkForCustomersTimer = 0.5f;
                    if (m_employee.HasActionOrServiceToPerform(out performService, out performAction, out stationToPerformServiceAt))
					{
                        // Inside this branch exactly one flag is true, because
                        // HasActionOrServiceToPerform sets them as opposites for the chosen
                        // station.
                        if (performService)
                        {
                            m_character.BrainController.ChangeState("PerformServiceOnCustomerAtStation", stationToPerformServiceAt, null);
                        }
                        else if (performAction)
                        {
                            m_character.BrainController.ChangeState("PerformActionAtEmptyStation", stationToPerformServiceAt, null);
                        }
                    }
                }
                break;
        }    
    }
}
