/*
 * An abstract window base for micro-games. Subclasses implement ShowMicroGame for a station and an
 * optional customer, and can pop tutorial panels into view with a punch-scale effect.
 */
using UnityEngine;

[System.Serializable]
public abstract class BaseMicroGame : Window
{
	public enum MicroGameType
	{
		Flight = 0,
		Slush,
		Flip,
		Photograph,
		SightSeeing,
		Dance,
		Date,
		Hotel,
		Activities,
		/// <summary>
		/// Kept last, so its value equals the number of types before it, 9.
		/// </summary>
		Num,
	}

	public GameObject m_tutorialRoot;
	public GameObject[] m_tutorialInfoPanels;

	protected bool m_tutorialActive;

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_tutorialActive = false;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_tutorialRoot = null;
		m_tutorialInfoPanels = null;
	}

	public abstract void ShowMicroGame(Station station, Customer customer);
	#endregion

	protected void ShowTutorialWindow(GameObject window)
	{
		window.gameObject.SetActiveRecursively(true);

		Vector3 finalScale = Vector3.one;
		Platform platform = window.gameObject.GetComponent<Platform>();
		if (platform != null)
		{
			finalScale = platform.localScale;
		}
		// Resets the scale to the Platform's scale, or to one, before punching, so repeated shows
		// do not stack the effect. The punch ignores time scale, so it still plays while the game
		// is paused.
		window.transform.localScale = finalScale;

		iTween.PunchScale(window.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "z", 0.5f, "time", 0.75f, "ignoretimescale", true));
	}
}
