using UnityEngine;

/// <summary>
/// The sightseeing stage's panorama micro-game. The player drags the panorama sideways with the
/// pointer; the customer likes one sight, dislikes one and does not mind the rest, and the
/// customer's expression shows what it thinks of the sight in view. Confirm takes the sight in
/// view (Neutral with none) as the result handed to the station.
/// </summary>
public class MicroGameSightSeeingPanorama : MicroGame
{
	/// <summary>
	/// The wide picture, a child of this window, moved on x when dragged.
	/// </summary>
	public Transform m_panoramaRoot;
	/// <summary>
	/// The sights, children of m_panoramaRoot.
	/// </summary>
	public Transform[] m_sights;
	/// <summary>
	/// A sight this near the window's centre is in view.
	/// </summary>
	public float m_viewRadius = 50.0f;
	public float m_minPanX = -500.0f;
	public float m_maxPanX = 500.0f;
	public Vector3 m_portraitPosition;

	private bool m_leftMouseDown;
	private float m_pressMouseX;
	private float m_pressPanX;

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_confirmButton.SetInputDelegate(ButtonInputDelegate);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_panoramaRoot = null;
		m_sights = null;
	}

	public override void ShowMicroGame(Station station, Customer customer)
	{
		base.ShowMicroGame(station, customer);

		ChoosePreferences(m_sights.Length, 1, 1);
		m_leftMouseDown = false;
		m_confirmButton.gameObject.SetActiveRecursively(false);

		if (customer != null && customer.m_microGamePortraitPrefab != null)
		{
			m_portrait = ObjectPoolManager.Instance.CreatePooled(customer.m_microGamePortraitPrefab).GetComponent<MicroGamePortrait>();
			m_portrait.transform.parent = transform;
			m_portrait.transform.localPosition = m_portraitPosition;
			m_portrait.transform.localScale = Vector3.one;
		}

		ShowExpression(SightInViewPreference());
	}

	public override void Update()
	{
		base.Update();

		if (m_state != State.PlayingGame)
		{
			return;
		}

		Vector3 mousePosition = Game.AspectUtility.MousePositionCentered;
		if (!m_leftMouseDown && Input.GetMouseButtonDown(0) && !UIManager.instance.MouseOverUIControl)
		{
			m_leftMouseDown = true;
			m_pressMouseX = mousePosition.x;
			m_pressPanX = m_panoramaRoot.localPosition.x;
		}
		else if (m_leftMouseDown)
		{
			// The pointer moves in screen units; the panorama in this window's scaled units.
			Vector3 panPosition = m_panoramaRoot.localPosition;
			panPosition.x = Mathf.Clamp(m_pressPanX + (mousePosition.x - m_pressMouseX) / transform.localScale.x, m_minPanX, m_maxPanX);
			m_panoramaRoot.localPosition = panPosition;

			ShowExpression(SightInViewPreference());

			if (Input.GetMouseButtonUp(0))
			{
				m_leftMouseDown = false;
				m_confirmButton.gameObject.SetActiveRecursively(true);
			}
		}
	}
	#endregion

	private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == m_confirmButton && m_state == State.PlayingGame)
		{
			ConfirmButtonPressed();
		}
	}

	public void ConfirmButtonPressed()
	{
		AudioManager.Instance.PlayDefaultButtonClick();
		m_confirmButton.gameObject.SetActiveRecursively(false);

		m_finalResult = SightInViewPreference();

		CloseMicroGame();
		StartMicroGameEffect(m_finalResult);
	}

	private Customer.EmotionType SightInViewPreference()
	{
		for (int i = 0; i < m_sights.Length; ++i)
		{
			if (Mathf.Abs(m_panoramaRoot.localPosition.x + m_sights[i].localPosition.x) <= m_viewRadius)
			{
				return m_choicePreference[i];
			}
		}
		return Customer.EmotionType.Neutral;
	}

	/// <summary>
	/// On the customer's portrait when there is one, else on the window's own bust.
	/// </summary>
	private void ShowExpression(Customer.EmotionType emotionType)
	{
		if (m_portrait != null)
		{
			m_portrait.ShowExpression(emotionType);
		}
		else if (m_expressionSprite != null)
		{
			m_expressionSprite.PlayAnim(0, (int)emotionType);
			m_expressionSprite.PauseAnim();
		}
	}
}
