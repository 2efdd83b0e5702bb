using UnityEngine;

/// <summary>
/// The shop of the current location. It finds the ShopRoot of the "Shop" scene and starts its game
/// mode with "Intro"; once the mode is shopping, the scene's items (ShopItem) can be bought with
/// the location's money for the appeal they add.
/// </summary>
public class ShopScreen : Screen
{
	private ShopRoot m_shopRoot;
	private bool m_shoppingEnabled = false;
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		// add our own which we want destroyed on the next level load
		m_nodesToDestroyOnShutdown.Add("ShopRoot");
		m_nodesToDestroyOnShutdown.Add("LocationRoot");
		m_nodesToDestroyOnShutdown.Add("InterfaceManager");
		m_nodesToDestroyOnShutdown.Add("ObjectPoolManager");
		m_nodesToDestroyOnShutdown.Add("ParticleSystemManager");
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_shopRoot = null;
	}
	
	public override void Start()
	{
		base.Start();
		
		GameMode.GameStateController.ChangeState("Intro");
	}
	#endregion
	
	/// <summary>
	/// Buys the item if shopping is on and the location has the money: the price is taken from
	/// the location's money and the item's appeal added to its appeal, both saved.
	/// </summary>
	public void BuyItem(ShopItem item)
	{
		if (!m_shoppingEnabled)
		{
			return;
		}
		
		ProfileManager.PlayerProfile.LocationData locationData = ProfileManager.Instance.CurrentPlayerProfile.GetLocationData(Game.CurrentLocation);
		if (locationData.m_money < item.m_price)
		{
			return;
		}
		
		AudioManager.Instance.PlayDefaultButtonClick();
		
		ShopRoot.m_shopTopInterfaceBar.AddToMoney(-item.m_price);
		ShopRoot.m_shopTopInterfaceBar.AddToAppeal(item.m_appeal, item.gameObject);
		ProfileManager.Instance.WriteProfiles();
	}
	
	#region Properties
	/// <summary>
	/// Found on first use and cached; while none is found every access searches again.
	/// </summary>
	public ShopRoot ShopRoot
	{
		get
		{
			if (m_shopRoot == null)
			{
				m_shopRoot = FindObjectOfType(typeof(ShopRoot)) as ShopRoot;
			}
			return m_shopRoot;
		}
	}
	
	public bool ShoppingEnabled
	{
		get { return m_shoppingEnabled; }
		set { m_shoppingEnabled = value; }
	}
	#endregion
}
