/*
 * The base screen that turns mouse input into world actions. Each frame, Update opens the menu
 * window on Escape if nothing else has focus or is being dragged, then PickUnderMouse raycasts
 * from the game camera. PickUnderMouse picks a target (a customer at a station first, otherwise
 * the nearest Prop), sends MouseEnter and MouseExit as the hover target changes, and routes the
 * left-button press and release to that Prop. The hits are kept for others through RaycastHits.
 * The screen also offers effect helpers driven by iTween, a wandering particle trail and a
 * floating money text, plus a delayed SetActiveRecursively.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseGameScreen : Screen
{
	/// <summary>
	/// Set from outside through DraggingObject; while it is non-null, hover highlighting and the
	/// Escape menu are suppressed.
	/// </summary>
	private Transform		m_draggingObject;
    private Transform       m_dragTarget;
    private Transform       m_clickTarget;
	/// <summary>
	/// Refreshed every frame. It is an empty array rather than null while input is off or a window
	/// has focus, so readers can loop over it.
	/// </summary>
	protected RaycastHit[]		m_hits;
	// The prop that took the last press; it gets the release.
	private Prop m_pressedProp;
	// The object under the mouse that was last sent MouseEnter.
	private GameObject m_mouseOverObject;
	// InGameScreen.InputEnabled: off once the day is over, so nothing more is picked.
	protected bool m_inputEnabled = true;


	/// <summary>
	/// Left null by screens without a menu, which leaves Escape unhandled.
	/// </summary>
	protected Window m_menuWindow;

	#region Base
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_draggingObject = null;
		m_dragTarget = null;
		m_clickTarget = null;
		m_hits = null;
		m_pressedProp = null;
		m_mouseOverObject = null;

		m_menuWindow = null;
	}

	public virtual void Update()
	{
		// Opens the menu only when it is not already active, no other window holds focus and
		// nothing is being dragged.
		if (m_menuWindow != null && Input.GetKeyDown(KeyCode.Escape) == true && InterfaceManager.DoesWindowAlreadyHaveFocus == false
			&& m_menuWindow.gameObject.active == false
			&& InterfaceManager.Instance.HasTopFocus(m_menuWindow.gameObject) == false
			&& DraggingObject == null)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			m_menuWindow.ShowWindow(true);
		}

		PickUnderMouse();
	}

	/// <summary>
	/// Picks along the mouse ray every frame (RaycastHits, which dragged items read). A left press
	/// goes to the customer at a station under the mouse, else to the nearest prop; the prop that
	/// took it gets the release. Nothing is picked while input is off or a window holds the focus.
	/// </summary>
	void PickUnderMouse()
	{
		// Clearing the hover here sends MouseExit to whatever was highlighted before input was
		// disabled.
		if (!m_inputEnabled || InterfaceManager.DoesWindowAlreadyHaveFocus)
		{
			m_hits = new RaycastHit[0];
			SetMouseOverObject(null);
			return;
		}

		m_hits = Pick(Input.mousePosition, -1);

		Transform target;
		RaycastHit hit;
		// Short-circuit: props are searched only when no customer at a station was hit, and target
		// and hit come from whichever search succeeded.
		bool found = GetFirstCustomerAtAStation(m_hits, out target, out hit) || GetFirstHitOfType(m_hits, typeof(Prop), out target, out hit);

		// Hover highlighting only while nothing is dragged; a dragged item does its own.
		SetMouseOverObject((found && DraggingObject == null) ? target.gameObject : null);

		if (Input.GetMouseButtonDown(0) && found)
		{
			// A hit customer gets the press only if its object also has a Prop. The prop is
			// remembered only when its MousePressed returns true.
			Prop prop = target.GetComponent<Prop>();
			if (prop != null && prop.MousePressed(0, hit.point))
			{
				m_pressedProp = prop;
				ClickTarget = target;
			}
		}

		// The release goes to the remembered prop even if the mouse has moved off it. The prop is
		// cleared before MouseReleased runs.
		if (Input.GetMouseButtonUp(0) && m_pressedProp != null)
		{
			Prop prop = m_pressedProp;
			m_pressedProp = null;
			ClickTarget = null;
			prop.MouseReleased(0);
		}
	}

	void SetMouseOverObject(GameObject mouseOverObject)
	{
		// Messages are sent only on change, so an object gets one MouseEnter and one MouseExit per
		// hover. DontRequireReceiver lets objects without these handlers be hovered.
		if (m_mouseOverObject == mouseOverObject)
		{
			return;
		}

		if (m_mouseOverObject != null)
		{
			m_mouseOverObject.SendMessage("MouseExit", SendMessageOptions.DontRequireReceiver);
		}
		m_mouseOverObject = mouseOverObject;
		if (m_mouseOverObject != null)
		{
			m_mouseOverObject.SendMessage("MouseEnter", SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion

	/// <summary>
	/// A layerMask of -1 hits every layer. Physics.RaycastAll does not sort its hits, so callers
	/// choose by distance or by order themselves.
	/// </summary>
	public RaycastHit[] Pick(Vector3 position, int layerMask)
	{
		Ray ray = Game.Instance.GameCamera.ScreenPointToRay(position);
		return Physics.RaycastAll(ray, Mathf.Infinity, layerMask);
	}

	public RaycastHit[] Pick(Camera camera, Vector3 position, int layerMask)
	{
		Ray ray = camera.ScreenPointToRay(position);
		return Physics.RaycastAll(ray, Mathf.Infinity, layerMask);
	}

	/// <summary>
	/// For each hit, checks both the collider's parent and the collider's own transform and keeps
	/// whichever carrying the component is closest. The parent is tested first, and only a strictly
	/// smaller distance replaces the current pick, so on a tie the parent wins.
	/// </summary>
	public bool GetFirstHitOfType(RaycastHit[] hits, System.Type type, out Transform retTransform, out RaycastHit retHit)
	{
		float distance = Mathf.Infinity;
		Transform tempTransform = null;
		RaycastHit tempHitInfo = new RaycastHit();
		bool found = false;
		foreach (RaycastHit hitInfo in hits)
		{
			if (hitInfo.transform.parent != null && hitInfo.transform.parent.GetComponent(type))
			{
				if (hitInfo.distance < distance)
				{
					distance = hitInfo.distance;
					tempTransform = hitInfo.transform.parent;
					tempHitInfo = hitInfo;
					found = true;
				}
			}

			if (hitInfo.transform.GetComponent(type))
			{
				if (hitInfo.distance < distance)
				{
					distance = hitInfo.distance;
					tempTransform = hitInfo.transform;
					tempHitInfo = hitInfo;
					found = true;
				}
			}
		}

		if (found)
		{
			retTransform = tempTransform;
			retHit = tempHitInfo;
			return true;
		}

		retTransform = null;
		retHit = new RaycastHit();
		return false;
	}

	/// <summary>
	/// Returns the first match in array order, not the nearest. The parent is checked before the
	/// hit itself, and customers not at any station are skipped.
	/// </summary>
	public bool GetFirstCustomerAtAStation(RaycastHit[] hits, out Transform retTransform, out RaycastHit retHit)
	{
		foreach (RaycastHit hitInfo in hits)
		{
			if (hitInfo.transform.parent != null)
			{
				Customer parentCustomer = (Customer)hitInfo.transform.parent.GetComponent(typeof(Customer));
				if (parentCustomer != null && parentCustomer.CurrentStation != null)
				{
					retTransform = hitInfo.transform.parent;
					retHit = hitInfo;
					return true;
				}
			}

			Customer customer = (Customer)hitInfo.transform.GetComponent(typeof(Customer));
			if (customer != null && customer.CurrentStation != null)
			{
				retTransform = hitInfo.transform;
				retHit = hitInfo;
				return true;
			}
		}

		retTransform = null;
		retHit = new RaycastHit();
		return false;
	}

	public void AddParticleTrail(GameObject particleSystemTemplate, Vector3 startPosition, Vector3 endPosition, Transform parent, float duration)
	{
		// Converts the start to a screen space of 1024x768 centred on zero, e.g. viewport
		// (0.75,0.25) becomes (256,-192). The end is not converted, only flattened to z 0, so it
		// must already be in that space.
		startPosition = Game.Instance.GameCamera.WorldToViewportPoint(startPosition);
		startPosition.x = (1024.0f * startPosition.x) - 512.0f;
		startPosition.y = (768.0f * startPosition.y) - 384.0f;
		startPosition.z = 0;
		endPosition.z = 0;

		GameObject particleSystem = ParticleSystemManager.Instance.StartSystem(particleSystemTemplate, startPosition, Quaternion.identity, parent);
		if (particleSystem != null)
		{
			int numPoints = 4;
			Vector3 distance = endPosition - startPosition;
			float totalDistance = distance.magnitude;
			// Four evenly spaced points; the two inner ones are jittered in x by up to 75% of the
			// spacing. A length of 300 gives a spacing of 100 and jitter within ±75.
			float distanceBetweenPoints = totalDistance / (numPoints - 1);
			distance /= totalDistance;

			Vector3[] path = new Vector3[numPoints];

			float currentDistance = 0;

			for (int i = 0; i < numPoints; ++i)
			{
				Vector3 point = startPosition + (distance * currentDistance);
				path[i] = point;

				if (i > 0 && i < numPoints - 1)
				{
					float offset = distanceBetweenPoints * 0.75f;
					path[i].x += Random.Range(-offset, offset);
				}

				currentDistance += distanceBetweenPoints;
			}

			// Pins the last point exactly to the end.
			path[numPoints-1] = endPosition;

			// When the tween completes, iTween calls StopParticleTrail on this screen's object,
			// passing the particle object.
			iTween.MoveTo(particleSystem, iTween.Hash("x", endPosition.x, "y", endPosition.y, "z", endPosition.z, "time", duration, "path", path,
				"easetype", iTween.EaseType.easeInOutSine, "oncomplete", "StopParticleTrail", "oncompletetarget", base.gameObject, "oncompleteparams", particleSystem));
		}
	}

	public void AddFloatingMoneyText(Customer customer, int amount, Vector3 offset)
	{
		Screen currentScreen = ScreenManager.Instance.CurrentScreen;
		// Does nothing on screens other than InGameScreen.
		if (currentScreen is InGameScreen)
		{
			InGameScreen inGameScreen = (InGameScreen)currentScreen;

			GameObject floatingTextGameObject = ObjectPoolManager.Instance.CreatePooled(inGameScreen.InGameRoot.m_floatingMoneyTextPrefab.gameObject);
			if (floatingTextGameObject != null)
			{
				floatingTextGameObject.transform.parent = customer.transform.parent;

				BMTextMesh floatTextMesh = floatingTextGameObject.GetComponent<BMTextMesh>();
				if (floatTextMesh != null)
				{
					floatTextMesh.Text = Global.ToMoneyString(amount);
				}
				// Starts fully transparent, so the ColorTo below fades the text in.
				floatTextMesh.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);

				// Positions are local to the customer's parent. The text pops from x scale -5 to
				// -1 (kept mirrored) over 0.25 s, then after 2 s rises 50 units and fades out over
				// 1 s, calling TextEffectFinished on the text object at the end.
				Vector3 startWorldPosition = customer.transform.localPosition + new Vector3(5, 220, 20) + offset;
				Vector3 endWorldPosition = startWorldPosition + new Vector3(0, 50, 0);
				floatingTextGameObject.transform.localPosition = startWorldPosition;
				floatingTextGameObject.transform.localScale = new Vector3(-5.0f, 5.0f, 1.0f);

				iTween.ColorTo(floatingTextGameObject, iTween.Hash("r", 0.5f, "g", 0.5f, "b", 0.5f, "a", 1.0f, "time", 0.25f, "easetype", iTween.EaseType.linear));
				iTween.ScaleTo(floatingTextGameObject, iTween.Hash("x", -1.0f, "y", 1.0f, "z", 1.0f, "islocal", true, "time", 0.25f, "easetype", iTween.EaseType.linear));
				iTween.MoveTo(floatingTextGameObject, iTween.Hash("delay", 2.0f, "x", endWorldPosition.x, "y", endWorldPosition.y, "z", endWorldPosition.z, "islocal", true, "time", 1.0f, "easetype", iTween.EaseType.linear));
				iTween.ColorTo(floatingTextGameObject, iTween.Hash("delay", 2.0f, "r", 0.5f, "g", 0.5f, "b", 0.5f, "a", 0.0f, "time", 1.0f, "easetype", iTween.EaseType.linear, "oncomplete", "TextEffectFinished", "oncompletetarget", floatingTextGameObject));
			}
		}
	}

	/// <summary>
	/// Returns null by default; screens that host micro-games override it.
	/// </summary>
	public virtual BaseMicroGame GetMicroGameForServiceType(ServicesManager.ServiceType serviceType)
	{
		return null;
	}

	
	public void StopParticleTrail(GameObject particleSystem)
	{
		ParticleSystemManager.Instance.StopSystem(particleSystem);
	}

	public void SetActiveRecursivelyWithDelay(GameObject go, float startDelay, bool active)
	{
		StartCoroutine(SetActiveRecursivelyCoroutine(go, startDelay, active));
	}

	/// <summary>
	/// The change happens on this screen's coroutine, after startDelay seconds.
	/// </summary>
	IEnumerator SetActiveRecursivelyCoroutine(GameObject go, float startDelay, bool active)
	{
		yield return new WaitForSeconds(startDelay);

		go.SetActiveRecursively(active);
	}

	#region Properties
	public Transform DraggingObject
	{
		set { m_draggingObject = value; }
		get { return m_draggingObject; }
	}

	public Transform DragTarget
	{
		set { m_dragTarget = value; }
		get { return m_dragTarget; }
	}

    public Transform ClickTarget
    {
        set { m_clickTarget = value; }
        get { return m_clickTarget; }
    }

	public RaycastHit[] RaycastHits
    {
        get { return m_hits; }
	}
	#endregion
}
