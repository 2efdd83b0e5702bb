using UnityEngine;

/// <summary>
/// Sits on the gui camera and keeps its view at the game's aspect (4:3), letterboxed or
/// pillarboxed and centred on the screen. Gives the pointer position relative to the screen
/// centre in the gui's units (pixels of the 1024x768 layout).
/// </summary>
public class AspectUtility : MonoBehaviour
{
	#region Member Variables
	public float m_wantedAspectRatio = 4.0f / 3.0f;
	public float m_referenceHeight = 768.0f;
	
	Rect m_viewRect = new Rect(0, 0, 1, 1);
	int m_lastScreenWidth;
	int m_lastScreenHeight;
	#endregion
	
	void Awake()
	{
		SetCameraRect();
	}
	
	void Update()
	{
		if (UnityEngine.Screen.width != m_lastScreenWidth || UnityEngine.Screen.height != m_lastScreenHeight)
		{
			SetCameraRect();
		}
	}
	
	/// <summary>
	/// Fits the wanted aspect into the screen: bars at the top and bottom on a narrower screen, at
	/// the sides on a wider one.
	/// </summary>
	void SetCameraRect()
	{
		m_lastScreenWidth = UnityEngine.Screen.width;
		m_lastScreenHeight = UnityEngine.Screen.height;
		
		float screenAspect = (float)m_lastScreenWidth / m_lastScreenHeight;
		float heightFraction = screenAspect / m_wantedAspectRatio;
		if (heightFraction < 1.0f)
		{
			m_viewRect = new Rect(0.0f, (1.0f - heightFraction) / 2.0f, 1.0f, heightFraction);
		}
		else
		{
			float widthFraction = 1.0f / heightFraction;
			m_viewRect = new Rect((1.0f - widthFraction) / 2.0f, 0.0f, widthFraction, 1.0f);
		}
		
		GetComponent<Camera>().rect = m_viewRect;
	}
	
	/// <summary>
	/// Input.mousePosition relative to the screen centre, scaled from screen pixels to the
	/// gui's units inside the aspect-corrected view.
	/// </summary>
	public Vector3 MousePositionCentered
	{
		get
		{
			Vector3 mousePosition = Input.mousePosition;
			float viewHeightInPixels = m_viewRect.height * UnityEngine.Screen.height;
			float scale = m_referenceHeight / viewHeightInPixels;
			return new Vector3((mousePosition.x - UnityEngine.Screen.width * 0.5f) * scale,
			                   (mousePosition.y - UnityEngine.Screen.height * 0.5f) * scale,
			                   0.0f);
		}
	}
}
