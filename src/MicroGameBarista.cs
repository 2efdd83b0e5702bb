using UnityEngine;

/// <summary>
/// The barista micro-game, opened by BaristaStation. The customer wants one of the drinks, dislikes
/// one and does not mind the rest. Tapping a drink shows the customer's expression for it; Confirm
/// serves the chosen drink, and its preference is the result handed to the station.
/// </summary>
public class MicroGameBarista : MicroGame
{
	public UIButton[] m_drinkButtons;

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_confirmButton.SetInputDelegate(ButtonInputDelegate);
		foreach (UIButton drinkButton in m_drinkButtons)
		{
			drinkButton.SetInputDelegate(ButtonInputDelegate);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_drinkButtons = null;
	}

	public override void ShowMicroGame(Station station, Customer customer)
	{
		base.ShowMicroGame(station, customer);

		ChoosePreferences(m_drinkButtons.Length, 1, 1);

		m_confirmButton.gameObject.SetActiveRecursively(false);
		ShowExpression(Customer.EmotionType.Neutral);
	}
	#endregion

	private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		// Taps after Confirm are ignored, so the station hears one result only.
		if (pointerInfo.evt != POINTER_INFO.INPUT_EVENT.TAP || m_state != State.PlayingGame)
		{
			return;
		}

		if (pointerInfo.targetObj == m_confirmButton)
		{
			ConfirmButtonPressed();
			return;
		}

		for (int i = 0; i < m_drinkButtons.Length; ++i)
		{
			if (pointerInfo.targetObj == m_drinkButtons[i])
			{
				DrinkChosen(i);
			}
		}
	}

	private void DrinkChosen(int choice)
	{
		AudioManager.Instance.PlayDefaultButtonClick();

		m_currentChoice = choice;
		ShowExpression(m_choicePreference[choice]);

		m_confirmButton.gameObject.SetActiveRecursively(true);
	}

	public void ConfirmButtonPressed()
	{
		AudioManager.Instance.PlayDefaultButtonClick();
		m_confirmButton.gameObject.SetActiveRecursively(false);

		m_finalResult = m_choicePreference[m_currentChoice];

		CloseMicroGame();
		StartMicroGameEffect(m_finalResult);
	}

	/// <summary>
	/// Frame 0 Dislike, 1 Neutral, 2 Like: the order of Customer.EmotionType.
	/// </summary>
	private void ShowExpression(Customer.EmotionType emotionType)
	{
		m_expressionSprite.PlayAnim(0, (int)emotionType);
		m_expressionSprite.PauseAnim();
	}
}
