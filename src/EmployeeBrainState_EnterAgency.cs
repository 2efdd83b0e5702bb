/*
 * Brings an employee into play. Enter stores the employee's current position as its wait position
 * and moves it to a random spawn node on the path. Update then spends one frame in
 * WaitingForAgencyToOpen, counts down the delay from param1, walks the employee to the wait
 * position and switches the brain to Idle on arrival.
 */
using UnityEngine;

public class EmployeeBrainState_EnterAgency : EmployeeBrainState
{
    private float m_delayTimer;
    private enum SubState
    {
        WaitingForAgencyToOpen,
        WaitingForDelay,
        WalkToStation,
    }
    private SubState m_subState;

    //*****************************************************************************	
    public EmployeeBrainState_EnterAgency(string name, BrainController brainController)
        : base(name, brainController)
    {
    }

    //*****************************************************************************	
    public override void Enter(object param1, object param2)
    {
        // param1 is the delay as a boxed float; null (as the game modes pass for the player) is no delay.
        m_delayTimer = (param1 != null) ? (float)param1 : 0.0f;
        m_subState = SubState.WaitingForAgencyToOpen;
        m_employee.WaitPosition = m_character.transform.position;
        PathNode spawnNode = m_employee.Path.GetRandomSpawnStartNode();
        m_employee.transform.position = spawnNode.Position;
    }

    //*****************************************************************************	
    public override void Exit()
    {
    }

    //*****************************************************************************	
    public override void Update()
    {
        switch (m_subState)
        {
            case SubState.WaitingForAgencyToOpen:
                // This sub-state passes straight on, so the delay countdown begins on the second
                // Update.
                m_subState = SubState.WaitingForDelay;
                break;
            case SubState.WaitingForDelay:
                m_delayTimer -= Time.deltaTime;
                if (m_delayTimer <= 0.0f)
                {
                    // A zero or negative delay starts the walk on the second Update; otherwise the
                    // walk starts on the frame the timer reaches zero.
                    m_character.MoveTo(m_employee.WaitPosition);
                    m_subState = SubState.WalkToStation;
                }
                break;
            case SubState.WalkToStation:
                if (m_character.ArrivedAtMoveToLocation())
                {
                    m_character.BrainController.ChangeState("Idle", null, null);
                }
                break;
        }
    }
}
