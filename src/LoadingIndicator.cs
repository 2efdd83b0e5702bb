/*
 * Spinning loading icon with a label. It slides up from below the screen when shown and slides
 * back down when hidden, using tweens that ignore Time.timeScale. The object is deactivated at
 * startup until first shown.
 */
using UnityEngine;

public class LoadingIndicator : Base
{
	public PackedSprite m_loadingIcon;
	public BMTextMesh m_loadingString;
	
	Vector3 m_onScreenPosition;
	Vector3 m_offScreenPosition;
	
	float m_iconRotation;
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		m_onScreenPosition = transform.localPosition;
		
		m_offScreenPosition = m_onScreenPosition;
		// The authored position is the on-screen spot; hiding moves the indicator only on y, down
		// to -404 in local space.
		m_offScreenPosition.y = -404.0f;
		
		// Render queue 5100 is above Unity's overlay queue of 4000, so icon and label draw after
		// ordinary scene geometry.
		m_loadingIcon.renderer.material.renderQueue = 5100;
		m_loadingString.SetMaterialRenderQueueOrder(5100);
		
		gameObject.SetActiveRecursively(false);
		
		gameObject.transform.localPosition = m_offScreenPosition;
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_loadingIcon = null;
		m_loadingString = null;
	}
	#endregion
	
	public void Update()
	{
		// Each frame the stored angle drops by the real elapsed time, and that whole angle is
		// applied as a further z rotation. For example, 0.5 s after Show, that frame adds about
		// -0.5 degrees.
		m_iconRotation -= 1.0f * Game.RealDeltaTime;
		m_iconRotation %= 360.0f;
		
		m_loadingIcon.transform.Rotate(0.0f,0.0f,m_iconRotation);
	}
	
	public void Show(bool value)
	{
		m_iconRotation = 0.0f;
		
		if(value)
		{
			gameObject.SetActiveRecursively(true);
			iTween.MoveTo(gameObject, iTween.Hash("x", m_onScreenPosition.x, "y", m_onScreenPosition.y, "z", m_onScreenPosition.z, 
												  "islocal", true, 
												  "time", 0.5f, 
												  "easetype", iTween.EaseType.spring,
												  "ignoretimescale",true));
		}
		else
		{
			iTween.MoveTo(gameObject, iTween.Hash("x", m_offScreenPosition.x, "y", m_offScreenPosition.y, "z", m_offScreenPosition.z, 
												  "islocal", true, 
												  "time", 0.5f, 
												  "easetype", iTween.EaseType.linear,
												  "oncomplete", "HideGameObject",
												  "oncompletetarget", gameObject,
												  "oncompleteparams", gameObject,
												  "ignoretimescale",true));
		}
	}
}
