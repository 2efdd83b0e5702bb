using UnityEngine;

/// <summary>
/// Top bar of a destination stage: the satisfaction score, customers served and lost, the lives
/// left and the day clock. It is the base panel of the screen's focus stack.
/// </summary>
public class DestinationTopInterfaceBar : Window
{
	private const int MAX_LIVES = 3;

	public BMTextMesh m_satisfactionLabel;
	public BMTextMesh m_customersServedLabel;
	public BMTextMesh m_customersLostLabel;

	/// <summary>
	/// Hidden at the start; LoseLife reveals one for each life lost.
	/// </summary>
	public PackedSprite[] m_lifeSprites;

	public PackedSprite m_clockSprite;
	/// <summary>
	/// Turned a full circle over the day as the time remaining runs out.
	/// </summary>
	public Transform m_clockHand;

	private int m_numLivesRemaining;
	private int m_satisfaction;
	private int m_customersServed;
	private int m_customersLost;
	private bool m_clockShown;

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_numLivesRemaining = MAX_LIVES;
		m_satisfaction = 0;
		m_customersServed = 0;
		m_customersLost = 0;
		m_clockShown = false;

		foreach (PackedSprite sprite in m_lifeSprites)
		{
			sprite.gameObject.SetActiveRecursively(false);
		}
		m_clockSprite.gameObject.SetActiveRecursively(false);

		UpdateLabels();

		InterfaceManager.Instance.AddGameObject(gameObject);
		InterfaceManager.Instance.PushFocus(gameObject);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_satisfactionLabel = null;
		m_customersServedLabel = null;
		m_customersLostLabel = null;
		m_lifeSprites = null;
		m_clockSprite = null;
		m_clockHand = null;
	}

	public void Update()
	{
		if (m_clockShown)
		{
			m_clockHand.localRotation = Quaternion.Euler(0.0f, 0.0f, -360.0f * (1.0f - DayManager.TimeRemainingFactor));
		}
	}
	#endregion

	public void ShowClock(bool show)
	{
		m_clockShown = show;
		m_clockSprite.gameObject.SetActiveRecursively(show);
	}

	public void AddToSatisfaction(int value, GameObject fromGameObject)
	{
		m_satisfaction += value;
		UpdateLabels();
	}

	public void AddCustomerServed()
	{
		m_customersServed++;
		UpdateLabels();
	}

	/// <summary>
	/// A lost customer also costs a life.
	/// </summary>
	public void AddCustomerLost(GameObject fromGameObject)
	{
		m_customersLost++;
		UpdateLabels();

		LoseLife(fromGameObject);
	}

	public void LoseLife(GameObject fromGameObject)
	{
		// Losses at zero lives are ignored, which keeps the sprite index in range.
		if (m_numLivesRemaining <= 0)
		{
			return;
		}

		m_numLivesRemaining--;

		int index = MAX_LIVES - m_numLivesRemaining - 1;
		if (index < m_lifeSprites.Length)
		{
			m_lifeSprites[index].gameObject.SetActiveRecursively(true);
		}
	}

	private void UpdateLabels()
	{
		m_satisfactionLabel.Text = Global.ToNumberString(m_satisfaction);
		m_customersServedLabel.Text = Global.ToNumberString(m_customersServed);
		m_customersLostLabel.Text = Global.ToNumberString(m_customersLost);
	}

	#region Properties
	public int NumLivesRemaining
	{
		get { return m_numLivesRemaining; }
	}

	public int Satisfaction
	{
		get { return m_satisfaction; }
	}

	public int CustomersServed
	{
		get { return m_customersServed; }
	}
	#endregion
}
