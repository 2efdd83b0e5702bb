/*
 * Each test boots a player profile at one location, loads one screen with its scene built, drives
 * it with taps and host time, and checks the game state name, the profile data and that
 * `Host.Errors` stayed empty. `TapLoads` covers taps that only start a load: it checks the loading
 * screen and the screen type queued after it, without building the next scene. `FillBars` writes a
 * rank and the three bar values into the profile's data for the game's current location, so the
 * next world map load acts on them. Where a result must also be saved, the tests call
 * `ReadProfiles` and assert on the profile read back.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The agency map, the world map (rank-up, dialogs, tutorial, buttons), the shop and the travel
/// map, each from its screen with its scene built and input given; then the rules they rest on:
/// the destinations on offer, the rank-up check and refused purchases.
/// </summary>
public class MapsTests
{
	/// <summary>
	/// Taps the button and checks the load it asks for (the screen it leads to is not built).
	/// </summary>
	static void TapLoads(UIButton button, ScreenManager.ScreenType screenType)
	{
		// The loading screen is current right after the tap, and `AfterLoadScreenType` holds where
		// it leads, so no frames are run here.
		button.Tap();
		Assert.IsType<LoadingScreen>(ScreenManager.Instance.CurrentScreen);
		Assert.Equal(screenType, ScreenManager.Instance.AfterLoadScreenType);
	}

	/// <summary>
	/// Call this before `MapsStage.Load` of the world map, since the rank-up check in the tests
	/// below happens during that load.
	/// </summary>
	static void FillBars(ProfileManager.PlayerProfile profile, RankManager.ServiceRank rank, int appeal, int satisfaction, int excitement)
	{
		ProfileManager.PlayerProfile.LocationData locationData = profile.GetLocationData(Game.CurrentLocation);
		locationData.m_serviceRank = rank;
		locationData.m_appeal = appeal;
		locationData.m_satisfaction = satisfaction;
		locationData.m_excitement = excitement;
	}

	#region Jobs
	[Fact]
	public void AgencyMapLeadsToTheTutorialThenTheCareersWorldMapAndToEndless()
	{
		ProfileManager.PlayerProfile profile = MapsStage.Boot(Global.LocationType.Location1);
		AgencyMapRoot agencyMap = MapsStage.Load(ScreenManager.ScreenType.AgencyMap, MapsStage.BuildAgencyMapScene);
		Assert.IsType<AgencyMapScreen>(ScreenManager.Instance.CurrentScreen);
		Assert.Equal("Idle", CareerStage.GameState);

		// Set so the test can check that entering through the career button clears it.
		Game.LoadedTutorialFromHowToPlay = true;
		TapLoads(agencyMap.m_agencies[1].m_careerButton, ScreenManager.ScreenType.InGameTutorial);
		Assert.Equal(Global.LocationType.Location2, Game.CurrentLocation);
		Assert.False(Game.LoadedTutorialFromHowToPlay);

		agencyMap = MapsStage.Load(ScreenManager.ScreenType.AgencyMap, MapsStage.BuildAgencyMapScene);
		// The endless button of agency 2 moves the game to Location3 in endless mode.
		TapLoads(agencyMap.m_agencies[2].m_endlessButton, ScreenManager.ScreenType.Endless);
		Assert.Equal(Global.LocationType.Location3, Game.CurrentLocation);
		Assert.Equal(Global.GameModeType.Endless, Game.GameModeType);

		// With both tutorials marked seen, the career button leads straight to the world map, and
		// this time the world map scene is built and run until it is current.
		profile.SetHasSeenTutorial(Global.TutorialType.Career, true);
		profile.SetHasSeenTutorial(Global.TutorialType.WorldMap, true);
		agencyMap = MapsStage.Load(ScreenManager.ScreenType.AgencyMap, MapsStage.BuildAgencyMapScene);
		FrontendStage.Tap(agencyMap.m_agencies[1].m_careerButton);
		MapsStage.BuildWorldMapScene();
		BootStage.RunUntilScreen(ScreenManager.ScreenType.WorldMap);
		Host.Frame();
		Assert.IsType<WorldMapScreen>(ScreenManager.Instance.CurrentScreen);
		Assert.Equal(Global.LocationType.Location2, Game.CurrentLocation);
		Assert.Equal("Idle", CareerStage.GameState);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WorldMapRanksUpWithTheLocationsSequenceWhenTheThreeBarsAreFull()
	{
		ProfileManager.PlayerProfile profile = MapsStage.Boot(Global.LocationType.Location2);
		profile.SetHasSeenTutorial(Global.TutorialType.WorldMap, true);
		profile.ShoppingUnlocked = true;
		FillBars(profile, RankManager.ServiceRank.Rank1, 100, 100, 120);

		WorldMapRoot worldMap = MapsStage.Load(ScreenManager.ScreenType.WorldMap, MapsStage.BuildWorldMapScene);
		// The rank rises during the load, and its progress reads 0 at once, while the bars on
		// screen still show the old values and drain afterwards.
		Assert.Equal("RankUp", CareerStage.GameState);
		Assert.Equal(RankManager.ServiceRank.Rank2, profile.GetServiceRank(Global.LocationType.Location2));
		Assert.Equal(0.0f, RankManager.GetSatisfactionProgress());
		Assert.Equal(0.0f, RankManager.GetExcitementProgress());

		// The full bars drain while the drain loop plays; then the star effect and the dialogs.
		AudioClip drainClip = ((GameModeWorldMap)ScreenManager.Instance.CurrentScreen.GameMode).m_barDrainLoopAudioClip;
		// The drain loop source is found by comparing clips with the one held by the world map's
		// game mode.
		AudioSource drainLoop = (AudioSource)System.Array.Find(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip == drainClip);
		Assert.True(drainLoop.isPlaying && drainLoop.loop);
		// Partway through the drain, the excitement bar still shows between half and full.
		Assert.InRange(worldMap.m_excitementBar.DisplayedValue, 0.5f, 1.0f);
		WorldMapRankUpDialog first = worldMap.transform.Find("RankUpDialog0").GetComponent<WorldMapRankUpDialog>();
		Assert.False(first.gameObject.active);
		Assert.True(AgencyStage.RunUntil(() => first.gameObject.active, 1));
		Assert.Equal(0.0f, worldMap.m_appealBar.DisplayedValue);
		Assert.False(drainLoop.isPlaying);
		Assert.NotNull(GameObject.Find("StarAddEffect(Clone)"));
		// The first dialog names the location and the new rank, and it shows frame 2 of the image
		// sprite for Rank2.
		Assert.Equal("New York", first.m_headerLabel.Text);
		Assert.Equal("Rank 2", first.m_body1Label.Text);
		Assert.Equal(2, first.m_imageSprite.CurrentFrame);
		Assert.False(first.m_imageSprite2.gameObject.active);
		Assert.False(worldMap.m_agencyButton.controlIsEnabled);

		// The dialog's opening transition is waited out before its OK button is tapped.
		Host.Run(MapsStage.TRANSITION_TIME);
		FrontendStage.Tap(first.m_okButton);
		Host.Run(MapsStage.TRANSITION_TIME);
		Assert.False(first.gameObject.active);
		// The second dialog of the sequence is the badge dialog; the state stays `RankUp` until it
		// is also dismissed.
		WorldMapRankUpDialog second = (WorldMapRankUpDialog)GameObject.Find("RankUpDialog1").GetComponent<WorldMapRankUpDialog>();
		Assert.Equal("Badge", second.m_headerLabel.Text);
		Assert.Equal("RankUp", CareerStage.GameState);

		FrontendStage.Tap(second.m_okButton);
		Host.Run(MapsStage.TRANSITION_TIME);
		Assert.Equal("Idle", CareerStage.GameState);
		Assert.True(worldMap.m_agencyButton.controlIsEnabled);

		// Reading the profiles back confirms that the new rank and the cleared excitement were
		// saved, not just held in memory.
		ProfileManager.Instance.ReadProfiles();
		Assert.Equal(RankManager.ServiceRank.Rank2, ProfileManager.Instance.CurrentPlayerProfile.GetServiceRank(Global.LocationType.Location2));
		Assert.Equal(0, ProfileManager.Instance.CurrentPlayerProfile.GetLocationData(Global.LocationType.Location2).m_excitement);

		// Leaving for the shop during the drain keeps the new rank, and the drain loop goes with the world map.
		FillBars(ProfileManager.Instance.CurrentPlayerProfile, RankManager.ServiceRank.Rank1, 100, 100, 120);
		worldMap = MapsStage.Load(ScreenManager.ScreenType.WorldMap, MapsStage.BuildWorldMapScene);
		Assert.True(worldMap.m_excitementBar.DisplayedValue > 0.0f);
		drainClip = ((GameModeWorldMap)ScreenManager.Instance.CurrentScreen.GameMode).m_barDrainLoopAudioClip;
		// The shop button is tapped while the bars are still draining; the shop scene is built for
		// the load that this tap starts.
		FrontendStage.LoadScreen(ScreenManager.ScreenType.Shop, () => MapsStage.BuildShopScene(), () => worldMap.m_shopButton.Tap());
		Assert.Equal(RankManager.ServiceRank.Rank2, ProfileManager.Instance.CurrentPlayerProfile.GetServiceRank(Global.LocationType.Location2));
		// No `AudioSource` playing the drain clip is left in the scene after the world map is
		// gone.
		Assert.DoesNotContain(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip == drainClip);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WorldMapShowsItsEightTutorialStagesInOrderOnceThenOnlyWaitsForItsButtons()
	{
		MapsStage.Boot(Global.LocationType.Location1);
		WorldMapRoot worldMap = MapsStage.Load(ScreenManager.ScreenType.WorldMap, MapsStage.BuildWorldMapScene);

		// Each tap on the current stage's continue button moves on to the next stage, and the
		// group before it is hidden.
		string[] stages = { "TutorialStage1ExplainBars", "TutorialStage2ExplainAgencyButton", "TutorialStage3MoneyEarned",
			"TutorialStage4ExplainShoppingButton", "TutorialStage5ExplainSatisfaction", "TutorialStage6BackToAgency",
			"TutorialStage7PlaneFull", "TutorialStage8GoTravel" };
		for (int i = 0; i < stages.Length; i++)
		{
			InGameTutorialGroup group = worldMap.m_tutorialGroups[i];
			Assert.Equal(stages[i], CareerStage.GameState);
			Assert.True(group.m_infoWindows[0].gameObject.active);
			Assert.True(group.m_arrows[0].gameObject.active);
			// The agency button is disabled during every tutorial stage.
			Assert.False(worldMap.m_agencyButton.controlIsEnabled);
			if (i > 0)
			{
				Assert.False(worldMap.m_tutorialGroups[i - 1].gameObject.active);
			}
			FrontendStage.Tap(group.m_infoWindows[0].m_continueButton);
		}

		Assert.Equal("Idle", CareerStage.GameState);
		Assert.False(worldMap.m_tutorialGroups[7].gameObject.active);
		Assert.True(worldMap.m_agencyButton.controlIsEnabled);
		ProfileManager.Instance.ReadProfiles();
		Assert.True(ProfileManager.Instance.CurrentPlayerProfile.GetHasSeenTutorial(Global.TutorialType.WorldMap));

		// On a second load the seen tutorial is skipped and the state is `Idle` straight away.
		MapsStage.Load(ScreenManager.ScreenType.WorldMap, MapsStage.BuildWorldMapScene);
		Assert.Equal("Idle", CareerStage.GameState);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WorldMapButtonsLeadToTheAgencyDayTheShopAndTravelOnceAPlaneIsFull()
	{
		ProfileManager.PlayerProfile profile = MapsStage.Boot(Global.LocationType.Location1);
		profile.SetHasSeenTutorial(Global.TutorialType.WorldMap, true);
		profile.ShoppingUnlocked = true;

		WorldMapRoot worldMap = MapsStage.Load(ScreenManager.ScreenType.WorldMap, MapsStage.BuildWorldMapScene);
		Assert.True(worldMap.m_shopButton.gameObject.active);
		Assert.False(worldMap.m_travelButton.gameObject.active);
		TapLoads(worldMap.m_agencyButton, ScreenManager.ScreenType.InGame);
		// The agency button starts the day in Stickler mode.
		Assert.Equal(Global.GameModeType.Stickler, Game.GameModeType);

		worldMap = MapsStage.Load(ScreenManager.ScreenType.WorldMap, MapsStage.BuildWorldMapScene);
		TapLoads(worldMap.m_shopButton, ScreenManager.ScreenType.Shop);

		profile.DestinationTravelUnlocked = true;
		worldMap = MapsStage.Load(ScreenManager.ScreenType.WorldMap, MapsStage.BuildWorldMapScene);
		Assert.True(worldMap.m_travelButton.gameObject.active);
		TapLoads(worldMap.m_travelButton, ScreenManager.ScreenType.TravelMap);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ShopItemBoughtCostsTheLocationsMoneyAndAddsToItsAppeal()
	{
		ProfileManager.PlayerProfile profile = MapsStage.Boot(Global.LocationType.Location3);
		profile.GetLocationData(Global.LocationType.Location3).m_money = 500;

		ShopRoot shop = MapsStage.Load(ScreenManager.ScreenType.Shop, () => MapsStage.BuildShopScene(300, 40));
		Assert.IsType<ShopScreen>(ScreenManager.Instance.CurrentScreen);
		Assert.Equal("Intro", CareerStage.GameState);
		// The shop opens in the `Intro` state; its start notifier shows by 0.6 s, and shopping
		// starts after another 1.0 s plus the transition.
		Host.Run(0.6f);
		Assert.True(shop.m_shopStartNotifierWindow.gameObject.active);
		Host.Run(1.0f + MapsStage.TRANSITION_TIME);
		Assert.Equal("Shopping", CareerStage.GameState);

		ShopItem item = GameObject.Find("Item0").GetComponent<ShopItem>();
		FrontendStage.Tap(item.m_buyButton);
		ProfileManager.PlayerProfile.LocationData locationData = profile.GetLocationData(Global.LocationType.Location3);
		Assert.Equal(200, locationData.m_money);
		Assert.Equal(40, locationData.m_appeal);
		// The top bar shows money with a dollar sign and appeal as a bare number.
		Assert.Equal("$200", shop.m_shopTopInterfaceBar.m_moneyVariable.Text);
		Assert.Equal("40", shop.m_shopTopInterfaceBar.m_appealVariable.Text);

		ProfileManager.Instance.ReadProfiles();
		Assert.Equal(200, ProfileManager.Instance.CurrentPlayerProfile.GetLocationData(Global.LocationType.Location3).m_money);
		Assert.Equal(40, ProfileManager.Instance.CurrentPlayerProfile.GetLocationData(Global.LocationType.Location3).m_appeal);

		TapLoads(shop.m_shopTopInterfaceBar.m_doneButton, ScreenManager.ScreenType.WorldMap);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TravelMapGlobeTurnsToThePreviousAndNextDestinationAndFlyLoadsIt()
	{
		ProfileManager.PlayerProfile profile = MapsStage.Boot(Global.LocationType.Location2);
		// A flight with every seat taken is stored for Location2's Egypt destination.
		ProfileManager.PlayerProfile.FlightData full = new ProfileManager.PlayerProfile.FlightData();
		full.m_numPassengers = Global.GetMaxPlaneSeats();
		profile.AddFlightData(Global.LocationType.Location2, Global.FlightDestinationType.Egypt, full);

		TravelMapRoot travelMap = MapsStage.Load(ScreenManager.ScreenType.TravelMap, MapsStage.BuildTravelMapScenes);
		TravelMapGlobe globe = GameObject.Find("Globe").GetComponent<TravelMapGlobe>();
		TravelMapInterfaceScreen interfaceScreen = travelMap.m_travelMapInterfaceScreen;
		// Location2's globe starts on Italy, whose plane is empty (0 of 10), so the fly button is
		// hidden.
		Assert.Equal(Global.FlightDestinationType.Italy, globe.CurrentFlightDestination);
		Assert.Equal("Italy", travelMap.m_travelMapTopInterfaceBar.m_headerLabel.Text);
		Assert.Equal("0/10", interfaceScreen.m_passengersLabel.Text);
		Assert.False(interfaceScreen.m_flyButton.gameObject.active);

		// Next, next, then previous nets one step forward, from Italy to Egypt; the 1.2 s run lets
		// the globe finish turning to 150 degrees.
		FrontendStage.Tap(interfaceScreen.m_nextButton);
		FrontendStage.Tap(interfaceScreen.m_nextButton);
		FrontendStage.Tap(interfaceScreen.m_previousButton);
		Host.Run(1.2f);
		Assert.Equal(Global.FlightDestinationType.Egypt, globe.CurrentFlightDestination);
		Assert.Equal(150.0f, globe.transform.rotation.eulerAngles.y, 1);
		Assert.Equal("Egypt", travelMap.m_travelMapTopInterfaceBar.m_headerLabel.Text);
		Assert.Equal("10/10", interfaceScreen.m_passengersLabel.Text);
		Assert.True(interfaceScreen.m_flyButton.gameObject.active);

		// Flying loads the destination screen with Egypt set as the flight destination and
		// sightseeing as the destination type.
		TapLoads(interfaceScreen.m_flyButton, ScreenManager.ScreenType.Destination);
		Assert.Equal(Global.FlightDestinationType.Egypt, Game.CurrentFlightDestination);
		Assert.Equal(Global.DestinationType.SightSeeing, Game.CurrentDestination);
		Assert.Empty(Host.Errors);
	}
	#endregion

	#region Rules
	[Fact]
	public void OnlyTheLocationsFourDestinationsAreOfferedInTurnAndOnlyAFullPlaneFlies()
	{
		ProfileManager.PlayerProfile profile = MapsStage.Boot(Global.LocationType.Location3);
		// Location3 offers these four destinations, in this order.
		Assert.Equal(new[] { Global.FlightDestinationType.Paris, Global.FlightDestinationType.Japan, Global.FlightDestinationType.Australia, Global.FlightDestinationType.Thailand },
			Global.GetAvailableFlightDestinationTypeArray());
		ProfileManager.PlayerProfile.FlightData almost = new ProfileManager.PlayerProfile.FlightData();
		almost.m_numPassengers = Global.GetMaxPlaneSeats() - 1;
		// Location3's Thailand plane is one seat short; the full Thailand flight is stored under
		// Location1 and does not count here.
		profile.AddFlightData(Global.LocationType.Location3, Global.FlightDestinationType.Thailand, almost);
		ProfileManager.PlayerProfile.FlightData full = new ProfileManager.PlayerProfile.FlightData();
		full.m_numPassengers = Global.GetMaxPlaneSeats();
		profile.AddFlightData(Global.LocationType.Location1, Global.FlightDestinationType.Thailand, full);

		TravelMapRoot travelMap = MapsStage.Load(ScreenManager.ScreenType.TravelMap, MapsStage.BuildTravelMapScenes);
		TravelMapGlobe globe = GameObject.Find("Globe").GetComponent<TravelMapGlobe>();
		TravelMapInterfaceScreen interfaceScreen = travelMap.m_travelMapInterfaceScreen;

		// Previous wraps round to Thailand, which shows 9/10 with the fly button hidden.
		FrontendStage.Tap(interfaceScreen.m_previousButton);
		Assert.Equal(Global.FlightDestinationType.Thailand, globe.CurrentFlightDestination);
		Assert.Equal("9/10", interfaceScreen.m_passengersLabel.Text);
		Assert.False(interfaceScreen.m_flyButton.gameObject.active);

		Global.FlightDestinationType[] visited = new Global.FlightDestinationType[4];
		// Four nexts from Thailand pass Paris, Japan and Australia and wrap back to Thailand.
		for (int i = 0; i < visited.Length; i++)
		{
			FrontendStage.Tap(interfaceScreen.m_nextButton);
			visited[i] = globe.CurrentFlightDestination;
		}
		Assert.Equal(new[] { Global.FlightDestinationType.Paris, Global.FlightDestinationType.Japan, Global.FlightDestinationType.Australia, Global.FlightDestinationType.Thailand }, visited);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ARankUpNeedsAllThreeBarsFullAndARankBelowTheLast()
	{
		ProfileManager.PlayerProfile profile = MapsStage.Boot(Global.LocationType.Location1);
		profile.SetHasSeenTutorial(Global.TutorialType.WorldMap, true);

		// Satisfaction one short, as the bars show, with the money.
		FillBars(profile, RankManager.ServiceRank.Rank1, 100, 99, 100);
		// The money label groups thousands, so 1234 shows as "$1,234".
		profile.GetLocationData(Global.LocationType.Location1).m_money = 1234;
		WorldMapRoot worldMap = MapsStage.Load(ScreenManager.ScreenType.WorldMap, MapsStage.BuildWorldMapScene);
		Assert.Equal("Idle", CareerStage.GameState);
		// At Rank1 a value of 100 fills a bar, so satisfaction at 99 shows 0.99, and with one bar
		// short the state stays `Idle`.
		Assert.Equal(0.99f, worldMap.m_satisfactionBar.DisplayedValue, 3);
		Assert.Equal(1.0f, worldMap.m_appealBar.DisplayedValue);
		Assert.Equal("$1,234", worldMap.m_moneyLabel.Text);
		Assert.Equal(RankManager.ServiceRank.Rank1, profile.GetServiceRank(Global.LocationType.Location1));

		// All full at the last rank.
		FillBars(profile, RankManager.ServiceRank.Worst, 1000, 1000, 1000);
		// At `Worst`, the last rank, full bars leave the rank unchanged.
		MapsStage.Load(ScreenManager.ScreenType.WorldMap, MapsStage.BuildWorldMapScene);
		Assert.Equal("Idle", CareerStage.GameState);
		Assert.Equal(RankManager.ServiceRank.Worst, profile.GetServiceRank(Global.LocationType.Location1));

		// All full at Rank2, whose rank-up (to Rank3) has no sequence: the rank still rises.
		FillBars(profile, RankManager.ServiceRank.Rank2, 250, 250, 250);
		// At Rank2 a value of 250 fills each bar; after the transition the state is `Idle` with
		// the rank at Rank3.
		MapsStage.Load(ScreenManager.ScreenType.WorldMap, MapsStage.BuildWorldMapScene);
		Host.Run(MapsStage.TRANSITION_TIME);
		Assert.Equal("Idle", CareerStage.GameState);
		Assert.Equal(RankManager.ServiceRank.Rank3, profile.GetServiceRank(Global.LocationType.Location1));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void APurchaseIsRefusedBeforeShoppingStartsAndWithoutTheMoney()
	{
		ProfileManager.PlayerProfile profile = MapsStage.Boot(Global.LocationType.Location1);
		ProfileManager.PlayerProfile.LocationData locationData = profile.GetLocationData(Global.LocationType.Location1);
		// 299 is one short of the dearer item's price of 300.
		locationData.m_money = 299;

		// Two items: one costing 100 that adds 10 appeal, and one costing 300 that adds 50.
		ShopRoot shop = MapsStage.Load(ScreenManager.ScreenType.Shop, () => MapsStage.BuildShopScene(100, 10, 300, 50));
		ShopItem cheap = GameObject.Find("Item0").GetComponent<ShopItem>();
		ShopItem dear = GameObject.Find("Item1").GetComponent<ShopItem>();
		// A purchase during `Intro` is refused, and money and appeal stay unchanged.
		FrontendStage.Tap(cheap.m_buyButton);
		Assert.Equal(299, locationData.m_money);
		Assert.Equal(0, locationData.m_appeal);

		// The notifier delay, its display time and the transition bring the shop to `Shopping`.
		Host.Run(0.6f + 1.0f + MapsStage.TRANSITION_TIME);
		Assert.Equal("Shopping", CareerStage.GameState);
		// At 300 the dear item costs more than the 299 held, so the purchase is refused.
		FrontendStage.Tap(dear.m_buyButton);
		Assert.Equal(299, locationData.m_money);
		Assert.Equal(0, locationData.m_appeal);
		Assert.Equal("$299", shop.m_shopTopInterfaceBar.m_moneyVariable.Text);

		// Three taps on the cheap item: 299 goes to 199, then 99, and the third is refused because
		// 99 is under 100, so appeal ends at 20.
		FrontendStage.Tap(cheap.m_buyButton);
		FrontendStage.Tap(cheap.m_buyButton);
		FrontendStage.Tap(cheap.m_buyButton);
		Assert.Equal(99, locationData.m_money);
		Assert.Equal(20, locationData.m_appeal);
		Assert.Empty(Host.Errors);
	}
	#endregion
}
