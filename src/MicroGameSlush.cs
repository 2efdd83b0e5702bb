using UnityEngine;

/// <summary>
/// The slush micro-game, opened by BeachDrinkMakerStation. The first tap on the pour button starts
/// the slush flowing into the cup, the second stops it. Stopping between the lines on the cup is a
/// Like, stopping short is Neutral, and past the top line or over the brim is a Dislike.
/// </summary>
public class MicroGameSlush : MicroGame
{
	public UIButton m_pourButton;
	/// <summary>
	/// The slush in the cup, scaled on y by the fill level (0 empty, 1 full to the brim).
	/// </summary>
	public PackedSprite m_fillSprite;

	/// <summary>
	/// Seconds to fill an empty cup to the brim.
	/// </summary>
	public float m_fillTime = 2.0f;
	public float m_minGoodFill = 0.8f;
	public float m_maxGoodFill = 0.95f;

	private float m_fill;
	private bool m_pouring;

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_pourButton.SetInputDelegate(ButtonInputDelegate);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_pourButton = null;
		m_fillSprite = null;
	}

	public override void ShowMicroGame(Station station, Customer customer)
	{
		base.ShowMicroGame(station, customer);

		m_pouring = false;
		SetFill(0.0f);
	}

	public override void Update()
	{
		base.Update();

		if (m_state == State.PlayingGame && m_pouring)
		{
			SetFill(m_fill + Time.deltaTime / m_fillTime);
			// A full cup spills over and stops the pour.
			if (m_fill >= 1.0f)
			{
				SetFill(1.0f);
				StopPouring();
			}
		}
	}
	#endregion

	private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == m_pourButton && m_state == State.PlayingGame)
		{
			if (m_pouring)
			{
				StopPouring();
			}
			else
			{
				m_pouring = true;
			}
		}
	}

	private void StopPouring()
	{
		m_pouring = false;

		if (m_fill > m_maxGoodFill)
		{
			m_finalResult = Customer.EmotionType.Dislike;
		}
		else if (m_fill >= m_minGoodFill)
		{
			m_finalResult = Customer.EmotionType.Like;
		}
		else
		{
			m_finalResult = Customer.EmotionType.Neutral;
		}

		CloseMicroGame();
		StartMicroGameEffect(m_finalResult);
	}

	private void SetFill(float fill)
	{
		m_fill = fill;
		m_fillSprite.transform.localScale = new Vector3(1.0f, m_fill, 1.0f);
	}
}
