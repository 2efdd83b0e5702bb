/*
 * Walks an employee to a station and holds it there until a customer is ready, then switches the
 * brain to PerformServiceOnCustomerAtStation for the same station. A Cash station with neither
 * reservations nor occupants is checked every frame, while walking or waiting, and sends the
 * employee straight back to Idle.
 */
using System;
using UnityEngine;

public class EmployeeBrainState_WaitAtStationBeforePerformingService : EmployeeBrainState
{
    private enum SubState
    {
        MovingToStation,
        Waiting
    }
    private Station m_station;
    private SubState m_subState;

    //*****************************************************************************	
    public EmployeeBrainState_WaitAtStationBeforePerformingService(string name, BrainController brainController)
        : base(name, brainController)
    {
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

    }

    //*****************************************************************************	
    public override void Exit()
    {
    }

    //*****************************************************************************	
    public override void Update()
    {
        bool stationIsValid = true;

        // Only Cash stations are checked; other station types stay valid for the whole wait.
        if (m_station.Type == Station.StationType.Cash)
        {
            if (m_station.NumReservations <= 0 && m_station.NumOccupants <= 0)
            {
                stationIsValid = false;
            }
        }

        if (!stationIsValid)
        {
            //cash register was probably cancelled at the last minute
            m_character.BrainController.ForceChangeState("Idle", null, null);
            return;
        }

        switch (m_subState)
        {
            case SubState.MovingToStation:
                if (m_character.ArrivedAtMoveToLocation())
                {
                    m_subState = SubState.Waiting;
                }
                break;
            case SubState.Waiting:
                // Requires both an occupant and a next customer; the returned customer is only
                // tested for being non-null.
                if (m_station.NumOccupants > 0 && m_station.GetNextCustomerToServe(m_employee.Position))
                {
                    m_character.BrainController.ChangeState("PerformServiceOnCustomerAtStation", m_station, null);
                }
                break;
        }
    }
}
