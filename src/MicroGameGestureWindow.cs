using UnityEngine;

/// <summary>
/// The beach mat's gesture micro-game: the player swipes each stroke in turn with the pointer
/// (sun lotion on the customer's back). BeachMatStation mirrors the strokes for a flipped customer.
/// All strokes right is a Like, none right a Dislike, some a Neutral; the result reaches the station
/// a second after the last stroke.
/// </summary>
public class MicroGameGestureWindow : BaseMicroGame
{
	public GestureControl[] m_gestureControls;

	private Station m_station;
	private bool m_playing;
	private float m_closeTimer;
	private int m_currentGesture;
	private int m_numCorrectGestures;
	private bool m_leftMouseDown;
	private Vector3 m_pressPosition;
	private Customer.EmotionType m_finalResult;

	#region Base
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_gestureControls = null;
		m_station = null;
	}

	public override void ShowMicroGame(Station station, Customer customer)
	{
		m_station = station;
		m_playing = true;
		m_closeTimer = 0.0f;
		m_currentGesture = 0;
		m_numCorrectGestures = 0;
		m_leftMouseDown = false;

		foreach (GestureControl gestureControl in m_gestureControls)
		{
			gestureControl.ResetGesture();
		}

		ShowWindow(true);
		DefaultShowWindowTransition();
	}

	public virtual void Update()
	{
		if (m_closeTimer > 0.0f)
		{
			m_closeTimer -= Time.deltaTime;
			if (m_closeTimer <= 0.0f)
			{
				m_station.FinishedMicroGameWithResult(m_finalResult);
				CloseWindow();
				DefaultCloseWindowTransition();
			}
			return;
		}

		if (!m_playing)
		{
			return;
		}

		if (!m_leftMouseDown && Input.GetMouseButtonDown(0))
		{
			m_leftMouseDown = true;
			m_pressPosition = Game.AspectUtility.MousePositionCentered;
		}
		else if (m_leftMouseDown && Input.GetMouseButtonUp(0))
		{
			m_leftMouseDown = false;
			GestureDone(m_pressPosition, Game.AspectUtility.MousePositionCentered);
		}
	}
	#endregion

	private void GestureDone(Vector3 from, Vector3 to)
	{
		GestureControl gestureControl = m_gestureControls[m_currentGesture];
		bool correct = gestureControl.IsSwipe(from, to);
		gestureControl.FinishGesture(correct);
		if (correct)
		{
			++m_numCorrectGestures;
		}

		++m_currentGesture;
		if (m_currentGesture < m_gestureControls.Length)
		{
			return;
		}

		if (m_numCorrectGestures == m_gestureControls.Length)
		{
			m_finalResult = Customer.EmotionType.Like;
		}
		else if (m_numCorrectGestures == 0)
		{
			m_finalResult = Customer.EmotionType.Dislike;
		}
		else
		{
			m_finalResult = Customer.EmotionType.Neutral;
		}

		m_playing = false;
		// One second of scaled time before the result reaches the station, as MicroGame does.
		m_closeTimer = 1.0f;
	}
}
