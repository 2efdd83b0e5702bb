/*
 * Drives an employee through an action at a station with no customer. Enter takes the station from
 * param1 and walks to a free location there. Update plays the station's start motion, then
 * switches to its idle motion while the station runs the action. When the station reports
 * completion it plays the end motion, then forces both controllers back to Idle.
 */
using UnityEngine;

public class EmployeeBrainState_PerformActionAtEmptyStation : EmployeeBrainState
{
    private enum SubState
    {
        MovingToStation,
        PlayingStartActionAnimation,
        PerformingAction,
        PlayingEndActionAnimation,
    }
    private SubState m_subState;
    private Station m_station;
    private ServicesManager.ServiceType m_currentServiceType;

    //*****************************************************************************	
    public EmployeeBrainState_PerformActionAtEmptyStation(string name, BrainController brainController)
        : base(name, brainController)
    {
    }

    //*****************************************************************************
    public override void Enter(object param1, object param2)
    {
        m_station = (Station)param1;

        Station.Location location = m_station.GetAvailableLocation(m_employee);
        if(location != null)
        {
            // With no free location no walk is started, but the state still begins in
            // MovingToStation.
            m_employee.MoveTo(m_station.TransformPointNoScale(location.Position));
        }
        m_subState = SubState.MovingToStation;
    }

    //*****************************************************************************
    public override void Exit()
    {
        m_employee.FinishedPerformingActionAtEmptyStation(m_station);
        // Any exit, forced or not, resets the motion controller to Idle, so the PerformService
        // motion does not outlive this state.
        m_character.MotionController.ForceChangeState("Idle", null, null);
    }

    //*****************************************************************************
    public override void Update()
    {
        switch (m_subState)
        {
            case SubState.MovingToStation:
                if (m_character.ArrivedAtMoveToLocation())
                {
                    // Every station motion lookup in this state receives ServiceType.None.
                    m_currentServiceType = ServicesManager.ServiceType.None;
                    m_character.MotionController.ChangeState("PerformService", m_station.GetPerformServiceDirectionType(m_currentServiceType), m_station.GetPerformServiceStartMotionType(m_currentServiceType));
                    m_subState = SubState.PlayingStartActionAnimation;
                }
                break;
            case SubState.PlayingStartActionAnimation:
                if (m_character.IsCurrentMotionFinished())
                {
                    m_character.ChangeMotion(m_station.GetPerformServiceIdleMotionType(m_currentServiceType));
                    m_subState = SubState.PerformingAction;
					// The station starts its action only after the start motion finishes, so the
					// action runs while the idle work motion plays.
					m_station.StartPerformingActionAtEmptyStation();
                }
                break;
            case SubState.PerformingAction:
                if (m_station.IsFinishedPerformingActionAtEmptyStation())
                {
                    // Called once, on the frame the station first reports completion, before
                    // moving to the end animation.
                    m_station.FinishPerformingActionAtEmptyStation();
                    m_subState = SubState.PlayingEndActionAnimation;
                    m_character.ChangeMotion(m_station.GetPerformServiceEndMotionType(m_currentServiceType));
                }
                break;
            case SubState.PlayingEndActionAnimation:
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
        // Only an Idle request made while still walking is accepted; this state's own exits use
        // ForceChangeState instead.
        if (newState.Name == "Idle" && m_subState == SubState.MovingToStation)
        {
            return true;
        }
        return false;
    }
}
