using UnityEngine;

/// <summary>
/// Top bar of a day in the agency (career and tutorial): money earned, customers served,
/// excitement, lives and the day clock, and the Menu button that opens the in-game main menu.
/// In endless mode, which has its own bar, it deactivates itself in Awake.
/// </summary>
public class InGameTopInterfaceBar : Window
{
	private const int MAX_LIVES = 3;

	public GameObject m_loseLifeTrailPrefab;

	public UIButton m_menuButton;
	public BMTextMesh m_moneyVariable;
	public BMTextMesh m_customersServedVariable;

	// Excitement fills this bar; a full bar is m_maxExcitement.
	public ProgressBarAdvanced m_excitementBar;
	public int m_maxExcitement = 100;

	public PackedSprite[] m_lifeSprites;

	// The clock shows the part of the day left.
	public PackedSprite m_clockSprite;
	public ProgressBarAdvanced m_clockBar;

	private int m_numLivesRemaining = MAX_LIVES;
	private int m_money;
	private int m_customersServed;
	private int m_excitement;
	private bool m_clockShown;
	private Vector3 m_clockSpriteStartPosition;
	private Vector3 m_clockSpriteEndPosition;

	#region Initialization
	public override void Awake()
	{
		base.Awake();

		m_numLivesRemaining = MAX_LIVES;

		// The life sprites start hidden. LoseLife reveals one for each life lost.
		foreach (PackedSprite sprite in m_lifeSprites)
		{
			sprite.gameObject.SetActiveRecursively(false);
		}

		m_menuButton.SetInputDelegate(ButtonInputDelegate);

		m_money = 0;
		m_moneyVariable.Text = Global.ToMoneyString(0);
		m_customersServed = 0;
		m_customersServedVariable.Text = Global.ToNumberString(0);
		m_excitement = 0;
		m_excitementBar.SetValue(0.0f, 0.0f, false);

		m_clockShown = false;
		m_clockSprite.gameObject.SetActiveRecursively(false);
		// The clock slides in from 100 units above its placed position.
		m_clockSpriteStartPosition = m_clockSprite.transform.localPosition + new Vector3(0.0f, 100.0f, 0.0f);
		m_clockSpriteEndPosition = m_clockSprite.transform.localPosition;

		if (Game.GameModeType != Global.GameModeType.Endless)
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

		m_loseLifeTrailPrefab = null;
		m_menuButton = null;
		m_moneyVariable = null;
		m_customersServedVariable = null;
		m_excitementBar = null;
		m_lifeSprites = null;
		m_clockSprite = null;
		m_clockBar = null;
	}
	#endregion

	public void Update()
	{
		if (m_clockShown)
		{
			m_clockBar.SetValue(DayManager.TimeRemainingFactor, 0.0f, false);
		}
	}

	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (pointerInfo.targetObj == m_menuButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();

				InGameScreen inGameScreen = ScreenManager.Instance.CurrentScreen as InGameScreen;
				if (inGameScreen != null)
				{
					inGameScreen.InGameRoot.m_inGameMainMenu.ShowWindow(true);
				}
			}
		}
	}

	public void ShowClock(bool show)
	{
		m_clockShown = show;
		if (show)
		{
			m_clockSprite.gameObject.SetActiveRecursively(true);
			m_clockSprite.transform.localPosition = m_clockSpriteStartPosition;
			iTween.MoveTo(m_clockSprite.gameObject, iTween.Hash(
				"x", m_clockSpriteEndPosition.x, "y", m_clockSpriteEndPosition.y, "z", m_clockSpriteEndPosition.z,
				"islocal", true, "time", 0.5f, "easetype", iTween.EaseType.spring));
		}
		else
		{
			iTween.MoveTo(m_clockSprite.gameObject, iTween.Hash(
				"x", m_clockSpriteStartPosition.x, "y", m_clockSpriteStartPosition.y, "z", m_clockSpriteStartPosition.z,
				"islocal", true, "time", 0.5f, "easetype", iTween.EaseType.linear));
		}
	}

	public void AddToScore(int value)
	{
		m_money += value;
		m_moneyVariable.Text = Global.ToMoneyString(m_money);

		// Punches the money label up and back.
		iTween.ScaleTo(m_moneyVariable.gameObject, iTween.Hash("x", 1.25f, "y", 1.25f, "z", 1.0f,
			"time", 0.15f, "easetype", iTween.EaseType.easeOutCubic));
		iTween.ScaleTo(m_moneyVariable.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "z", 1.0f,
			"time", 0.25f, "delay", 0.15f, "easetype", iTween.EaseType.easeInCubic));
	}

	public void AddCustomerServed()
	{
		m_customersServed += 1;
		m_customersServedVariable.Text = Global.ToNumberString(m_customersServed);
	}

	/// <summary>
	/// value may be negative (hearts lost); the excitement never drops below zero.
	/// </summary>
	public void AddToExcitement(int value, GameObject fromGameObject)
	{
		m_excitement = Mathf.Max(0, m_excitement + value);
		m_excitementBar.SetValue((float)m_excitement / m_maxExcitement, 0.0f, true);
	}

	/// <summary>
	/// Losses at zero lives are ignored. Each loss sends a trail from the lost customer to the
	/// next life sprite, which shows as the trail arrives.
	/// </summary>
	public void LoseLife(GameObject fromGameObject)
	{
		if (m_numLivesRemaining <= 0)
		{
			return;
		}

		m_numLivesRemaining--;

		// The first loss reveals sprite 0, the third sprite 2.
		int index = m_lifeSprites.Length - m_numLivesRemaining - 1;

		BaseGameScreen gameScreen = (BaseGameScreen)ScreenManager.Instance.CurrentScreen;
		gameScreen.AddParticleTrail(m_loseLifeTrailPrefab, fromGameObject.transform.position,
			m_lifeSprites[index].transform.position, transform, 2.5f);
		gameScreen.SetActiveRecursivelyWithDelay(m_lifeSprites[index].gameObject, 2.5f, true);
	}

	#region Properties
	public int NumLivesRemaining
	{
		get { return m_numLivesRemaining; }
	}

	public int MoneyEarned
	{
		get { return m_money; }
	}

	public int CustomersServed
	{
		get { return m_customersServed; }
	}

	public int Excitement
	{
		get { return m_excitement; }
	}
	#endregion
}
