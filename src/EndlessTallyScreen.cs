/*
 * Shows the end-of-run results for endless mode and counts them up one after another. ShowWindow
 * reads the elapsed time and money from the top interface bar and derives the time score and the
 * total. It stores a new high score in the player's location data, posts the total to the
 * leaderboard, writes profiles and pauses the game. Update then steps through a state machine:
 * count time, show time score, count cash, show total, show high score, reveal continue. Short
 * pauses between the steps are measured in unscaled real time.
 */
using UnityEngine;
using Utils;

[System.Serializable]
public class EndlessTallyScreen : Window
{
	/// <summary>
	/// Stages of the results sequence, entered in declaration order by Update; Finished does
	/// nothing further.
	/// </summary>
	private enum TallyState
	{
		TallyTime = 0,
		ShowTimeScore,
		TallyCashBonus,
		ShowTotal,
		ShowHighScore,
		Finished
	}
	
    // data members
    public UIButton m_continueButton;
    public UIButton m_crystalButton;
	
    public BMTextMesh m_timeLabel;
    public BMTextMesh m_timeScoreLabel;
    public BMTextMesh m_cashBonusLabel;
    public BMTextMesh m_totalScoreLabel;
    public BMTextMesh m_highScoreLabel;
    public BMTextMesh m_highScoreHeader;
    public AudioClip m_tallyAudioClip;
    public AudioClip m_cashAudioClip;
	public GameObject m_cashOutEffectPrefab;

    private TallyState m_tallyState = TallyState.TallyTime;
    private TallyController m_timeTally;
    private TallyController m_cashBonusTally;
	/// <summary>
	/// Real-seconds countdown used for the 0.25 s pauses between stages.
	/// </summary>
	private float m_tallyTimer;

	private AudioSource m_tallyLoopAudioSource;
    private float m_currentSeconds;
    private int m_timeScore;
    private int m_totalScore;
    private int m_cashBonus;
    private int m_highScore;
    private int m_previousHighScore;

    private float m_lastRealTime;
    private float m_deltaTime;    // Time that passed since the last frame

    // member functions
    public override void Awake()
    {
        base.Awake();
        m_continueButton.SetInputDelegate(ButtonInputDelegate);
        m_crystalButton.SetInputDelegate(ButtonInputDelegate);
    }
	
    public override void OnDestroy()  // called when the gameobject is destroyed
    {
        base.OnDestroy();
        m_continueButton = null;
        m_crystalButton = null;
    }
	
