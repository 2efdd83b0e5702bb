/// <summary>
/// Sets the employee's facing and motion from Enter's two boxed parameters, using
/// DirectionType.Back and MotionType.WorkStart when a parameter is null or of another type. Update
/// and Exit do nothing, and OkToChangeToState returns false for any new state. The brain states
/// shown change the motion during this state with Character.ChangeMotion and leave it through
/// MotionController.ForceChangeState("Idle").
/// </summary>
public class EmployeeMotionState_PerformService : EmployeeMotionState
{
    //*****************************************************************************	
    public EmployeeMotionState_PerformService(string name, MotionController motionController) : base(name, motionController)
    {
    }

    //*****************************************************************************	
    public override void Enter(object directionParam, object motionParam)
    {
        if (directionParam != null && directionParam is Character.DirectionType)
        {
            m_character.ChangeDirection((Character.DirectionType)directionParam);
        }
        else
        {
            m_character.ChangeDirection(Character.DirectionType.Back);
        }
        if (motionParam != null && motionParam is Character.MotionType)
        {
            m_character.ChangeMotion((Character.MotionType)motionParam);
        }
        else
        {
            m_character.ChangeMotion(Character.MotionType.WorkStart);
        }
    }

    //*****************************************************************************	
    public override void Exit()
    {
    }

    //*****************************************************************************	
    public override void Update()
    {
    }

    //*****************************************************************************	
    public override bool OkToChangeToState(State newState)
    {
        return false;
    }
}
