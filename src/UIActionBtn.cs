using System;
using UnityEngine;

/// <summary>
/// Action Button class.  
/// 
/// A button that drives the UIManager's ray caster: while repeating it keeps the ray active
/// as long as the button is held, otherwise it activates the ray momentarily when invoked.
/// </summary>
[AddComponentMenu("EZ GUI/Controls/Action Button")]
public class UIActionBtn : UIButton
{
    public override void OnInput(POINTER_INFO ptr)
    {
        base.OnInput(ptr);

        // This runs after base.OnInput, so controlState already reflects this input. The ray stays
        // on only while the button is active.
        if (repeat)
        {
            UIManager.instance.RayActive = (controlState == CONTROL_STATE.ACTIVE)
                ? UIManager.RAY_ACTIVE_STATE.Constant
                : UIManager.RAY_ACTIVE_STATE.Inactive;
        }
        else
        {
            // For a non-repeating button, the ray fires once, only on the configured invoke event.
            if (ptr.evt == whenToInvoke)
            {
                // momentarily activate the ray caster
                UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
            }
        }
    }
}
