// Stand-in for EZ GUI's UIManager and EZAnimator. Only the members the game's scripts call.
// UIManager: the input lock (blockInput, UnlockInput), the ray state, and
// MouseOverUIControl (whether a ray from any camera through the mouse position hits the collider of
// an object carrying a control). It does not dispatch pointer input to controls: UIButton.Tap() does.
// EZAnimator: its animation pump stops and starts (its enabled flag); it runs no transitions.
// Both are created on first use of their instance property when the scene holds none, as in EZ GUI.
using UnityEngine;

/// <summary>
/// The UI's input hub.
/// </summary>
public class UIManager : MonoBehaviour
{
	public enum RAY_ACTIVE_STATE
	{
		Inactive,
		Momentary,
		Constant
	}

	private static UIManager s_instance = null;

	public bool blockInput = false;

	private int m_inputLockCount = 0;
	private RAY_ACTIVE_STATE m_rayActive = RAY_ACTIVE_STATE.Inactive;

	public static UIManager instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = (UIManager)FindObjectOfType(typeof(UIManager));
				if (s_instance == null)
				{
					s_instance = new GameObject("UIManager").AddComponent<UIManager>();
				}
			}
			return s_instance;
		}
	}

	public RAY_ACTIVE_STATE RayActive
	{
		get { return m_rayActive; }
		set { m_rayActive = value; }
	}

	/// <summary>
	/// Releases one lock; input flows again when none is left.
	/// </summary>
	public void UnlockInput()
	{
		--m_inputLockCount;
		if (m_inputLockCount < 1)
		{
			blockInput = false;
			m_inputLockCount = 0;
		}
	}

	/// <summary>
	/// True when a ray from a camera through the mouse position hits an object carrying a control.
	/// </summary>
	public bool MouseOverUIControl
	{
		get
		{
			foreach (Object o in FindObjectsOfType(typeof(Camera)))
			{
				Camera cam = (Camera)o;
				if (!cam.enabled)
				{
					continue;
				}
				Ray ray = cam.ScreenPointToRay(Input.mousePosition);
				foreach (RaycastHit hit in Physics.RaycastAll(ray, Mathf.Infinity, cam.cullingMask))
				{
					if (hit.transform.GetComponent<AutoSpriteControlBase>() != null)
					{
						return true;
					}
				}
			}
			return false;
		}
	}

	private void Awake()
	{
		s_instance = this;
	}
}

/// <summary>
/// Runs EZ GUI's transitions; the stand-in runs none, and its pump is its enabled flag.
/// </summary>
public class EZAnimator : MonoBehaviour
{
	private static EZAnimator s_instance = null;

	public static EZAnimator instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = (EZAnimator)FindObjectOfType(typeof(EZAnimator));
				if (s_instance == null)
				{
					s_instance = new GameObject("EZAnimator").AddComponent<EZAnimator>();
				}
			}
			return s_instance;
		}
	}

	public static void StopAnimationPump()
	{
		instance.enabled = false;
	}

	public void StartAnimationPump()
	{
		enabled = true;
	}

	private void Awake()
	{
		s_instance = this;
	}
}
