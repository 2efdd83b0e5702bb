/*
 * Shows one destination's postcard marker on the travel map, fading it in or out on request.
 */
using UnityEngine;

public class TravelMapDestinationPointer : Base
{	
public Global.FlightDestinationType m_flightDestinationType;

public PackedSprite m_postCardSprite;
public Vector3 m_globalAngle;

public TravelMapDestinationPointer()
{
}

public override void Awake()
{
	base.Awake();
	
	// The destination type's numeric value picks the frame, held still by pausing; the pointer
	// starts inactive.
	m_postCardSprite.PlayAnim(0, (int)m_flightDestinationType);
	m_postCardSprite.PauseAnim();
	
	gameObject.SetActiveRecursively(false);
}

public override void OnDestroy()
{
	base.OnDestroy();
	
	m_postCardSprite = null;
}

public void Show(bool value)
{
	iTween.Stop(gameObject);
	
	if(value == true)
	{
		if(gameObject.active == false)
		{
			gameObject.SetActiveRecursively(true);
			
			// Starting fully transparent lets the tween below fade it in; hiding only fades alpha
			// and leaves the object active.
			renderer.material.color = new Color(0.5f,0.5f,0.5f,0);
		}
		
		iTween.ColorTo(gameObject,	iTween.Hash("r", 0.5f, "g", 0.5f, "b", 0.5f, "a", 1.0f,	"time", 0.5f));
	}
	else
	{
		iTween.ColorTo(gameObject,	iTween.Hash("r", 0.5f, "g", 0.5f, "b", 0.5f, "a", 0.0f,	"time", 0.5f));
	}
}
}
