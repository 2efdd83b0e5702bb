/*
 * Lets a prop be dragged with the left mouse button across a fixed plane and later tweened back to
 * a stored home position. MousePressed starts a drag and publishes this transform as the current
 * screen's DraggingObject. Update then moves the item under the cursor and sends
 * MouseEnter/MouseExit to any Customer it hovers over, and MouseReleased ends the drag.
 * ReturnToHomePosition blocks new presses until Update sees the item within one unit of home.
 */
using UnityEngine;

public class DraggableItem : Prop
 {
    protected enum DragState
	{
        ReadyToBeDragged,
        BeingDragged,
        ReturningToHomePosition
	}
	
    protected DragState m_dragState;
    protected Plane m_movePlane;
    protected Vector3 m_draggingOffset;
    protected GameObject m_mouseOverGameObject;
	protected Vector3 m_homePosition;
    protected GameObject m_spawnParent;
	
	//*****************************************************************************	
    public Vector3 HomePosition { set { m_homePosition = value; } }
    public GameObject SpawnParent { set { m_spawnParent = value; } }
	
	//*****************************************************************************	
    public DraggableItem() : base()
	{
	}
	
	//*****************************************************************************
    public override void Awake()
    {
		base.Awake();
		
        m_spawnParent = null;
        // The plane faces along z and passes through z = 1200, so every cursor ray lands at that
        // depth. Dragging therefore moves the item in x and y only, keeping its z offset from the
        // grab point.
        m_movePlane = new Plane(Vector3.forward, new Vector3(0,0,1200));
        m_dragState = DragState.ReadyToBeDragged;
        m_mouseOverGameObject = null;
    }
	
	//*****************************************************************************
    public override void OnDestroy()
    {
		base.OnDestroy();
        m_mouseOverGameObject = null;
        m_spawnParent = null;
    }
	
	//*****************************************************************************
    public void MouseEnter()
    {
        Highlight(true);
    }
	
	//*****************************************************************************
    public void MouseExit()
    {
        Highlight(false);
    }
	
	//*****************************************************************************
    public override bool MousePressed(int button, Vector3 hitPositionOnObject)
    {
        if (button != 0) //left mouse
		{
            return false;
        }
        // A press during the return tween is refused, so the item cannot be grabbed again until
        // Update has restored ReadyToBeDragged.
        if(m_dragState != DragState.ReadyToBeDragged)
        {
            return false;
        }
        // Stops any running tween on this object, such as the one from ReturnToHomePosition, so it
        // does not pull against the drag.
        iTween.Stop(gameObject);
        Highlight(true);
        m_dragState = DragState.BeingDragged;
        // Keeps the grab point under the cursor. With the item at (10,5,1200) and a hit at
        // (12,4,1200), the offset is (-2,1,0), so a ray meeting the plane at (30,20,1200) places
        // the item at (28,21,1200).
        m_draggingOffset = transform.position - hitPositionOnObject;
        ((BaseGameScreen)ScreenManager.Instance.CurrentScreen).DraggingObject = transform;
        // Each drag starts with no hover target, so the first Customer found in Update receives
        // MouseEnter.
        m_mouseOverGameObject = null;
        return true;
    }
	
	//*****************************************************************************
    public override void MouseReleased(int button)
    {
        if (button != 0) //left mouse button
		{
            return;
        }
		
        ((BaseGameScreen)ScreenManager.Instance.CurrentScreen).DraggingObject = null;
        // Releasing only re-arms dragging; it does not itself call ReturnToHomePosition.
        m_dragState = DragState.ReadyToBeDragged;
        Highlight(false);
    }
	
	//*****************************************************************************
	public virtual void Update () 
	{
        if (m_dragState == DragState.BeingDragged)
		{
            Camera oCam = Game.Instance.GameCamera;
            Ray oRay = oCam.ScreenPointToRay(Input.mousePosition);
            float fRayDistance = 0.0f;
            // If the ray is parallel to the plane or meets it behind the camera, Raycast returns
            // false and the item stays put this frame.
            if (m_movePlane.Raycast(oRay, out fRayDistance)) 
			{
                transform.position = oRay.GetPoint(fRayDistance) + m_draggingOffset;
            }
            GameObject hoverObject = null;
            GameObject potentialHoverObject = GetValidMouseOverGameObjectFromHits(((BaseGameScreen)ScreenManager.Instance.CurrentScreen).RaycastHits);
            if (potentialHoverObject != null)
            {
                hoverObject = potentialHoverObject;
            }
            // Messages go out only when the hover target changes. The old target gets MouseExit
            // with a true argument before the new one gets MouseEnter, and DontRequireReceiver
            // lets objects without those methods ignore them.
            if (m_mouseOverGameObject != hoverObject)
            {
                if (m_mouseOverGameObject != null)
                {
                    m_mouseOverGameObject.SendMessage("MouseExit", true, SendMessageOptions.DontRequireReceiver);
					m_mouseOverGameObject = null;
                }
                m_mouseOverGameObject = hoverObject;
                if (m_mouseOverGameObject != null)
                {
                    m_mouseOverGameObject.SendMessage("MouseEnter", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        else if(m_dragState == DragState.ReturningToHomePosition)
		{
			// Home is compared in local space because the tween moves in local coordinates; the
			// one-unit tolerance ends the return state before the ease-out settles exactly.
			if(Vector3.Distance(transform.localPosition, m_homePosition) <= 1.0f)
			{
				m_dragState = DragState.ReadyToBeDragged;
			}
		}
	}
	
	//*****************************************************************************
    public virtual GameObject GetValidMouseOverGameObjectFromHits(RaycastHit[] hits)
    {
        // Scans hits in array order and returns the first Customer. A hit whose parent carries a
        // Customer component yields the parent; otherwise a hit carrying one itself yields itself.
        // Returns null when no hit qualifies or the array is empty.
        foreach (RaycastHit hit in hits)
        {
            if (hit.transform.parent != null)
            {
                if (hit.transform.parent.gameObject == this)
                {
                    continue;
                }
                if (hit.transform.parent.GetComponent(typeof(Customer)))
                {
                    return hit.transform.parent.gameObject;
                }
            }
            if(hit.transform.GetComponent(typeof(Customer)))
            {
                if (hit.transform.gameObject != this)
                {
                    return hit.transform.gameObject;
                }
            }
        }
        return null;
    }

    //*****************************************************************************	
    protected void ReturnToHomePosition()
    {
        m_dragState = DragState.ReturningToHomePosition;
        // Moves to the stored home in local coordinates over 0.25 s with cubic ease-out; the tween
        // does not touch m_dragState, so Update watches for arrival.
        iTween.MoveTo(gameObject, iTween.Hash("x", m_homePosition.x, "y", m_homePosition.y, "z", m_homePosition.z, "islocal", true, "time", 0.25f, "easetype", iTween.EaseType.easeOutCubic));
    }
}
