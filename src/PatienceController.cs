/*
 * Tracks a customer's patience as a count of hearts, up to MAX_HEARTS, drained by a timer. Each
 * time m_patienceTimer runs out, one heart is lost and the timer refills to m_patienceDuration.
 * Update fades the sprite, counts down only while the sprite is fully faded in, picks the sprite
 * frame from hearts and frozen hearts, and shows a pulsing warning on the customer's balloon. Any
 * frozen heart halves the drain rate. Heart changes also play effects and feed the in-game
 * excitement bar.
 */
using UnityEngine;

public class PatienceController : Base
{
	public enum State
	{
		FadedOut,
		FadingIn,
		FadedIn,
		FadingOut
	}
	
	/// <summary>
	/// These multiply the countdown rate. Beginner's 0 stops the timer, so no heart is lost to
	/// time, while Expert drains 1.55 seconds per second.
	/// </summary>
	public const float BEGINNER_TIME_MULTIPLIER = 0f;
	public const float CASUAL_TIME_MULTIPLIER = 1f;
	public const float EXPERT_TIME_MULTIPLIER = 1.55f;
	public const int MAX_HEARTS = 5;
	public const float WARNING_TIME = 10f;

	private Customer m_customer = null;
	private int m_numHeartsRemaining = MAX_HEARTS;
	private int m_numFrozenHeartsGiven = 0; // Can only have as many frozen hearts as there are total hearts.
	private float m_patienceTimer = WARNING_TIME;
	private float m_patienceDuration = WARNING_TIME;
	private PackedSprite m_sprite = null;
	private State m_state;
	private float m_fadeT;
	private Color m_color;
	private Color m_startColor;
	private Color m_endColor;
	private int m_currentFrame;
	private bool m_showingWarning = false;
	private bool m_addedInitialExcitement = false;
	
	public EffectGroup m_heartLoseEffectGroup = null;
	public EffectGroup m_heartGainEffectGroup = null;
	
	/// <summary>
	/// True once the timer is under half of WARNING_TIME, that is below 5 seconds.
	/// </summary>
	public bool LowPatienceWarning
	{
		get { return m_patienceTimer < (WARNING_TIME / 2); }
	}
	
	public int HeartsRemaining
	{
		get { return m_numHeartsRemaining; }
	}
	
	public Customer Customer
	{
		get { return m_customer; }
		set { m_customer = value; }
	}
	
