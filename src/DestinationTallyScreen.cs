/*
 * Shows the end-of-stage tally as a small state machine driven on real time. ShowWindow writes the
 * stage result to the profile, builds two TallyController counters from the top bar's totals,
 * starts the satisfaction count with a looping sound, hides the later pieces and pauses the game.
 * Update then walks TallyState in order: when the satisfaction count ends it stops the loop, waits
 * a quarter second, reveals and starts the customers-served count with a new loop, and once that
 * ends shows Continue. Continue closes the window and loads the world map.
 */
using UnityEngine;

/// <summary>
/// Popup shown at the end of a destination stage. It counts up the satisfaction earned, then the
/// customers served, advances the flight destination to its next stage in the profile, empties
/// its plane and adds the satisfaction to the location's.
/// </summary>
public class DestinationTallyScreen : Window
{
	/// <summary>
	/// Update moves through these in declaration order; Finished has no case, so it only keeps
	/// ticking the counters.
	/// </summary>
	private enum TallyState
	{
		TallySatisfaction = 0,
		ShowSatisfaction,
		TallyCustomersServed,
		Finished
	}

	public UIButton m_continueButton;

	public BMTextMesh m_satisfactionLabel;
	public BMTextMesh m_customersServedLabel;
	public AudioClip m_tallyAudioClip;

	private TallyState m_tallyState = TallyState.TallySatisfaction;
	private TallyController m_satisfactionTally;
	private TallyController m_customersServedTally;
	/// <summary>
	/// Seconds left in the current pause, counted down on real time; only ShowSatisfaction reads
	/// it.
	/// </summary>
	private float m_tallyTimer;
	/// <summary>
	/// The looping count sound, cleared by StopTallyLoop so at most one is held.
	/// </summary>
	private AudioSource m_tallyLoopAudioSource;

	private float m_lastRealTime;

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_continueButton.SetInputDelegate(ButtonInputDelegate);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_continueButton = null;
		m_satisfactionLabel = null;
		m_customersServedLabel = null;
		m_satisfactionTally = null;
		m_customersServedTally = null;
	}

	/// <summary>
	/// Runs on real time, as the game is paused while the tally is shown.
	/// </summary>
	public void Update()
	{
		// The counters exist only after ShowWindow, so nothing runs before the window is first
		// shown.
		if (m_satisfactionTally == null)
		{
			return;
		}

		float realTime = Time.realtimeSinceStartup;
		// For example, frames at 10.00 s and 10.02 s take 0.02 s off the timer.
		m_tallyTimer -= realTime - m_lastRealTime;
		m_lastRealTime = realTime;

		switch (m_tallyState)
		{
			case TallyState.TallySatisfaction:
				if (m_satisfactionTally.IsFinished)
				{
					StopTallyLoop();
					m_tallyState = TallyState.ShowSatisfaction;
					// Short pause between the two counts before the second label appears.
					m_tallyTimer = 0.25f;
				}
				break;

			case TallyState.ShowSatisfaction:
				if (m_tallyTimer <= 0.0f)
				{
					m_customersServedLabel.gameObject.SetActiveRecursively(true);
					m_customersServedTally.Start();
					m_tallyLoopAudioSource = AudioManager.Instance.PlayLooping(m_tallyAudioClip, transform, 1.0f, 1.0f);
					m_tallyState = TallyState.TallyCustomersServed;
				}
				break;

			case TallyState.TallyCustomersServed:
				if (m_customersServedTally.IsFinished)
				{
					StopTallyLoop();
					m_continueButton.gameObject.SetActiveRecursively(true);
					m_tallyState = TallyState.Finished;
				}
				break;
		}

		m_satisfactionTally.Update();
		m_customersServedTally.Update();
	}
	#endregion

	private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		// Only a tap on the Continue button itself leaves the screen.
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == m_continueButton)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			CloseWindow();
			ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.WorldMap);
		}
	}

	/// <summary>
	/// The profile is advanced and written here, before the count, so leaving early still keeps
	/// the progress.
	/// </summary>
	public override void ShowWindow(bool forceShowing = false)
	{
		base.ShowWindow(forceShowing);

		// Assumes the current screen is a DestinationScreen; the cast throws otherwise.
		DestinationTopInterfaceBar topInterfaceBar = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot.m_destinationTopInterfaceBar;

		ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
		ProfileManager.PlayerProfile.FlightData flightData = playerProfile.GetFlightData(Game.CurrentLocation, Game.CurrentFlightDestination);
		// With no record yet for this location and destination, one is created and added so the
		// increment below has something to act on.
		if (flightData == null)
		{
			flightData = new ProfileManager.PlayerProfile.FlightData();
			playerProfile.AddFlightData(Game.CurrentLocation, Game.CurrentFlightDestination, flightData);
		}
		flightData.m_stageNumber++;
		flightData.m_numPassengers = 0;
		RankManager.AddSatisfaction(topInterfaceBar.Satisfaction);
		ProfileManager.Instance.WriteProfiles();

		m_satisfactionTally = new TallyController(m_satisfactionLabel, 0.0f, topInterfaceBar.Satisfaction, 2.0f, TallyController.Format.Integer);
		m_customersServedTally = new TallyController(m_customersServedLabel, 0.0f, topInterfaceBar.CustomersServed, 2.0f, TallyController.Format.Integer);

		// Sets the real-time baseline so the first Update does not count time from before the
		// window opened.
		m_lastRealTime = Time.realtimeSinceStartup;
		m_tallyState = TallyState.TallySatisfaction;
		m_satisfactionTally.Start();
		m_tallyLoopAudioSource = AudioManager.Instance.PlayLooping(m_tallyAudioClip, transform, 1.0f, 1.0f);

		// Everything revealed later in the sequence starts hidden.
		m_customersServedLabel.gameObject.SetActiveRecursively(false);
		m_continueButton.gameObject.SetActiveRecursively(false);

		DefaultShowWindowTransition();

		// Pausing comes last, after every counter and sound is set up.
		Game.PauseGame();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();

		DefaultCloseWindowTransition();
	}

	private void StopTallyLoop()
	{
		// Calling this with no loop playing does nothing.
		if (m_tallyLoopAudioSource != null)
		{
			m_tallyLoopAudioSource.Stop();
			Destroy(m_tallyLoopAudioSource.gameObject);
			m_tallyLoopAudioSource = null;
		}
	}
}
