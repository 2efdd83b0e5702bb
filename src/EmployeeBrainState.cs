/*
 * Base for employee brain states that casts the controller's character to Employee once for
 * subclasses to use as m_employee. A character that is not an Employee throws
 * InvalidCastException.
 */
using UnityEngine;

public abstract class EmployeeBrainState : BrainState 
{
    protected Employee m_employee;

	//***************************************************************	
    public EmployeeBrainState(string name, BrainController brainController) : base(name, brainController) 
    {
        m_employee = (Employee)brainController.Character;
    }

	//***************************************************************	
    ~EmployeeBrainState()
    {
        m_employee = null;
    }
}
