using UnityEngine;

/// <summary>
/// An item for sale in the shop's scene: its button buys it (ShopScreen.BuyItem) for m_price of
/// the location's money, and it adds m_appeal to the location's appeal.
/// </summary>
public class ShopItem : Base
{
	public UIButton m_buyButton;
	public int m_price;
	public int m_appeal;
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		m_buyButton.SetInputDelegate(ButtonInputDelegate);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_buyButton = null;
	}
	#endregion
	
	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == m_buyButton)
		{
			((ShopScreen)ScreenManager.Instance.CurrentScreen).BuyItem(this);
		}
	}
}
