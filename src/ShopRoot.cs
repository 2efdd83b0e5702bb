using UnityEngine;

/// <summary>
/// Scene object of the "Shop" scene: the shop's top bar and the notifier shown as shopping starts.
/// The items for sale (ShopItem) are in the scene beside them.
/// </summary>
public class ShopRoot : Base
{
	public ShopTopInterfaceBar m_shopTopInterfaceBar;
	public NotifierWindow m_shopStartNotifierWindow;
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_shopTopInterfaceBar = null;
		m_shopStartNotifierWindow = null;
	}
}
