using UnityEngine;

/// <summary>
/// A satisfaction bar from 0 (lost) to 1 (fully satisfied) shown above its owner, a customer or a
/// food table. While shown and set to fill automatically, it fills over FillDuration seconds while
/// nobody it belongs to wants a service, and drains over DrainDuration seconds while someone waits
/// for one. It lives on a pooled prefab, so ObjectPoolReset puts it back to its spawn state.
/// </summary>
public class SatisfactionController : Base
{
	/// <summary>
	/// Scaled along x from 0 to 1 with the satisfaction.
	/// </summary>
	public Transform m_fillBar;

	private Prop m_owner;
	private float m_satisfaction = 0.5f;
	private bool m_fillAutomaticallyBasedOnDesiredService = true;
	private float m_fillDuration = 40.0f;
	private float m_drainDuration = 60.0f;

	#region Base
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_owner = null;
		m_fillBar = null;
	}

	public void Update()
	{
		if (m_fillAutomaticallyBasedOnDesiredService && m_owner != null)
		{
			if (IsOwnerWaitingForService())
			{
				if (m_drainDuration > 0.0f)
				{
					m_satisfaction = Mathf.Max(0.0f, m_satisfaction - Time.deltaTime / m_drainDuration);
				}
			}
			else if (m_fillDuration > 0.0f)
			{
				m_satisfaction = Mathf.Min(1.0f, m_satisfaction + Time.deltaTime / m_fillDuration);
			}
		}

		UpdateBar();
	}
	#endregion

	public void SetSatisfaction(float satisfaction)
	{
		m_satisfaction = satisfaction;
		UpdateBar();
	}

	/// <summary>
	/// Hands a reward for this bar's customer to the destination's satisfaction score.
	/// </summary>
	public void GainSatisfaction(int amount, Customer customer)
	{
		DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
		destinationRoot.m_destinationTopInterfaceBar.AddToSatisfaction(amount, (customer != null) ? customer.gameObject : gameObject);
	}

	public void Show()
	{
		gameObject.SetActiveRecursively(true);
		UpdateBar();
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// A table's bar stays with the table rather than with the pooled customer that last sat
	/// there, so only a customer's own bar is reset.
	/// </summary>
	public void ObjectPoolReset()
	{
		if (m_owner is Station)
		{
			return;
		}

		m_satisfaction = 0.5f;
		m_fillAutomaticallyBasedOnDesiredService = true;
		Hide();
	}

	/// <summary>
	/// A customer waits while it wants any service or to be moved to another station; a table
	/// while any customer seated at it wants a service.
	/// </summary>
	private bool IsOwnerWaitingForService()
	{
		if (m_owner is Customer)
		{
			return ((Customer)m_owner).DesiredService != ServicesManager.ServiceType.None || ((Customer)m_owner).WaitingToMoveToAnotherStation;
		}

		if (m_owner is Station)
		{
			foreach (Character character in ((Station)m_owner).CustomerOccupants)
			{
				if (character is Customer && ((Customer)character).DesiredService != ServicesManager.ServiceType.None)
				{
					return true;
				}
			}
		}

		return false;
	}

	private void UpdateBar()
	{
		if (m_fillBar != null)
		{
			Vector3 scale = m_fillBar.localScale;
			m_fillBar.localScale = new Vector3(Mathf.Clamp01(m_satisfaction), scale.y, scale.z);
		}
	}

	#region Properties
	public Prop Owner
	{
		get { return m_owner; }
		set { m_owner = value; }
	}

	public float Satisfaction
	{
		get { return m_satisfaction; }
		set { m_satisfaction = value; UpdateBar(); }
	}

	public bool FillAutomaticallyBasedOnDesiredService
	{
		get { return m_fillAutomaticallyBasedOnDesiredService; }
		set { m_fillAutomaticallyBasedOnDesiredService = value; }
	}

	public float FillDuration
	{
		get { return m_fillDuration; }
		set { m_fillDuration = value; }
	}

	public float DrainDuration
	{
		get { return m_drainDuration; }
		set { m_drainDuration = value; }
	}
	#endregion
}
