/*
 * Tracks the endless-mode HUD state (money earned, customers served, lives left and an
 * elapsed-time clock) and keeps its labels and icons in step. The clock advances only while
 * ClockEnabled is set and at least one life remains, so TimeInSeconds freezes once the last life
 * is lost. EndlessTallyScreen reads that time and MoneyEarned when showing results. Outside
 * endless mode the bar hides itself in Awake.
 */
using UnityEngine;

public class EndlessTopInterfaceBar : Window
{
    private const int MAX_LIVES = 3;

    public GameObject m_loseLifeTrailPrefab;
	
    public UIButton m_menuButton;
    public BMTextMesh m_moneyVariable;
    
    public PackedSprite [] m_lifeSprites;

	public PackedSprite m_clockSprite;
	public BMTextMesh m_clockLabel;
	
    /// <summary>
    /// Counted down from MAX_LIVES by LoseLife and never taken below zero.
    /// </summary>
    private int m_numLivesRemaining = MAX_LIVES;
    private int m_money;
    private int m_customersServed;
	private Vector3 m_clockSpriteStartPosition;
	private Vector3 m_clockSpriteEndPosition;
    private float m_timeInSeconds;
	
	private bool m_clockEnabled;
	
	public int MoneyEarned { get { return m_money; } }
	public int CustomersServed { get { return m_customersServed; } }
    public int NumLivesRemaining { get { return m_numLivesRemaining; } }
    public float TimeInSeconds { get { return m_timeInSeconds; } }
	
	public bool ClockEnabled
	{
		get { return m_clockEnabled; }
		set { m_clockEnabled = value; }
	}
	
    public override void Awake()
    {
        base.Awake();

        m_numLivesRemaining = MAX_LIVES;
		
		// Life sprites start hidden; LoseLife reveals one per lost life, so visible icons mark
		// lives already lost.
		foreach (PackedSprite sprite in m_lifeSprites)
		{
			sprite.gameObject.SetActiveRecursively(false);
		}

        m_menuButton.SetInputDelegate(ButtonInputDelegate);
		
		m_clockEnabled = false;
        m_timeInSeconds = 0.0f;
		m_money = 0;
		m_moneyVariable.Text = "$0";
		m_customersServed = 0;
		m_clockSprite.gameObject.SetActiveRecursively(false);
		// The clock slides in from 100 units above its placed position, which is kept as the end
		// point.
		m_clockSpriteStartPosition = m_clockSprite.transform.localPosition + new Vector3(0.0f, 100.0f, 0.0f);
		m_clockSpriteEndPosition = m_clockSprite.transform.localPosition;
		
		// Only in endless mode does the bar register with the interface manager and take focus.
		if (Game.GameModeType == Global.GameModeType.Endless)
		{
            InterfaceManager.Instance.AddGameObject(gameObject);
            InterfaceManager.Instance.PushFocus(gameObject);
		}
		else
		{
            gameObject.SetActiveRecursively(false);
		}
    }	
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        m_menuButton = null;
        m_moneyVariable = null;
    }

    public void Update()
    {
        if (m_clockEnabled)
        {
            // Time stops accumulating once lives reach zero, though the label keeps refreshing
            // while the clock is enabled.
            if (m_numLivesRemaining > 0)
            {
                m_timeInSeconds += Time.deltaTime;
            }
            m_clockLabel.Text = Global.ToTimeString(m_timeInSeconds);
        }
    }

    void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
    {
        if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (pointerInfo.targetObj == m_menuButton)
            {
                AudioManager.Instance.PlayDefaultButtonClick();

                Screen currentScreen = ScreenManager.Instance.CurrentScreen;
                // The menu opens only when the current screen is an EndlessScreen; on other
                // screens the tap just plays the click sound.
                if (currentScreen != null && 
					currentScreen is EndlessScreen)
                {
                    // show the main menu
                    ((EndlessScreen) currentScreen).InGameRoot.m_inGameMainMenu.ShowWindow(true);
                }
            }
        }
    }
	
	public void ShowClock(bool value)
	{
		// Showing snaps the clock above its spot and springs it into place over 0.5 s; hiding
		// moves it back up linearly but leaves it active.
		if (value)
		{
			m_clockSprite.gameObject.SetActiveRecursively(true);
			m_clockSprite.gameObject.transform.localPosition = m_clockSpriteStartPosition;
			iTween.MoveTo(m_clockSprite.gameObject,
						  iTween.Hash("x", m_clockSpriteEndPosition.x, "y", m_clockSpriteEndPosition.y, "z", m_clockSpriteEndPosition.z,
							"islocal", true,
							"time", 0.5f, 
							"easetype", iTween.EaseType.spring));  
		}
		else
		{
			iTween.MoveTo(m_clockSprite.gameObject,
						  iTween.Hash("x", m_clockSpriteStartPosition.x, "y", m_clockSpriteStartPosition.y, "z", m_clockSpriteStartPosition.z,
							"islocal", true,
							"time", 0.5f, 
							"easetype", iTween.EaseType.linear));  
		}
	}
	
    public void AddToScore(int value)
    {
        m_money += value;
		
		m_moneyVariable.Text = Global.ToMoneyString(m_money);

		// punch forward scale of money label
		iTween.ScaleTo(m_moneyVariable.gameObject,
			iTween.Hash("x", 1.25f, "y", 1.25f, "z", 1.0f,
						"time", 0.15f, 
						"easetype", iTween.EaseType.easeOutCubic));
		iTween.ScaleTo(m_moneyVariable.gameObject,
			iTween.Hash("x", 1.00f, "y", 1.00f, "z", 1.0f,
						"time", 0.25f, 
						"delay", 0.15f,
						"easetype", iTween.EaseType.easeInCubic));		
    }
	
	public void AddCustomerServed()
	{
		m_customersServed += 1;
	}
    
    public void AddToExcitement(int value, GameObject fromGameObject)
    {
    }

    public void LoseLife(GameObject fromGameObject)
    {
        if (m_numLivesRemaining <= 0)
        {
            return;
        }

        m_numLivesRemaining--;

        // Picks the icon for the life just lost: with 3 sprites, going from 3 to 2 lives gives
        // index 1 and sprite 0, and losing the last life gives sprite 2.
        int index = m_lifeSprites.Length - m_numLivesRemaining;

        Vector3 endPosition = m_lifeSprites[index - 1].transform.position;
        BaseGameScreen gameScreen = (BaseGameScreen) ScreenManager.Instance.CurrentScreen;
        gameScreen.AddParticleTrail(m_loseLifeTrailPrefab,
                                    fromGameObject.transform.position,
                                    endPosition,
                                    transform,
                                    2.5f);
        // The icon is activated after a 2.5 delay, the same value passed to the particle trail
        // above.
        gameScreen.SetActiveRecursivelyWithDelay(m_lifeSprites[index - 1].gameObject, 2.5f, true);
    }
}
