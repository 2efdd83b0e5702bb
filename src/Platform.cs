/*
 * Chooses per-platform transform overrides for this GameObject, applies them once, and then
 * records the resulting local position and scale as the defaults its properties report. Setup runs
 * from Awake or from the first property read, whichever comes first, and m_isSetup keeps it to one
 * run. GetPlatformType returns Desktop, so only m_desktop is consulted.
 */
using System;
using UnityEngine;

public class Platform : MonoBehaviour
{	
	public enum PlatformType
	{
		Desktop,
		iOS_480x320,
		iOS_960x640,
		iOS_1024x768
	}
	
	public enum MouseButton
	{
		Left,
	}
	
	[Serializable]
	public class PlatformData
	{
		public bool m_active = false;
		public bool m_overrideLocalPosition = false;
		public bool m_overrideLocalScale = false;
		public Vector3 m_localPosition = Vector3.zero;
		public Vector3 m_localScale = Vector3.one;
	}
	
	public PlatformData m_desktop = null;
	public PlatformData m_iOS_480x320 = null;
	public PlatformData m_iOS_960x640 = null;
	public PlatformData m_iOS_1024x768 = null;
	
	private PlatformData m_platform = null;
	private bool m_isSetup = false;
	
	private Vector3 m_defaultScale = Vector3.one;
	private Vector3 m_defaultPosition = Vector3.zero;
	
	public Vector3 localPosition
	{
		get
		{
			if (! m_isSetup) {
				Setup();
			}
			
			// With no active platform data, or no position override, this returns the local
			// position captured in Setup.
			if (m_platform == null || ! m_platform.m_overrideLocalPosition) {
				return m_defaultPosition;
			}
			return m_platform.m_localPosition;
		}
	}
	
	public Vector3 localScale
	{
		get
		{
			if (! m_isSetup) {
				Setup();
			}
			
			if (m_platform == null || ! m_platform.m_overrideLocalScale) {
				return m_defaultScale;
			}
			return m_platform.m_localScale;
		}
	}
	
	public static PlatformType GetPlatformType()
	{
		return PlatformType.Desktop;
	}
	
	public void Awake()
	{
		if (! m_isSetup) {
			Setup();
		}
	}
	
	public void OnDestroy()
	{
		m_desktop = null;
		m_iOS_480x320 = null;
		m_iOS_960x640 = null;
		m_iOS_1024x768 = null;
		m_platform = null;
	}
	
	private void Setup()
	{
		if (m_isSetup) {
			return;
		}
		m_isSetup = true;
		
		PlatformType platformType = GetPlatformType();
		
		m_platform = null;
		// Data whose m_active is false is ignored and leaves m_platform null; the selected data
		// object must be assigned, since its m_active is read directly.
		switch (platformType) {
			case PlatformType.Desktop:
				if (m_desktop.m_active) {
					m_platform = m_desktop;
				}
				break;
			case PlatformType.iOS_480x320:
				if (m_iOS_480x320.m_active) {
					m_platform = m_iOS_480x320;
				}
				break;
			case PlatformType.iOS_960x640:
				if (m_iOS_960x640.m_active) {
					m_platform = m_iOS_960x640;
				}
				break;
			case PlatformType.iOS_1024x768:
				if (m_iOS_1024x768.m_active) {
					m_platform = m_iOS_1024x768;
				}
				break;
		}
		
		if (m_platform != null) {
			if (m_platform.m_overrideLocalScale) {
				transform.localScale = m_platform.m_localScale;
			}
			if (m_platform.m_overrideLocalPosition) {
				transform.localPosition = m_platform.m_localPosition;
			}
		}
		
		// These are read after the overrides are applied, so they equal any override, and
		// otherwise the transform's values as they were.
		m_defaultScale = transform.localScale;
		m_defaultPosition = transform.localPosition;
	}
}
