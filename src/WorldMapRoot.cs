using UnityEngine;

/// <summary>
/// Scene object of the "WorldMap" scene: the buttons to the agency's next day, the shop and the
/// travel map, the location's three progress bars (appeal, satisfaction, excitement) and money,
/// and the tutorial groups, one per tutorial stage in order. The shop shows once shopping is
/// unlocked (after a first day's flights) and the travel map once a plane is full.
/// </summary>
public class WorldMapRoot : Base
{
	public UIButton m_agencyButton;
	public UIButton m_shopButton;
	public UIButton m_travelButton;
	
	public ProgressBarAdvanced m_appealBar;
	public ProgressBarAdvanced m_satisfactionBar;
	public ProgressBarAdvanced m_excitementBar;
	public BMTextMesh m_moneyLabel;
	
	public InGameTutorialGroup[] m_tutorialGroups;
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		m_agencyButton.SetInputDelegate(ButtonInputDelegate);
		m_shopButton.SetInputDelegate(ButtonInputDelegate);
		m_travelButton.SetInputDelegate(ButtonInputDelegate);
		
		ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
		m_shopButton.gameObject.SetActiveRecursively(playerProfile.ShoppingUnlocked);
		m_travelButton.gameObject.SetActiveRecursively(playerProfile.DestinationTravelUnlocked);
		
		// The bars show how far the next rank is, as saved.
		m_appealBar.SetValue(RankManager.GetAppealProgress(), 0.0f, false);
		m_satisfactionBar.SetValue(RankManager.GetSatisfactionProgress(), 0.0f, false);
		m_excitementBar.SetValue(RankManager.GetExcitementProgress(), 0.0f, false);
		m_moneyLabel.Text = Global.ToMoneyString(playerProfile.GetLocationData(Game.CurrentLocation).m_money);
		
		// The rank-up dialogs and tutorial windows take the focus over these buttons while shown.
		InterfaceManager.Instance.AddGameObject(gameObject);
		InterfaceManager.Instance.PushFocus(gameObject);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_agencyButton = null;
		m_shopButton = null;
		m_travelButton = null;
		m_appealBar = null;
		m_satisfactionBar = null;
		m_excitementBar = null;
		m_moneyLabel = null;
		m_tutorialGroups = null;
	}
	#endregion
	
	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (pointerInfo.targetObj == m_agencyButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.InGame);
			}
			else if (pointerInfo.targetObj == m_shopButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Shop);
			}
			else if (pointerInfo.targetObj == m_travelButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.TravelMap);
			}
		}
	}
}
