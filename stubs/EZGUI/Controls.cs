// Stand-in for EZ GUI's controls: IUIObject, POINTER_INFO, EZInputDelegate, AutoSpriteControlBase and
// UIButton. Only the members the game's scripts call. A button keeps its input delegate and its state,
// and OnInput calls the delegate while the control is enabled.
//
// Stand-in only: UIButton.Tap() is the host's way to tap a button, as a click would. When the button
// is enabled (controlIsEnabled) and its object is active in the hierarchy, it calls OnInput with
// evt = whenToInvoke (TAP unless changed) and targetObj = the button; otherwise it does nothing.
// No pointer input is read from the mouse: the UIManager does not dispatch clicks to buttons.
//
// OnInput takes POINTER_INFO by value (the real toolkit takes it by ref) because the game's
// UIBtnWWW and UIActionBtn override it that way.
using UnityEngine;

/// <summary>
/// What the UI hands around as the object a pointer event concerns.
/// </summary>
public interface IUIObject
{
	bool controlIsEnabled { get; set; }
	GameObject gameObject { get; }
}

/// <summary>
/// One pointer event.
/// </summary>
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		MOVE_OFF,
		RELEASE_OFF,
		DRAG
	}

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

/// <summary>
/// A sprite-based control: it can be enabled or disabled and passes its input to a delegate.
/// </summary>
public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	protected bool m_controlIsEnabled = true;
	protected EZInputDelegate m_inputDelegate = null;

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	/// <summary>
	/// Sets the delegate every input event of this control is passed to (replacing any earlier one).
	/// </summary>
	public void SetInputDelegate(EZInputDelegate del)
	{
		m_inputDelegate = del;
	}

	/// <summary>
	/// Passes the event to the input delegate while the control is enabled.
	/// </summary>
	public virtual void OnInput(POINTER_INFO ptr)
	{
		if (m_controlIsEnabled && m_inputDelegate != null)
		{
			m_inputDelegate(ref ptr);
		}
	}
}

/// <summary>
/// A push button.
/// </summary>
public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	/// <summary>
	/// The states SetState takes, one for each CONTROL_STATE in the same order.
	/// </summary>
	public enum BUTTON_STATE
	{
		BUTTON_STATE_NORMAL,
		BUTTON_STATE_OVER,
		BUTTON_STATE_DOWN,
		BUTTON_STATE_DISABLED
	}

	public bool repeat = false;
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;

	private CONTROL_STATE m_controlState = CONTROL_STATE.NORMAL;

	public CONTROL_STATE controlState
	{
		get { return m_controlState; }
	}

	/// <summary>
	/// Enabling shows the normal state, disabling the disabled one.
	/// </summary>
	public override bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set
		{
			m_controlIsEnabled = value;
			m_controlState = value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED;
		}
	}

	public void SetState(BUTTON_STATE s)
	{
		m_controlState = (CONTROL_STATE)(int)s;
	}

	/// <summary>
	/// Moves the button's state by the event (pressed or dragged: active; hovered or released over
	/// it: over; left: normal), then passes the event on to the input delegate.
	/// </summary>
	public override void OnInput(POINTER_INFO ptr)
	{
		if (m_controlIsEnabled)
		{
			switch (ptr.evt)
			{
				case POINTER_INFO.INPUT_EVENT.PRESS:
				case POINTER_INFO.INPUT_EVENT.DRAG:
					m_controlState = CONTROL_STATE.ACTIVE;
					break;
				case POINTER_INFO.INPUT_EVENT.MOVE:
				case POINTER_INFO.INPUT_EVENT.RELEASE:
				case POINTER_INFO.INPUT_EVENT.TAP:
					m_controlState = CONTROL_STATE.OVER;
					break;
				case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
				case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
					m_controlState = CONTROL_STATE.NORMAL;
					break;
			}
		}
		base.OnInput(ptr);
	}

	/// <summary>
	/// Stand-in only: taps the button as a click would (see the top of this file).
	/// </summary>
	public void Tap()
	{
		if (!m_controlIsEnabled || !gameObject.activeInHierarchy)
		{
			return;
		}
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = whenToInvoke;
		ptr.targetObj = this;
		OnInput(ptr);
	}
}
