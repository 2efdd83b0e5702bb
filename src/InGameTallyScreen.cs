using UnityEngine;

/// <summary>
/// End-of-day tally of a career day. On show it stores the day's money and excitement in the
/// location's data of the profile, then counts up the money and then the customers served (real
/// time, TallyController) and shows Continue, which closes it and opens the flight destination tally.
/// </summary>
public class InGameTallyScreen : Window
{
	private enum TallyState
	{
		TallyMoney,
		TallyCustomers,
		Finished
	}

	public UIButton m_continueButton;
	public BMTextMesh m_moneyLabel;
	public BMTextMesh m_customersLabel;
	public AudioClip m_tallyAudioClip;
	public float m_tallyTime = 2.0f;

	private TallyState m_tallyState = TallyState.Finished;
	private TallyController m_moneyTally;
	private TallyController m_customersTally;
	private AudioSource m_tallyLoopAudioSource;

	#region Initialization
	public override void Awake()
	{
		base.Awake();

		m_continueButton.SetInputDelegate(ButtonInputDelegate);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_continueButton = null;
		m_moneyLabel = null;
		m_customersLabel = null;
		m_tallyAudioClip = null;
		m_moneyTally = null;
		m_customersTally = null;
		m_tallyLoopAudioSource = null;
	}
	#endregion

	#region Showing and Closing
	public override void ShowWindow(bool forceShowing = false)
	{
		base.ShowWindow(forceShowing);

		InGameRoot inGameRoot = ((InGameScreen)ScreenManager.Instance.CurrentScreen).InGameRoot;
		int money = inGameRoot.m_inGameTopInterfaceBar.MoneyEarned;
		int customersServed = inGameRoot.m_inGameTopInterfaceBar.CustomersServed;

		// The money and the excitement are banked, and the location's next stage comes up, when
		// the tally opens, so leaving early keeps them.
		ProfileManager.PlayerProfile.LocationData locationData = ProfileManager.Instance.CurrentPlayerProfile.GetLocationData(Game.CurrentLocation);
		locationData.m_money += money;
		locationData.m_stageNumber++;
		RankManager.AddExcitement(inGameRoot.m_inGameTopInterfaceBar.Excitement);
		LeaderboardManager.Instance.PostMoneyEarnedAtLocation(Game.CurrentLocation, money);
		ProfileManager.Instance.WriteProfiles();

		m_moneyTally = new TallyController(m_moneyLabel, 0.0f, money, m_tallyTime, TallyController.Format.Money);
		m_customersTally = new TallyController(m_customersLabel, 0.0f, customersServed, m_tallyTime, TallyController.Format.Integer);

		m_tallyState = TallyState.TallyMoney;
		m_moneyTally.Start();
		m_tallyLoopAudioSource = AudioManager.Instance.PlayLooping(m_tallyAudioClip, transform, 1.0f, 1.0f);

		m_customersLabel.gameObject.SetActiveRecursively(false);
		m_continueButton.gameObject.SetActiveRecursively(false);

		DefaultShowWindowTransition();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();

		StopTallyAudio();
		DefaultCloseWindowTransition();
	}
	#endregion

	public void Update()
	{
		switch (m_tallyState)
		{
		case TallyState.TallyMoney:
			m_moneyTally.Update();
			if (m_moneyTally.IsFinished)
			{
				m_customersLabel.gameObject.SetActiveRecursively(true);
				m_customersTally.Start();
				m_tallyState = TallyState.TallyCustomers;
			}
			break;

		case TallyState.TallyCustomers:
			m_customersTally.Update();
			if (m_customersTally.IsFinished)
			{
				StopTallyAudio();
				m_continueButton.gameObject.SetActiveRecursively(true);
				m_tallyState = TallyState.Finished;
			}
			break;
		}
	}

	void StopTallyAudio()
	{
		if (m_tallyLoopAudioSource != null)
		{
			m_tallyLoopAudioSource.Stop();
			Destroy(m_tallyLoopAudioSource.gameObject);
			m_tallyLoopAudioSource = null;
		}
	}

	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == m_continueButton)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			CloseWindow();

			InGameRoot inGameRoot = ((InGameScreen)ScreenManager.Instance.CurrentScreen).InGameRoot;
			inGameRoot.m_inGameFlightDestinationTallyScreen.ShowWindow(true);
		}
	}
}