    void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
    {
        // Only taps are handled: continue closes this window and loads the agency map screen,
        // while the crystal button plays the click sound alone.
        if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (pointerInfo.targetObj == m_continueButton)
            {
                AudioManager.Instance.PlayDefaultButtonClick();
                CloseWindow();
                ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.AgencyMap, false);
            }
            else if (pointerInfo.targetObj == m_crystalButton)
            {
                AudioManager.Instance.PlayDefaultButtonClick();
            }
        }
    }

    public override void ShowWindow(bool modal)
    {
        base.ShowWindow(modal);

        m_deltaTime = 0.0f;
        // Resetting the last real time here keeps the first Update from measuring the whole span
        // since the window was last shown.
        m_lastRealTime = Time.realtimeSinceStartup;

        ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
        // Assumes the current screen is an EndlessScreen; the cast throws otherwise.
        EndlessRoot endlessRoot = ((EndlessScreen) ScreenManager.Instance.CurrentScreen).EndlessRoot;
		ProfileManager.PlayerProfile.LocationData locationData = playerProfile.GetLocationData(Game.CurrentLocation);

        m_currentSeconds = endlessRoot.m_endlessTopInterfaceBar.TimeInSeconds;
        // Time score is hundredths of a second, truncated: 45.678 s gives 4567 points, and with
        // 320 cash the total becomes 4887.
        m_timeScore = (int) (m_currentSeconds * 100.0f);
        m_cashBonus = endlessRoot.m_endlessTopInterfaceBar.MoneyEarned;
        m_totalScore = m_timeScore + m_cashBonus;
        // Both fields start at the stored best; m_previousHighScore is kept so ShowTotal can tell
        // whether this run set a new record.
        m_previousHighScore = m_highScore = locationData.m_endlessModeHighScore;
        // Only a strictly higher total replaces the stored best; a tie leaves it unchanged and the
        // new-high-score header is not set.
        if (m_totalScore > m_highScore)
        {
            m_highScore = m_totalScore;
            locationData.m_endlessModeHighScore = m_highScore;
        }

        // Each tally gets its label, a start of 0, the run's value, 3.0 and a format; only the
        // time tally starts now, the cash one waits for ShowTimeScore.
        m_timeTally = new TallyController(m_timeLabel, 0.0f, m_currentSeconds, 3.0f, TallyController.Format.TimeSeconds);
        m_cashBonusTally = new TallyController(m_cashBonusLabel, 0.0f, m_cashBonus, 3.0f, TallyController.Format.Integer);
        
        m_tallyState = TallyState.TallyTime;
        m_timeTally.Start();
        m_tallyLoopAudioSource = AudioManager.Instance.PlayLooping(m_tallyAudioClip, transform, 1.0f, 1.0f);

        m_continueButton.gameObject.SetActiveRecursively(false);
        m_crystalButton.gameObject.SetActiveRecursively(false);
        m_timeScoreLabel.gameObject.SetActiveRecursively(false);
        m_cashBonusLabel.gameObject.SetActiveRecursively(false);
        m_totalScoreLabel.gameObject.SetActiveRecursively(false);
        m_highScoreLabel.gameObject.SetActiveRecursively(false);

        DefaultShowWindowTransition();
        
		// Update measures its own real elapsed time, so its stage pauses do not depend on Unity's
		// time scale.
		Game.PauseGame();       // pause the game
		
		LeaderboardManager.Instance.PostEndlessModeScoreForLocation(Game.CurrentLocation, m_totalScore);
		
		// Written after locationData may have been updated above, so any new record is included in
		// the write.
		ProfileManager.Instance.WriteProfiles();
    }
	
    public override void CloseWindow()
    {
        base.CloseWindow();
		
        DefaultCloseWindowTransition();
    }

    public void Update()
    {
        float realTime = Time.realtimeSinceStartup;
        m_deltaTime = realTime - m_lastRealTime;
        m_lastRealTime = realTime;

		// tally timer
		m_tallyTimer -= m_deltaTime;
		// Clamped at zero so it never drifts negative; each stage that needs a pause sets it back
		// to 0.25.
		if (m_tallyTimer < 0.0f)
		{
			m_tallyTimer = 0.0f;
		}

        switch (m_tallyState)
        {
            case TallyState.TallyTime :
                // When the time count-up completes, its loop sound is stopped and its GameObject
                // destroyed, then the time score appears and a 0.25 s pause begins.
                if (m_timeTally.IsFinished)
                {
					if (m_tallyLoopAudioSource != null)
					{
						m_tallyLoopAudioSource.Stop();
						Destroy(m_tallyLoopAudioSource.gameObject);
						m_tallyLoopAudioSource = null;
					}						
                    m_timeScoreLabel.Text = Global.ToNumberString(m_timeScore);
                    m_timeScoreLabel.gameObject.SetActiveRecursively(true);

                    m_tallyState = TallyState.ShowTimeScore;
					m_tallyTimer = 0.25f;
                }
                break;

            case TallyState.ShowTimeScore :				
				// After the pause, the cash count-up starts with a fresh loop sound and its label
				// becomes visible.
				if (m_tallyTimer <= 0.0f)
				{
					// start tallying cash bonus
					m_cashBonusTally.Start();
					m_tallyState = TallyState.TallyCashBonus;
					m_tallyLoopAudioSource = AudioManager.Instance.PlayLooping(m_tallyAudioClip, transform, 1.0f, 1.0f);
					m_cashBonusLabel.gameObject.SetActiveRecursively(true);
                }
                break;

            case TallyState.TallyCashBonus :
				// Mirrors the time stage: stop and destroy the loop sound, show the total, pause
				// 0.25 s.
				if (m_cashBonusTally.IsFinished)
                {
					if (m_tallyLoopAudioSource != null)
					{
						m_tallyLoopAudioSource.Stop();
						Destroy(m_tallyLoopAudioSource.gameObject);
						m_tallyLoopAudioSource = null;
					}
                    m_totalScoreLabel.Text = Global.ToNumberString(m_totalScore);
                    m_totalScoreLabel.gameObject.SetActiveRecursively(true);
					
					m_tallyState = TallyState.ShowTotal;
					m_tallyTimer = 0.25f;
                }
                break;

            case TallyState.ShowTotal :
				// Shows the best score, which already includes this run, plays the cash sound, and
				// changes the header text only when this run beat the previous best.
				if (m_tallyTimer <= 0.0f)
				{
                    m_highScoreLabel.Text = Global.ToNumberString(m_highScore);
					
					m_highScoreLabel.gameObject.SetActiveRecursively(true);
                    AudioManager.Instance.Play(m_cashAudioClip, transform);

                    if (m_highScore > m_previousHighScore)
                    {
                        m_highScoreHeader.Text = TextManager.Instance.GetText("STR_BODY_NEWHIGHSCORE");
                    }
					
                    m_tallyState = TallyState.ShowHighScore;
					m_tallyTimer = 0.25f;
                }
                break;
				
			case TallyState.ShowHighScore :
				if (m_tallyTimer <= 0.0f)
				{
					m_continueButton.gameObject.SetActiveRecursively(true);
                    iTween.PunchScale(m_continueButton.gameObject,
                        iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1.1f,
                        "time", 1.0f, 
                        "easetype", iTween.EaseType.easeInOutCubic,
                        "ignoretimescale", true));                    
					m_tallyState = TallyState.Finished;
				}
				break;

            case TallyState.Finished :
                break;
        }
				
        // update the tally
        m_timeTally.Update();
        m_cashBonusTally.Update();
    }
}
