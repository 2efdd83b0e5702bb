using UnityEngine;

/// <summary>
/// The customer follows the pointer from the station it was picked up at (param1), keeping the
/// offset from the point it was grabbed at (param2). Released over a station that takes it, it
/// takes a place there; anywhere else it goes back to the station it came from.
/// </summary>
public class CustomerBrainState_BeingDragged : CustomerBrainState
{
	private Station m_fromStation = null;
	private Vector3 m_draggingOffset;
	private Plane m_movePlane;

	public CustomerBrainState_BeingDragged(string name, BrainController brainController) : base(name, brainController)
	{
	}

	~CustomerBrainState_BeingDragged()
	{
		m_fromStation = null;
	}

	public override void Enter(object param1, object param2)
	{
		m_fromStation = (Station)param1;
		m_draggingOffset = m_character.Position - (Vector3)param2;
		// Dragged across the plane the customer stands in, facing the camera axis.
		m_movePlane = new Plane(Vector3.forward, m_character.Position);

		m_character.StopMoveTo();
		m_character.MotionController.ForceChangeState("BeingDragged");
		m_customer.IsHighlightable = true;
		m_customer.Highlight(true);
		((BaseGameScreen)ScreenManager.Instance.CurrentScreen).DraggingObject = m_character.transform;
	}

	public override void Exit()
	{
		m_customer.Highlight(false);
		((BaseGameScreen)ScreenManager.Instance.CurrentScreen).DraggingObject = null;
		m_fromStation = null;
	}

	public override void Update()
	{
		Ray ray = Game.Instance.GameCamera.ScreenPointToRay(Input.mousePosition);
		float rayDistance;
		if (m_movePlane.Raycast(ray, out rayDistance))
		{
			m_character.transform.position = ray.GetPoint(rayDistance) + m_draggingOffset;
		}
	}

	public override void MouseReleased(int button)
	{
		BaseGameScreen screen = (BaseGameScreen)ScreenManager.Instance.CurrentScreen;
		Station station = m_fromStation;

		Transform hitTransform;
		RaycastHit hit;
		if (screen.GetFirstHitOfType(screen.RaycastHits, typeof(Station), out hitTransform, out hit))
		{
			Station dropStation = hitTransform.GetComponent<Station>();
			if (dropStation != m_fromStation && dropStation.CanCharacterMoveToThisStation(m_customer))
			{
				station = dropStation;
			}
		}

		station.AddReservation(m_customer);
		Station.Location location = station.GetReservedLocation(m_customer);
		if (location != null)
		{
			m_character.transform.position = station.TransformPointNoScale(location.Position);
		}
		m_character.BrainController.ChangeState("AtStation", station);
	}
}