	public override void Awake()
	{
		base.Awake();
		
		m_sprite = base.gameObject.GetComponent<PackedSprite>();
		m_color = m_startColor = new Color(1f, 1f, 1f, 0f);
		m_endColor = new Color(1f, 1f, 1f, 1f);
		
		m_currentFrame = -1;
		
		m_state = State.FadedOut;
		m_fadeT = 0f;
		m_color = m_startColor;
		m_showingWarning = false;
		m_addedInitialExcitement = false;
		
		m_numFrozenHeartsGiven = 0;
		
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_customer = null;
		m_sprite = null;
		m_heartLoseEffectGroup = null;
		m_heartGainEffectGroup = null;
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// Returns the controller to a hidden FadedOut state for reuse; hearts and the timer are left
	/// to SetNumHeartsRemaining and SetPatienceDuration. The scales are restored here only when the
	/// warning is up, since Update restores them itself when it hides the warning.
	/// </summary>
	public void ObjectPoolReset()
	{
		m_currentFrame = -1;
		
		m_state = State.FadedOut;
		m_fadeT = 0f;
		m_color = m_startColor;
		if (m_showingWarning) {
			m_customer.BalloonController.WarningSprite.transform.localScale = m_defaultLocalScale;
			transform.localScale = m_defaultLocalScale;
		}
		m_showingWarning = false;
		m_addedInitialExcitement = false;
		
		m_numFrozenHeartsGiven = 0;
		
		gameObject.SetActiveRecursively(false);
	}
	
	public void Update()
	{
		float timeToCount = 1.0f;
		Global.DifficultyType difficultyType = ProfileManager.Instance.CurrentPlayerProfile.Difficulty;
		switch (m_state) {
			case State.FadingIn:
				// At 5 per second a fade takes 0.2 seconds; clamping keeps the lerp from
				// overshooting.
				m_fadeT += Time.deltaTime * 5f;
				
				if (m_fadeT > 1f) {
					m_fadeT = 1f;
				}
				
				m_color = Color.Lerp(m_startColor, m_endColor, m_fadeT);
				m_sprite.SetColor(m_color);
				
				if (m_fadeT >= 1f) {
					m_state = State.FadedIn;
				}
				break;
				
			case State.FadingOut:
				m_fadeT -= Time.deltaTime * 5f;
				
				if (m_fadeT < 0f) {
					m_fadeT = 0f;
				}
				
				m_color = Color.Lerp(m_startColor, m_endColor, m_fadeT);
				m_sprite.SetColor(m_color);
				
				if (m_fadeT <= 0f) {
					// Deactivating the object stops further Update calls until Show reactivates
					// it.
					gameObject.SetActiveRecursively(false);
					m_state = State.FadedOut;
				}
				break;
		}
		
		// Read before LoseHearts can change it, so the drain rate and the frame in this call both
		// use the frozen count from the start of the call.
		int numFrozenHeartsGiven = m_numFrozenHeartsGiven;
		
		// Patience runs while no interface window has focus, and always in Endless mode.
		if (! InterfaceManager.DoesWindowAlreadyHaveFocus || Game.GameModeType == Global.GameModeType.Endless) {
			
			// Do not decrement patience while in story tutorial or if no hearts remain
			if (Game.GameModeType != Global.GameModeType.CareerTutorial && m_state == State.FadedIn  && m_numHeartsRemaining > 0) {
				
				if (numFrozenHeartsGiven > 0) {
					timeToCount = 0.5f;
				}
				else {
					timeToCount = 1.0f;
				}
	
				// Endless mode takes its rate from the current EndlessScreen's GameModeEndless
				// instead of the difficulty setting; if that screen is not current, the rate stays
				// at 1 or 0.5.
				if (Game.GameModeType == Global.GameModeType.Endless) {
					Screen screen = ScreenManager.Instance.CurrentScreen;
					if (screen != null && screen is EndlessScreen) {
						GameModeEndless endless = (GameModeEndless)screen.GameMode;
						if (endless != null) {
							timeToCount *= endless.PatienceMultiplier;
						}
					}
				}
				else {
					switch (difficultyType) {
	                    case Global.DifficultyType.Beginner:
	                        timeToCount *= PatienceController.BEGINNER_TIME_MULTIPLIER;
	                        break;
	                    default:
	                        timeToCount *= PatienceController.CASUAL_TIME_MULTIPLIER;
	                        break;
	                    case Global.DifficultyType.Expert:
	                        timeToCount *= PatienceController.EXPERT_TIME_MULTIPLIER;
	                        break;
					}
				}

				// Example: with a duration of 10 on Expert and one frozen heart, the timer drains
				// 0.5 × 1.55 = 0.775 per second, so that heart lasts about 12.9 seconds.
				m_patienceTimer -= Time.deltaTime * timeToCount;
	
				if (m_patienceTimer <= 0) {
					// LoseHearts refills the timer, so at most one heart is lost per frame.
					LoseHearts (1);
				}
			}
		}
		
		// Frame index in animation 0: 3 hearts left and 1 frozen heart give (5 - 3) + 6 × 1 = 8.
		// The animation is restarted and paused only when the index changes.
		int frame = (PatienceController.MAX_HEARTS - m_numHeartsRemaining) + (6 * numFrozenHeartsGiven);

		if (frame != m_currentFrame) {
			m_currentFrame = frame;
			m_sprite.PlayAnim(0, m_currentFrame);
			m_sprite.PauseAnim();
		}
		
		if (m_showingWarning) {
			// The warning clears once the timer is above WARNING_TIME, or when this call's
			// computed rate is zero, as on Beginner.
			if (m_patienceTimer > WARNING_TIME || timeToCount <= 0) {
				m_customer.BalloonController.ShowWarning(false);
				m_customer.BalloonController.WarningSprite.transform.localScale = m_defaultLocalScale;
				transform.localScale = m_defaultLocalScale;
				m_showingWarning = false;
			}
		}
		else {
			if (m_patienceTimer < WARNING_TIME && timeToCount > 0) {
				m_customer.BalloonController.ShowWarning(true);
				m_showingWarning = true;
			}
		}
		
		if (m_showingWarning) {
			// pulse runs from 0 to 0.5, so the scale swings from the resting x scale up to 0.25
			// above it, following the static CharacterManager.WarningScalePhase.
			float pulse = (Mathf.Abs(Mathf.Sin(CharacterManager.WarningScalePhase * Mathf.PI) * 0.5f));
			float scale = m_defaultLocalScale.x + (pulse * 0.5f);
			m_customer.BalloonController.WarningSprite.transform.localScale = new Vector3(scale, scale, scale);
			transform.localScale = new Vector3(scale, scale, scale);
		}
	}
	
	public void SetNumHeartsRemaining(int numHearts)
	{
		m_numHeartsRemaining = numHearts;
	}
	
	public void SetPatienceDuration(float patienceDuration)
	{
		m_patienceTimer = m_patienceDuration = patienceDuration;
	}
	
	public void Show(Vector3 position)
	{
		gameObject.SetActiveRecursively(true);
		gameObject.transform.localPosition = position + new Vector3(0f, 0f, 15f);
		
		m_state = State.FadingIn;
	}
	
	public void Hide()
	{
		// A hidden controller is left alone; one still fading in turns around from its current
		// fade value.
		if (m_state != State.FadedOut) {
			m_state = State.FadingOut;
		}
	}
	
	public void GainHearts(int numToGain)
	{
		// At full hearts nothing happens: no effect and no excitement. Otherwise the count is
		// clamped to MAX_HEARTS, but excitement is added for the full numToGain, so 4 hearts plus
		// 3 gives 5 hearts and 3 excitement.
		if (m_numHeartsRemaining >= MAX_HEARTS) {
			return;
		}
		
		m_numHeartsRemaining += numToGain;

		if (m_numHeartsRemaining > MAX_HEARTS) {
			m_numHeartsRemaining = MAX_HEARTS;
		}
		
		// Cannot have more frozen hearts than hearts.
		if (m_numFrozenHeartsGiven > m_numHeartsRemaining) {
			m_numFrozenHeartsGiven = m_numHeartsRemaining;
		}
				
		m_patienceTimer = m_patienceDuration;
		
		if (m_heartGainEffectGroup != null) {
			ParticleSystemManager.Instance.Play(m_heartGainEffectGroup, new Vector3(0f, 0f, 5f), Quaternion.identity, m_customer.transform);
		}
		AddExcitement(numToGain);
	}
	
	public void GainHeartsOnly(int numToGain)
	{
		
		if (m_numHeartsRemaining >= MAX_HEARTS) {
			return;
		}
		
		m_numHeartsRemaining += numToGain;

		if (m_numHeartsRemaining > MAX_HEARTS) {
			m_numHeartsRemaining = MAX_HEARTS;
		}
		
		// Cannot have more frozen hearts than hearts.
		if (m_numFrozenHeartsGiven > m_numHeartsRemaining) {
			m_numFrozenHeartsGiven = m_numHeartsRemaining;
		}
				
		m_patienceTimer = m_patienceDuration;
		
	}
	
	public void LoseHearts(int numToLose)
	{
		// Only one frozen heart is removed per call, whatever numToLose is, and excitement is
		// removed for the full numToLose.
		if (m_numHeartsRemaining <= 0) {
			return;
		}
				
		m_numHeartsRemaining -= numToLose;
		
		if (m_numHeartsRemaining < 0) {
			m_numHeartsRemaining = 0;
		}
		
		if (m_numFrozenHeartsGiven > 0)
		{
			--m_numFrozenHeartsGiven;
		}
		
		// Cannot have more frozen hearts than hearts.
		if (m_numFrozenHeartsGiven > m_numHeartsRemaining) {
			m_numFrozenHeartsGiven = m_numHeartsRemaining;
		}
		
		m_patienceTimer = m_patienceDuration;
		
		if (m_heartLoseEffectGroup != null) {
			ParticleSystemManager.Instance.Play(m_heartLoseEffectGroup, new Vector3(0f, 0f, 5f), Quaternion.identity, m_customer.transform);
		}
		RemoveExcitement(numToLose);
	}
	
	public void ResetPatience()
	{
		m_patienceTimer = m_patienceDuration;
	}
	
	/// <summary>
	/// Adds the current heart count only once; Awake and ObjectPoolReset clear the flag again.
	/// </summary>
	public void AddInitialExcitement()
	{
		if (!m_addedInitialExcitement) {
			m_addedInitialExcitement = true;
			AddExcitement(m_numHeartsRemaining);
		}
	}
	
	public void AddExcitement(int value)
	{
		// Precondition: the current screen must be an InGameScreen, or the cast throws
		// InvalidCastException.
		InGameRoot root = ((InGameScreen)ScreenManager.Instance.CurrentScreen).InGameRoot;
		root.m_inGameTopInterfaceBar.AddToExcitement(value, this.gameObject);
	}
	
	public void RemoveExcitement(int value)
	{
		InGameRoot root = ((InGameScreen)ScreenManager.Instance.CurrentScreen).InGameRoot;
		root.m_inGameTopInterfaceBar.AddToExcitement(-value, this.gameObject);
	}
	
	public void AddFrozenHeart(int value)
	{
		m_numFrozenHeartsGiven += value;
		
		// Frozen hearts are capped at the hearts remaining: 2 hearts plus 3 frozen gives 2 frozen.
		if (m_numFrozenHeartsGiven > m_numHeartsRemaining) {
			m_numFrozenHeartsGiven = m_numHeartsRemaining;
		}
	}
	
	public void RemoveAllFrozenHearts()
	{
		m_numFrozenHeartsGiven = 0;
	}
}
