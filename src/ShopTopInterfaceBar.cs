using UnityEngine;

/// <summary>
/// The shop's top bar: the location's money and appeal, both kept in the profile, and the Done
/// button back to the world map.
/// </summary>
public class ShopTopInterfaceBar : Window
{
	public UIButton m_doneButton;
	public BMTextMesh m_moneyVariable;
	public BMTextMesh m_appealVariable;
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		m_doneButton.SetInputDelegate(ButtonInputDelegate);
		
		ProfileManager.PlayerProfile.LocationData locationData = LocationData;
		m_moneyVariable.Text = Global.ToMoneyString(locationData.m_money);
		m_appealVariable.Text = Global.ToNumberString(locationData.m_appeal);
		
		InterfaceManager.Instance.AddGameObject(gameObject);
		InterfaceManager.Instance.PushFocus(gameObject);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_doneButton = null;
		m_moneyVariable = null;
		m_appealVariable = null;
	}
	#endregion
	
	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == m_doneButton)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.WorldMap);
		}
	}
	
	/// <summary>
	/// value is negative for money spent.
	/// </summary>
	public void AddToMoney(int value)
	{
		ProfileManager.PlayerProfile.LocationData locationData = LocationData;
		locationData.m_money += value;
		m_moneyVariable.Text = Global.ToMoneyString(locationData.m_money);
	}
	
	/// <summary>
	/// Adds to the current location's appeal in the profile (fromGameObject: what earned it).
	/// </summary>
	public void AddToAppeal(int value, GameObject fromGameObject)
	{
		ProfileManager.PlayerProfile.LocationData locationData = LocationData;
		locationData.m_appeal += value;
		m_appealVariable.Text = Global.ToNumberString(locationData.m_appeal);
	}
	
	ProfileManager.PlayerProfile.LocationData LocationData
	{
		get { return ProfileManager.Instance.CurrentPlayerProfile.GetLocationData(Game.CurrentLocation); }
	}
}
