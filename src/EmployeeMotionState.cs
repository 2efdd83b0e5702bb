/*
 * Abstract base for employee motion states; it only forwards the name and controller to
 * MotionState.
 */
using UnityEngine;

public abstract class EmployeeMotionState : MotionState 
{
	//***************************************************************
    public EmployeeMotionState(string name, MotionController motionController) : base(name, motionController)
    {
    }
}
