/*
 * Base window for a customer micro-game at a station. ShowMicroGame resets the state and scales
 * the window in. CloseMicroGame starts a one-second delay, after which Update reports
 * m_finalResult (Neutral unless changed) to the station and closes the window. Closing scales the
 * window to zero, releases the UIManager input lock and returns the portrait to the object pool
 * once the tween ends. Helpers assign random like or dislike preferences to choices and animate a
 * result badge.
 */
using UnityEngine;

[System.Serializable]
public class MicroGame : BaseMicroGame
{
	protected const int MAX_CHOICES = 5;
	
	public BMTextMesh m_headerLabel;
	
	public UIButton m_confirmButton;
	public PackedSprite m_bustSprite;
	public PackedSprite m_expressionSprite;
	
	public GameObject m_resultBadgePrefab; 
	public Vector3 m_resultBadgePosition;

	public GameObject m_microGameLikeParticleSystemPrefab;

	protected Station m_station;
	
	protected float m_timer;
	
	protected enum State
	{
		PlayingGame,
		Closing,
		Closed,
	}
	protected State m_state;
	
	protected MicroGamePortrait m_portrait;
	protected PackedSprite m_resultBadge;
	
	protected int m_currentChoice = -1;
	
	protected int m_numChoices;
	protected Customer.EmotionType[] m_choicePreference;
	
	protected Customer.EmotionType m_finalResult;
	
	public override void Awake()
	{
		base.Awake();

		// The array has a fixed size; only the first m_numChoices entries get preferences, so
		// numChoices must not exceed MAX_CHOICES.
		m_choicePreference = new Customer.EmotionType[MAX_CHOICES];
		m_numChoices = 0;
		
		m_resultBadge = null;
		
		if(m_resultBadgePrefab != null)
		{
			// The badge is taken from the pool once per instance, parented to this window and kept
			// hidden until StartMicroGameEffect shows it.
			m_resultBadge = ObjectPoolManager.Instance.CreatePooled(m_resultBadgePrefab).GetComponent<PackedSprite>();
			m_resultBadge.transform.parent = transform;
			m_resultBadge.transform.localScale = Vector3.one;
			m_resultBadge.transform.localPosition = m_resultBadgePosition;
			
			m_resultBadge.gameObject.SetActiveRecursively(false);
		}
		
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_headerLabel = null;
		
		m_confirmButton = null;
		m_bustSprite = null;
		m_expressionSprite = null;
		m_resultBadgePrefab = null;
		m_microGameLikeParticleSystemPrefab = null;
			
		m_station = null;
		m_portrait = null;
		m_resultBadge = null;
		
		m_choicePreference = null;
	}
	
	public override void ShowMicroGame(Station station, Customer customer)
	{
		m_station = station;
		
		m_portrait = null;
		m_timer = 0.0f;
		m_state = State.PlayingGame;
		
		// -1 means no choice has been made yet.
		m_currentChoice = -1;
		
		m_finalResult = Customer.EmotionType.Neutral;
		
		ShowWindow(true);
		
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject,iTween.Hash ("x", m_defaultLocalScale.x, "y", m_defaultLocalScale.y, "z", m_defaultLocalScale.z, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuint));
		
		if(m_resultBadge != null)
		{
			m_resultBadge.gameObject.SetActiveRecursively(false);
		}
	}
	
	public virtual void CloseMicroGame()
	{
		// One second of delay, counted in scaled time, before the result is reported.
		m_timer = 1.0f;
		m_state = State.Closing;
	}
	
	public virtual void Update()
	{
		switch(m_state)
		{
		case State.PlayingGame:
			break;
		case State.Closing:
			m_timer -= Time.deltaTime;
			if(m_timer <= 0.0f)
			{
				// Setting Closed first means FinishedMicroGameWithResult and CloseWindow run only
				// once per close.
				m_state = State.Closed;
				m_station.FinishedMicroGameWithResult(m_finalResult);

				CloseWindow();
			}
			break;
		case State.Closed:
			break;
		}
	}
	
	public override void CloseWindow()
	{
		base.CloseWindow();
		iTween.ScaleTo(gameObject,iTween.Hash ("x", 0.0f, "y", 0.0f, "z", 0.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuint,"oncomplete","WindowClosed"));

		// Calls UnlockInput repeatedly until blockInput is false, so no input lock outlasts the
		// window.
		while(UIManager.instance.blockInput)
		{
			UIManager.instance.UnlockInput();
		}
	}
	
	public override void WindowClosed()
	{
		base.WindowClosed();
			
		if(m_portrait != null)
		{
			ObjectPoolManager.Instance.DestroyPooled(m_portrait.gameObject);
			m_portrait = null;
		}
	}

	protected void ChoosePreferences(int numChoices, int numLike, int numDislike)
	{
		m_numChoices = numChoices;
		for(int i=0; i<m_choicePreference.Length;++i)
		{
			m_choicePreference[i] = Customer.EmotionType.Neutral;
		}
		
		// Gives likes, then dislikes, to random still-neutral slots among the first m_numChoices,
		// retrying when a slot is taken. numLike + numDislike must not exceed m_numChoices, or a
		// loop never ends. For example, 4 choices with 1 like and 2 dislikes leaves one neutral
		// slot.
		int total = numLike;
		int randomIndex;
		while(total > 0)
		{
			randomIndex = Random.Range(0,m_numChoices);
			if(m_choicePreference[randomIndex] == Customer.EmotionType.Neutral)
			{
				m_choicePreference[randomIndex] = Customer.EmotionType.Like;
				total--;
			}
		}
		
		total = numDislike;
		while(total > 0)
		{
			randomIndex = Random.Range(0,m_numChoices);
			if(m_choicePreference[randomIndex] == Customer.EmotionType.Neutral)
			{
				m_choicePreference[randomIndex] = Customer.EmotionType.Dislike;
				total--;
			}
		}
	}
	
	protected void StartMicroGameEffect(Customer.EmotionType emotionType)
	{
		if(m_resultBadge == null)
		{
			return;
		}
		
		if(emotionType == Customer.EmotionType.Neutral)
		{
			m_resultBadge.gameObject.SetActiveRecursively(false);
		}
		else
		{
			m_resultBadge.gameObject.SetActiveRecursively(true);

			// The badge starts at alpha 0 and four times its size, then fades in and shrinks to
			// full size over 0.25 s.
			m_resultBadge.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
			m_resultBadge.transform.localScale = new Vector3(4.0f, 4.0f, 1.0f);
			
			iTween.ColorTo(m_resultBadge.gameObject, iTween.Hash("r", 0.5f , "g", 0.5f , "b", 0.5f , "a", 1.0f , "time", 0.25f, "easetype", iTween.EaseType.linear));
			iTween.ScaleTo(	m_resultBadge.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "z", 1.0f, "islocal", true, "time", 0.25f, "easetype", iTween.EaseType.linear));
			
			if(emotionType == Customer.EmotionType.Like)
			{
				// The second argument is 0 for like and 1 for dislike; PauseAnim right after keeps
				// the badge still instead of animating.
				m_resultBadge.PlayAnim(0,0);
				
				if(m_microGameLikeParticleSystemPrefab != null)
				{
					ParticleSystemManager.Instance.StartSystem(m_microGameLikeParticleSystemPrefab, transform.localPosition, Quaternion.identity, transform, 0.0f, 0.5f, 3320);
				}
			}
			else if(emotionType == Customer.EmotionType.Dislike)
			{
				m_resultBadge.PlayAnim(0,1);
			}
			
			m_resultBadge.PauseAnim();
		}
	}
}
