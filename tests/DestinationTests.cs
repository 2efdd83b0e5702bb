/*
 * Drives each kind of destination stage end to end. A test builds a DestinationStage, adjusts the
 * profile or scene if it needs to, calls a Build* helper to add stations, the type root and the
 * game mode, then calls Start, which runs until the destination screen is current. Time then moves
 * through Host.Frame, Host.Run or AgencyStage.RunUntil, sometimes with a scripted player
 * (DestinationStage.PlayFrame, PlayFood, PlayBeach, DancePlayer) that makes at most one move per
 * frame. The asserts read the top bar, the tally and failed windows, CareerStage.GameState, the
 * profile and the trophies, all of it shared static state. Each test checks, directly or through
 * AssertThreeLostFailTheStage, that Host.Errors is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The destination stages (sightseeing, food, dance, beach) from the destination screen, their
/// tally and failed windows, and the satisfaction and request rules they rest on.
/// </summary>
public class DestinationTests
{
	#region Screen
	/// <summary>
	/// Two stages are played in turn. Each constructor call starts a fresh game, and the profile is
	/// read afresh for each.
	/// </summary>
	[Fact]
	public void DestinationStartsWithTheTutorialsNotYetSeenThenTheIntro()
	{
		// A first destination: the generic tutorial, then the beach's own, then the intro.
		DestinationStage stage = new DestinationStage(Global.DestinationType.Beach, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 100.0f);
		// The constructor has just marked every tutorial seen, so only the two destination
		// tutorials cleared here, after construction and before Start, are unseen when the mode
		// begins.
		ProfileManager.PlayerProfile profile = ProfileManager.Instance.CurrentPlayerProfile;
		profile.SetHasSeenTutorial(Global.TutorialType.DestinationGeneric, false);
		profile.SetHasSeenTutorial(Global.TutorialType.DestinationBeach, false);
		// The beach mode is left at its defaults, and the returned scene is not needed because no
		// one plays.
		BuildBeach(stage, m => { });
		stage.Start(4);
		// One frame after Start lets the mode take its first state, which is the generic tutorial
		// because that tutorial was cleared.
		Host.Frame();
		Assert.Equal("GenericTutorial", CareerStage.GameState);
		Assert.True(stage.m_root.m_genericTutorialWindow.gameObject.active);
		// The game state changes as soon as continue is tapped, but the generic window is checked
		// hidden only after a further second of running.
		Host.Run(1.0f);
		stage.m_root.m_genericTutorialWindow.m_continueButton.Tap();
		Assert.Equal("BeachTutorial", CareerStage.GameState);
		Host.Run(1.0f);
		Assert.False(stage.m_root.m_genericTutorialWindow.gameObject.active);
		stage.m_root.m_beachTutorialWindow.m_continueButton.Tap();
		Assert.Equal("Intro", CareerStage.GameState);
		// Finishing the beach tutorial records it as seen in the profile, so the next beach stage
		// skips it.
		Assert.True(profile.GetHasSeenTutorial(Global.TutorialType.DestinationBeach));

		// A first food stage after other destinations: straight to the food tutorial.
		stage = new DestinationStage(Global.DestinationType.Food, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 100.0f);
		// Only the food tutorial is cleared this time. The generic one stays seen from the
		// constructor, which is why the mode goes straight to the food tutorial.
		ProfileManager.Instance.CurrentPlayerProfile.SetHasSeenTutorial(Global.TutorialType.DestinationFood, false);
		// One soup on the counter and a one-soup order sequence is the smallest food scene the
		// mode accepts in these tests.
		BuildFood(stage, new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.Soup }, m => m.m_foodSequence = new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.Soup });
		stage.Start(4);
		// A single frame is enough for the mode to enter its first tutorial state.
		Host.Frame();
		Assert.Equal("FoodTutorial", CareerStage.GameState);
		Assert.True(stage.m_root.m_foodTutorialWindow.gameObject.active);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Escape opens the in-game menu. Its world map button, confirmed in the yes/no prompt that
	/// BuildDestinationRoot wired to YesAction.WorldMap, asks for the world map.
	/// </summary>
	[Fact]
	public void EscapeAtADestinationOpensTheMenuWhoseWorldMapPromptLeaves()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.SightSeeing, Global.FlightDestinationType.NewYork, Global.LocationType.Location1, 60.0f);
		BuildSightseeing(stage, m => { });
		stage.Start(4);
		Host.Frame();
		InGameMainMenu menu = stage.m_root.m_inGameMainMenu;

		// The key press is read on the next frame, so the frame comes before the menu is checked.
		FrontendStage.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(menu.gameObject.active);
		FrontendStage.Tap(menu.m_worldMapButton);
		FrontendStage.Tap(((YesNoDialog)menu.m_worldMapYesNoPrompt).m_yesButton);
		// AfterLoadScreenType shows that the world map load was requested. The load itself is not
		// run.
		Assert.Equal(ScreenManager.ScreenType.WorldMap, ScreenManager.Instance.AfterLoadScreenType);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Three customers lost take the three lives: the mode fails and shows the failed window.
	/// </summary>
	static void AssertThreeLostFailTheStage(DestinationStage stage)
	{
		// RunUntil returns whether the condition held within the time given, so a stage that never
		// fails within 60 s fails the assert instead of hanging.
		Assert.True(AgencyStage.RunUntil(() => CareerStage.GameState == "Failed", 60.0f));
		// The lost counter must read exactly 3 once the state is Failed: three losses use up three
		// lives.
		Assert.Equal("3", stage.m_topBar.m_customersLostLabel.Text);
		// The failed window shows some time after the Failed state, so it gets up to 4 more
		// seconds.
		Assert.True(AgencyStage.RunUntil(() => stage.m_failed.gameObject.active, 4.0f));
		Assert.Empty(Host.Errors);
	}
	#endregion

	#region Sightseeing
	/// <summary>
	/// Three waiting seats and three sights: a photograph spot with one seat, a viewfinder with two
	/// and an info desk with two, each with one player spot above it. It returns the sights for
	/// DestinationStage.PlayFrame to drag customers to.
	/// </summary>
	static List<Station> BuildSightseeing(DestinationStage stage, System.Action<GameModeDestinationSightSeeing> setUp)
	{
		stage.BuildWaiting(3);
		List<Station> stations = new List<Station> {
			AgencyStage.BuildStation<PhotographStation>(Station.StationType.Photograph, new Vector3(-100, 100, 0), new Vector3[] { new Vector3(0, -60, 0) }, new Vector3[] { new Vector3(0, 60, 0) }, true),
			AgencyStage.BuildStation<Station>(Station.StationType.Viewfinder, new Vector3(100, 100, 0), new Vector3[] { new Vector3(0, -60, 0), new Vector3(50, -60, 0) }, new Vector3[] { new Vector3(0, 60, 0) }, true),
			AgencyStage.BuildStation<InfoStation>(Station.StationType.Info, new Vector3(300, 100, 0), new Vector3[] { new Vector3(0, -60, 0), new Vector3(50, -60, 0) }, new Vector3[] { new Vector3(0, 60, 0) }, true) };
		// Sightseeing needs a type root but no micro-games, so the setup is left empty.
		DestinationStage.BuildTypeRoot<DestinationTypeRoot>(r => { });
		// The satisfaction prefab is set before setUp runs, so a test's setUp can still change it.
		DestinationStage.BuildGameMode<GameModeDestinationSightSeeing>(m => { m.m_satisfactionControllerPrefab = stage.m_satisfactionPrefab; setUp(m); });
		return stations;
	}

	[Fact]
	public void SightseeingCustomersAreSentToSightsAndServedThenTheTallyCountsThemAndEmptiesThePlane()
	{
		// A 30 s day keeps the stage short. The second flight reuses this agency through the other
		// constructor.
		DestinationStage stage = new DestinationStage(Global.DestinationType.SightSeeing, Global.FlightDestinationType.NewYork, Global.LocationType.Location1, 30.0f);
		// A full plane for Location1 to New York is saved before the stage, so its emptying at the
		// tally can be seen.
		ProfileManager.PlayerProfile.FlightData full = new ProfileManager.PlayerProfile.FlightData();
		full.m_numPassengers = Global.GetMaxPlaneSeats();
		ProfileManager.Instance.CurrentPlayerProfile.AddFlightData(Global.LocationType.Location1, Global.FlightDestinationType.NewYork, full);
		// A fill time of 1000 s keeps the bars almost still on their own. Services then raise
		// satisfaction by 0.3 each, and every customer decides after exactly 1 s.
		List<Station> stations = BuildSightseeing(stage, m => { m.m_maxCustomersForStage = 2; m.m_serviceSatisfactionBoost = 0.3f; m.m_satisfactionFillDuration = 1000.0f; m.m_minCustomerDecisionTime = m.m_maxCustomerDecisionTime = 1.0f; });
		stage.Start(4);

		// The scripted player acts until the tally window shows, with at most 120 s allowed.
		Assert.True(AgencyStage.RunUntil(() => { DestinationStage.PlayFrame(stations); return stage.m_tally.gameObject.active; }, 120.0f));
		Assert.Equal(2, stage.m_topBar.CustomersServed);
		Assert.Equal("0", stage.m_topBar.m_customersLostLabel.Text);
		Assert.Equal(2, stage.m_topBar.Satisfaction);
		// A completed stage moves the New York stage number from 0 to 1. The failed-retry test
		// checks that it stays at 0.
		Assert.Equal(1, ProfileManager.Instance.CurrentPlayerProfile.GetFlightDestinationStageNumber(Global.LocationType.Location1, Global.FlightDestinationType.NewYork));
		// The trip empties its plane, saved.
		ProfileManager.Instance.ReadProfiles();
		// The profiles were read back just above, so the zero passenger count here comes from the
		// saved copy and not from memory.
		Assert.Equal(0, ProfileManager.Instance.CurrentPlayerProfile.GetFlightData(Global.LocationType.Location1, Global.FlightDestinationType.NewYork).m_numPassengers);

		// The continue button shows later than the tally window itself, so the labels are read
		// once the button is up.
		Assert.True(AgencyStage.RunUntil(() => stage.m_tally.m_continueButton.gameObject.active, 10.0f));
		Assert.Equal("2", stage.m_tally.m_satisfactionLabel.Text);
		Assert.Equal("2", stage.m_tally.m_customersServedLabel.Text);
		// Continue on the tally asks for the world map.
		stage.m_tally.m_continueButton.Tap();
		Assert.Equal(ScreenManager.ScreenType.WorldMap, ScreenManager.Instance.AfterLoadScreenType);

		// The next flight, Hawaii's full plane: the world map's travel button, the travel map's
		// next destination and Fly; that destination plays to its tally.
		ProfileManager.PlayerProfile profile = ProfileManager.Instance.CurrentPlayerProfile;
		// Travel is unlocked and Hawaii given a full plane before the world map scene is built, so
		// the map's travel path has a destination to offer.
		profile.DestinationTravelUnlocked = true;
		full = new ProfileManager.PlayerProfile.FlightData();
		full.m_numPassengers = Global.GetMaxPlaneSeats();
		profile.AddFlightData(Global.LocationType.Location1, Global.FlightDestinationType.Hawaii, full);
		WorldMapRoot worldMap = MapsStage.BuildWorldMapScene();
		BootStage.RunUntilScreen(ScreenManager.ScreenType.WorldMap);
		// LoadScreen builds the travel map scenes and uses the travel button's tap as the trigger,
		// returning the travel map root.
		TravelMapRoot travelMap = FrontendStage.LoadScreen(ScreenManager.ScreenType.TravelMap, MapsStage.BuildTravelMapScenes, worldMap.m_travelButton.Tap);
		FrontendStage.Tap(travelMap.m_travelMapInterfaceScreen.m_nextButton);
		// 1.2 s lets the next button's change of destination finish before Fly is tapped.
		Host.Run(1.2f);
		// This time the destination is loaded by the travel map's Fly, not by Boot, so
		// Game.CurrentFlightDestination comes from what the travel map chose.
		stage = new DestinationStage(stage.m_agency, 30.0f, travelMap.m_travelMapInterfaceScreen.m_flyButton.Tap);
		// Only one customer keeps the second stage short. The satisfaction durations are left at
		// the mode's defaults.
		stations = BuildSightseeing(stage, m => { m.m_maxCustomersForStage = 1; m.m_minCustomerDecisionTime = m.m_maxCustomerDecisionTime = 1.0f; });
		stage.Start(4);
		// Hawaii, reached after one press of next, shows that the destination came from the travel
		// map.
		Assert.Equal(Global.FlightDestinationType.Hawaii, Game.CurrentFlightDestination);
		Assert.True(AgencyStage.RunUntil(() => { DestinationStage.PlayFrame(stations); return stage.m_tally.gameObject.active; }, 60.0f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SightseeingCustomersLeftWaitingAreLostUntilTheFailedWindowOffersARetry()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.SightSeeing, Global.FlightDestinationType.NewYork, Global.LocationType.Location1, 60.0f);
		// Nobody plays. Customers arrive every 0.5 s and their bars empty within 2 s, so three are
		// lost quickly.
		BuildSightseeing(stage, m => { m.m_satisfactionFillDuration = 1000.0f; m.m_satisfactionDrainDuration = 2.0f; m.m_minCustomerSpawnTime = m.m_maxCustomerSpawnTime = 0.5f; });
		stage.Start(4);

		// The condition is checked each frame, so the loop stops on the frame the last life goes.
		Assert.True(AgencyStage.RunUntil(() => stage.m_topBar.NumLivesRemaining <= 0, 30.0f));
		Assert.Equal("3", stage.m_topBar.m_customersLostLabel.Text);
		Assert.Equal(0, stage.m_topBar.CustomersServed);
		// One more frame lets the mode move into its Failed state.
		Host.Frame();
		Assert.Equal("Failed", CareerStage.GameState);
		// The failed window is still hidden 2.5 s after the failure and appears within the
		// following second.
		Host.Run(2.5f);
		Assert.False(stage.m_failed.gameObject.active);
		Assert.True(AgencyStage.RunUntil(() => stage.m_failed.gameObject.active, 1.0f));

		// Yes on the failed window is the retry: it asks to load the destination screen again.
		stage.m_failed.m_yesButton.Tap();
		Assert.Equal(ScreenManager.ScreenType.Destination, ScreenManager.Instance.AfterLoadScreenType);
		Host.Frame();
		// After a frame the old root has been destroyed, and Unity's == compares a destroyed
		// object equal to null.
		Assert.True(stage.m_root == null);
		// A retried stage does not move the stage number past 0.
		Assert.Equal(0, ProfileManager.Instance.CurrentPlayerProfile.GetFlightDestinationStageNumber(Global.LocationType.Location1, Global.FlightDestinationType.NewYork));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SatisfactionFillsWhileContentToAServedRewardAndDrainsWhileWaitingToALostLife()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.SightSeeing, Global.FlightDestinationType.NewYork, Global.LocationType.Location1, 60.0f);
		// With no sightseeing requests and one info request allowed, the first customer asks for
		// info and nobody serves it. The second, arriving 3 s later, has no request left and sits
		// content. A 10 s decision time keeps both in those states while they are measured.
		BuildSightseeing(stage, m => {
			m.m_maxCustomersForStage = 2;
			m.m_maxSightseeingRequests = 0;
			m.m_maxInfoRequests = 1;
			m.m_minCustomerSpawnTime = m.m_maxCustomerSpawnTime = 3.0f;
			m.m_minCustomerDecisionTime = m.m_maxCustomerDecisionTime = 10.0f;
			// If a full bar fills in 16 s and empties in 8 s at a steady rate, one second adds
			// about 0.0625 and removes about 0.125, which clears the 0.05 and 0.1 margins asserted
			// below.
			m.m_satisfactionFillDuration = 16.0f;
			m.m_satisfactionDrainDuration = 8.0f; });
		stage.Start(4);

		// The first customer asks for information and is left waiting; the second finds the one
		// information request taken and sits content.
		Assert.True(AgencyStage.RunUntil(() => CharacterManager.NumActiveCustomers == 2 && CharacterManager.ActiveCustomers[0].DesiredService == ServicesManager.ServiceType.Info, 20.0f));
		// Each sightseeing customer's mode object owns its satisfaction bar, reached through a
		// cast of GameModeCustomer.
		SatisfactionController waiting = ((GameModeDestinationSightSeeingCustomer)CharacterManager.ActiveCustomers[0].GameModeCustomer).SatisfactionController;
		SatisfactionController content = ((GameModeDestinationSightSeeingCustomer)CharacterManager.ActiveCustomers[1].GameModeCustomer).SatisfactionController;
		// Satisfaction is sampled only once the content customer has reached a station.
		Assert.True(AgencyStage.RunUntil(() => CharacterManager.ActiveCustomers[1].CurrentStation != null, 10.0f));
		float waitingBefore = waiting.Satisfaction;
		float contentBefore = content.Satisfaction;
		Host.Run(1.0f);
		Assert.True(waiting.Satisfaction < waitingBefore - 0.1f);
		Assert.True(content.Satisfaction > contentBefore + 0.05f);

		// The drained customer ends as one lost and the content one ends as one served, both
		// within 20 s.
		Assert.True(AgencyStage.RunUntil(() => stage.m_topBar.m_customersLostLabel.Text == "1" && stage.m_topBar.CustomersServed == 1, 20.0f));
		// One loss out of three lives leaves two.
		Assert.Equal(2, stage.m_topBar.NumLivesRemaining);
		Assert.Equal(1, stage.m_topBar.Satisfaction);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ASightseeingCustomerReusedFromThePoolAsksForInfoAgain()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.SightSeeing, Global.FlightDestinationType.NewYork, Global.LocationType.Location1, 60.0f);
		// A service boost of 1.0 fills a bar in one go, and 1000 s durations stop the bars
		// changing on their own. A 30 s spawn gap makes the second arrival come well after the
		// first has left, so it can reuse the pooled object.
		List<Station> stations = BuildSightseeing(stage, m => {
			m.m_maxCustomersForStage = 2;
			m.m_maxSightseeingRequests = 0;
			m.m_serviceSatisfactionBoost = 1.0f;
			m.m_minCustomerDecisionTime = m.m_maxCustomerDecisionTime = 1.0f;
			m.m_minCustomerSpawnTime = m.m_maxCustomerSpawnTime = 30.0f;
			m.m_satisfactionFillDuration = m.m_satisfactionDrainDuration = 1000.0f; });
		stage.Start(4);

		// The first customer is given its info and leaves served; the second is the same object.
		Customer first = null;
		Assert.True(AgencyStage.RunUntil(() => {
			DestinationStage.PlayFrame(stations);
			// The first customer seen is kept by reference. The ?? keeps later frames from
			// replacing it.
			first = first ?? (CharacterManager.NumActiveCustomers > 0 ? CharacterManager.ActiveCustomers[0] : null);
			// Served once with nobody left active means the first customer has gone.
			return stage.m_topBar.CustomersServed == 1 && CharacterManager.NumActiveCustomers == 0; }, 40.0f));
		Assert.True(AgencyStage.RunUntil(() => CharacterManager.NumActiveCustomers == 1, 20.0f));
		// Assert.Same compares references: the second arrival is the very object the first one
		// was.
		Assert.Same(first, CharacterManager.ActiveCustomers[0]);
		// Sightseeing requests are capped at zero, so a second service means the reused customer
		// asked for info again.
		Assert.True(AgencyStage.RunUntil(() => { DestinationStage.PlayFrame(stations); return stage.m_topBar.CustomersServed == 2; }, 40.0f));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SightseeingRequestsOfAKindAreCappedAcrossTheStage()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.SightSeeing, Global.FlightDestinationType.NewYork, Global.LocationType.Location1, 60.0f);
		BuildSightseeing(stage, m => {
			// Three customers arriving every 0.5 s, against a cap of one sightseeing and one info
			// request, leaves one customer with nothing to ask for.
			m.m_maxCustomersForStage = 3;
			m.m_maxSightseeingRequests = 1;
			m.m_maxInfoRequests = 1;
			m.m_minCustomerSpawnTime = m.m_maxCustomerSpawnTime = 0.5f;
			m.m_satisfactionFillDuration = m.m_satisfactionDrainDuration = 1000.0f; });
		stage.Start(4);

		int mostSightseeing = 0;
		int mostInfo = 0;
		// The condition always returns false, so RunUntil runs the full 20 s and its result is
		// ignored. Each frame, the highest count of active customers per request kind is recorded.
		AgencyStage.RunUntil(() => {
			mostSightseeing = System.Math.Max(mostSightseeing, CharacterManager.ActiveCustomers.FindAll(c => c.DesiredService == ServicesManager.ServiceType.Sightseeing).Count);
			mostInfo = System.Math.Max(mostInfo, CharacterManager.ActiveCustomers.FindAll(c => c.DesiredService == ServicesManager.ServiceType.Info).Count);
			return false; }, 20.0f);
		Assert.Equal(1, mostSightseeing);
		Assert.Equal(1, mostInfo);
		// The third customer still stays on the stage even when it has no request.
		Assert.Equal(3, CharacterManager.NumActiveCustomers);
		// Exactly one customer sits in the waiting area asking for nothing.
		Assert.Single(CharacterManager.ActiveCustomers.FindAll(c => c.DesiredService == ServicesManager.ServiceType.None && c.CurrentStation == stage.m_waiting));
		Assert.Empty(Host.Errors);
	}
	#endregion

	#region Food
	/// <summary>
	/// Holds what PlayFood and the tests need after BuildFood: the food mode and the coffee
	/// machine.
	/// </summary>
	class FoodScene
	{
		public GameModeDestinationFood m_gameMode;
		public FoodDrinkMakerStation m_drinkMaker;
	}

	/// <summary>
	/// The animation names given to every plate and drink sprite. The same list serves all dishes
	/// and the coconut.
	/// </summary>
	static readonly string[] PLATE_ANIMATIONS = { "foodplate_salad", "foodplate_soup", "foodplate_steak", "foodplate_cheesecake", "foodplate_coffee", "foodplate_coconut",
		"foodplate_frenchonion", "foodplate_chicken", "foodplate_cheese", "foodplate_cremebrulee", "foodplate_used", "foodplate_bruschetta", "foodplate_pizza",
		"foodplate_spaghetti", "foodplate_gelato", "foodplate_latte" };

	/// <summary>
	/// Adds a child named Sprite with a PackedSprite that has one UVAnimation per given name, in
	/// the given order.
	/// </summary>
	static PackedSprite NamedSprite(GameObject parent, params string[] names)
	{
		PackedSprite sprite = FrontendStage.Child(parent, "Sprite").AddComponent<PackedSprite>();
		sprite.animations = System.Array.ConvertAll(names, n => new UVAnimation(n, 1, 0f, false));
		return sprite;
	}

	/// <summary>
	/// A plate (or drink) prefab: clickable, showing its dish by the named animations.
	/// </summary>
	static GameObject PlatePrefab(DestinationStage stage, string name)
	{
		// The prefab comes from the agency stage. The 30 by 30 collider lets a click at the
		// plate's position land on it.
		GameObject plate = stage.m_agency.Prefab(name);
		plate.AddComponent<BoxCollider>().size = new Vector3(30, 30, 10);
		FoodPlateStation station = plate.AddComponent<FoodPlateStation>();
		station.m_sprite = NamedSprite(plate, PLATE_ANIMATIONS);
		// The single player location is left at its default values.
		station.m_playerLocations = new Station.Location[] { new Station.Location() };
		return plate;
	}

	/// <summary>
	/// Two tables of two seats, a kitchen counter keeping a plate of each given dish, a coffee
	/// machine making two coffees, the food root and the food mode with the order sequence.
	/// </summary>
	static FoodScene BuildFood(DestinationStage stage, FoodPlateStation.FoodType[] dishes, System.Action<GameModeDestinationFood> setUp)
	{
		FoodScene scene = new FoodScene();
		// One waiting seat. Customers are seated at the tables.
		stage.BuildWaiting(1);
		for (int i = 0; i < 2; i++)
		{
			// Tables sit at x -250 and 0. Each has two seats 40 either side of it and a player
			// spot below it.
			AgencyStage.BuildStation<FoodTableStation>(Station.StationType.FoodTable, new Vector3(-250 + i * 250, 150, 0),
				new Vector3[] { new Vector3(-40, -50, 0), new Vector3(40, -50, 0) }, new Vector3[] { new Vector3(0, -110, 0) }, false);
		}

		// The same plate prefab is handed out by both the counter and the coffee machine. Its
		// service time is 0.5 s.
		GameObject plate = PlatePrefab(stage, "FoodPlate");
		plate.GetComponent<FoodPlateStation>().m_serviceTime = 0.5f;

		// The counters hand their plates to their parent, the stage's kitchen.
		GameObject kitchen = new GameObject("Kitchen");
		GameObject makerObject = new GameObject("FoodMaker");
		makerObject.transform.parent = kitchen.transform;
		// The maker stays inactive while its fields are set, the same order BuildRoot uses, and is
		// switched on only when they are all filled.
		makerObject.active = false;
		makerObject.transform.position = new Vector3(200, -250, 0);
		FoodMakerStation maker = makerObject.AddComponent<FoodMakerStation>();
		maker.m_sprite = NamedSprite(makerObject, "stand_idle", "stand_action_01", "stand_action_02", "work");
		// A slot per dish: the counter keeps one plate of each.
		maker.m_foodLocations = System.Array.ConvertAll(dishes, d => new Station.Location { m_position = new Vector3(-60 + 120 * System.Array.IndexOf(dishes, d), 0, 0) });
		maker.m_foodTypeToSpawn = dishes;
		maker.m_foodPrefabToDispense = plate;
		maker.m_foodPlatePlayerOffset = new Vector3(0, 60, 0);
		maker.m_makingFoodDuration = 0.5f;
		makerObject.active = true;

		GameObject drinkObject = new GameObject("FoodDrinkMaker");
		drinkObject.transform.parent = kitchen.transform;
		drinkObject.active = false;
		drinkObject.transform.position = new Vector3(-200, -250, 0);
		// A 60 by 60 collider makes the machine clickable at its position.
		BoxCollider drinkCollider = drinkObject.AddComponent<BoxCollider>();
		drinkCollider.size = new Vector3(60, 60, 10);
		scene.m_drinkMaker = drinkObject.AddComponent<FoodDrinkMakerStation>();
		GameObject timerObject = FrontendStage.Child(drinkObject, "Timer");
		// The timer child is given a MeshRenderer as well as a PackedSprite.
		timerObject.AddComponent<MeshRenderer>();
		scene.m_drinkMaker.m_timerSprite = timerObject.AddComponent<PackedSprite>();
		scene.m_drinkMaker.m_timerSprite.animations = new UVAnimation[] { new UVAnimation("timer", 8, 0f, false) };
		scene.m_drinkMaker.m_drinkPrefabToDispense = plate;
		// Two drink slots, at x -40 and 40, let the machine hold two coffees.
		scene.m_drinkMaker.m_drinkLocations = new Station.Location[] { new Station.Location { m_position = new Vector3(-40, 50, 0) }, new Station.Location { m_position = new Vector3(40, 50, 0) } };
		scene.m_drinkMaker.m_playerLocations = new Station.Location[] { new Station.Location { m_position = new Vector3(0, 60, 0) } };
		scene.m_drinkMaker.m_foodPlatePlayerOffset = new Vector3(0, 60, 0);
		scene.m_drinkMaker.m_makingDrinksDuration = 0.5f;
		drinkObject.active = true;

		// The take-order tutorial is an empty object, just so the root's field is not empty.
		DestinationStage.BuildTypeRoot<DestinationTypeFoodRoot>(r => r.m_takeOrderTutorial = new GameObject("TakeOrderTutorial"));
		scene.m_gameMode = DestinationStage.BuildGameMode<GameModeDestinationFood>(m => {
			m.m_satisfactionControllerPrefab = stage.m_satisfactionPrefab;
			// No required random food, so orders come only from the sequence the test sets.
			// Decisions take 0.5 s.
			m.m_requiredRandomFood = new GameModeDestinationFood.FoodInfo[0];
			m.m_minCustomerDecisionTime = m.m_maxCustomerDecisionTime = 0.5f;
			setUp(m); });
		return scene;
	}

	static FoodPlateStation.FoodType DesiredFood(Customer customer)
	{
		// The wanted dish is a private field, read by reflection. If that field is renamed,
		// GetField returns null and this line throws.
		return (FoodPlateStation.FoodType)typeof(GameModeDestinationFoodCustomer).GetField("m_desiredFoodType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(customer.GameModeCustomer);
	}

	static FoodPlateStation FindPlate(FoodPlateStation.FoodType foodType)
	{
		// Returns the first highlightable plate of the type that FindObjectsOfType yields, or null
		// when there is none.
		foreach (FoodPlateStation plate in Object.FindObjectsOfType(typeof(FoodPlateStation)))
		{
			if (plate.FoodPlateType == foodType && plate.IsHighlightable)
			{
				return plate;
			}
		}
		return null;
	}

	static bool PlayerIdle()
	{
		return CharacterManager.Player.BrainController.CurrentState.Name == "Idle";
	}

	static bool Carries(FoodPlateStation.FoodType foodType)
	{
		// Each carried item is expected to have a FoodPlateStation. Plates and drinks both come
		// from PlatePrefab.
		return CharacterManager.Player.GetItemsBeingCarried().Exists(item => item.GetComponent<FoodPlateStation>().FoodPlateType == foodType);
	}

	/// <summary>
	/// Plays the food stage as the player would, one action a frame while the player is idle: the
	/// menu is taken with empty hands; a dish is served when carried, else picked up from the
	/// counter, and a coffee is made when none is there.
	/// </summary>
	static void PlayFood(FoodScene scene)
	{
		// While the player is missing or busy, the only thing done is to advance one frame, so at
		// most one click is made per idle moment.
		if (CharacterManager.Player == null || CharacterManager.Player.BrainController.CurrentState == null || CharacterManager.Player.BrainController.CurrentState.Name != "Idle")
		{
			Host.Frame();
			return;
		}
		// The loop runs over a copy, so the active list can change without breaking it.
		foreach (Customer customer in new List<Customer>(CharacterManager.ActiveCustomers))
		{
			if (customer.CurrentStation == null || !customer.WaitingForServiceAtStation)
			{
				continue;
			}
			// A menu is taken only with empty hands. With a plate in hand, the loop moves on to
			// other customers.
			if (customer.DesiredService == ServicesManager.ServiceType.Menu && CharacterManager.Player.GetItemsBeingCarried().Count == 0)
			{
				AgencyStage.Click(AgencyStage.Body(customer));
				return;
			}
			if (customer.DesiredService != ServicesManager.ServiceType.Food)
			{
				continue;
			}
			FoodPlateStation.FoodType foodType = DesiredFood(customer);
			if (Carries(foodType))
			{
				AgencyStage.Click(AgencyStage.Body(customer));
				return;
			}
			// A plate that carries an iTween component is still moving and is skipped until the
			// tween is gone.
			foreach (FoodPlateStation plate in Object.FindObjectsOfType(typeof(FoodPlateStation)))
			{
				if (plate.FoodPlateType == foodType && plate.IsHighlightable && plate.gameObject.GetComponent<iTween>() == null)
				{
					AgencyStage.Click(plate.transform.position);
					return;
				}
			}
			// A coffee is made only when no coffee plate is there to pick up and the machine can
			// take the player's action.
			if (foodType == FoodPlateStation.FoodType.Coffee && scene.m_drinkMaker.CanPerformActionAtEmptyStation(CharacterManager.Player))
			{
				AgencyStage.Click(scene.m_drinkMaker.transform.position);
				return;
			}
		}
		// When no customer gave anything to do, time moves on one frame.
		Host.Frame();
	}

	[Fact]
	public void FoodTablesOrderFromTheMenuAndAreServedTheirDishesAndCoffees()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.Food, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 40.0f);
		// Two dishes on the counter, but the orders run soup then coffee. With two items required,
		// each customer needs both.
		FoodScene scene = BuildFood(stage, new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.Soup, FoodPlateStation.FoodType.Salad }, m => {
			m.m_foodSequence = new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.Soup, FoodPlateStation.FoodType.Coffee };
			m.m_numRequiredItems = 2;
			m.m_maxCustomersForStage = 2;
			m.m_desiredNumSingleOccupantTables = 2;
			m.m_serviceSatisfactionBoost = 0.3f; });
		stage.Start(4);

		Assert.True(AgencyStage.RunUntil(() => { PlayFood(scene); return stage.m_tally.gameObject.active; }, 150.0f));
		Assert.Equal(2, stage.m_topBar.CustomersServed);
		Assert.Equal("0", stage.m_topBar.m_customersLostLabel.Text);
		// Every plate picked up was served, so the player's hands end empty.
		Assert.Empty(CharacterManager.Player.GetItemsBeingCarried());
		Assert.Equal(2, stage.m_topBar.Satisfaction);
		// The stage's satisfaction of 2 is saved to Location2's data in the profile.
		Assert.Equal(2, ProfileManager.Instance.CurrentPlayerProfile.GetLocationData(Global.LocationType.Location2).m_satisfaction);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FoodOrderIsServedOnlyWithTheMatchingPlate()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.Food, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 100.0f);
		// The drain time of 1000 s keeps the one customer from being lost while the plates are
		// clicked by hand.
		FoodScene scene = BuildFood(stage, new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.Salad, FoodPlateStation.FoodType.Soup }, m => {
			m.m_foodSequence = new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.Soup };
			m.m_numRequiredItems = 1;
			m.m_maxCustomersForStage = 1;
			m.m_satisfactionDrainDuration = 1000.0f; });
		stage.Start(4);
		// The customer's first request, once seated, is the menu.
		Assert.True(AgencyStage.RunUntil(() => CharacterManager.NumActiveCustomers > 0 && CharacterManager.ActiveCustomers[0].WaitingForServiceAtStation, 20.0f));
		Customer customer = CharacterManager.ActiveCustomers[0];
		Assert.Equal(ServicesManager.ServiceType.Menu, customer.DesiredService);

		// PlayFood takes the order, and the request clears to None. The food request follows
		// within 10 s.
		Assert.True(AgencyStage.RunUntil(() => { PlayFood(scene); return customer.DesiredService == ServicesManager.ServiceType.None; }, 10.0f));
		Assert.True(AgencyStage.RunUntil(() => customer.DesiredService == ServicesManager.ServiceType.Food, 10.0f));

		// A salad carried to the soup order is not served; with the soup as well, the soup is.
		FoodPlateStation salad = FindPlate(FoodPlateStation.FoodType.Salad);
		// The salad is clicked by hand. The wait holds until it is carried and the player is idle
		// again.
		AgencyStage.Click(salad.transform.position);
		Assert.True(AgencyStage.RunUntil(() => Carries(FoodPlateStation.FoodType.Salad) && PlayerIdle(), 10.0f));
		AgencyStage.Click(AgencyStage.Body(customer));
		// Three seconds after the click with the wrong plate, the soup order is still open.
		Host.Run(3.0f);
		Assert.Equal(ServicesManager.ServiceType.Food, customer.DesiredService);
		Assert.True(customer.WaitingForServiceAtStation);

		FoodPlateStation soup = FindPlate(FoodPlateStation.FoodType.Soup);
		// The soup is picked up on top of the salad, so the player carries both when serving.
		AgencyStage.Click(soup.transform.position);
		Assert.True(AgencyStage.RunUntil(() => Carries(FoodPlateStation.FoodType.Soup) && PlayerIdle(), 10.0f));
		// In the food stage the satisfaction bar belongs to the table, reached through the
		// customer's station.
		SatisfactionController tableSatisfaction = ((FoodTableStation)customer.CurrentStation).SatisfactionController;
		float satisfaction = tableSatisfaction.Satisfaction;
		AgencyStage.Click(AgencyStage.Body(customer));
		Assert.True(AgencyStage.RunUntil(() => customer.DesiredService == ServicesManager.ServiceType.None, 10.0f));
		Assert.True(tableSatisfaction.Satisfaction > satisfaction + 0.05f);
		// Serving takes only the matching plate: the salad stays in hand and the soup is gone.
		Assert.True(Carries(FoodPlateStation.FoodType.Salad));
		Assert.False(Carries(FoodPlateStation.FoodType.Soup));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FoodTrophiesNeedEightCheeseCakesFiveCoffeesInARowAndAParisRoundWithoutChicken()
	{
		// New York: eight cheesecakes over the whole stage, four to each of two customers.
		DestinationStage stage = new DestinationStage(Global.DestinationType.Food, Global.FlightDestinationType.NewYork, Global.LocationType.Location1, 40.0f);
		// A counter of cheesecakes only. Four required items from a four-cheesecake sequence, for
		// two customers, makes eight in all. The tiny boost and 1000 s durations keep satisfaction
		// from deciding anything.
		FoodScene scene = BuildFood(stage, new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.CheeseCake }, m => {
			m.m_foodSequence = new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.CheeseCake, FoodPlateStation.FoodType.CheeseCake, FoodPlateStation.FoodType.CheeseCake, FoodPlateStation.FoodType.CheeseCake };
			m.m_numRequiredItems = 4;
			m.m_maxCustomersForStage = 2;
			m.m_serviceSatisfactionBoost = 0.02f;
			m.m_satisfactionFillDuration = m.m_satisfactionDrainDuration = 1000.0f; });
		stage.Start(4);
		// At seven cheesecakes the trophy is still locked, so it is the eighth that unlocks it.
		Assert.True(AgencyStage.RunUntil(() => { PlayFood(scene); return scene.m_gameMode.m_numCheeseCakesServed >= 7; }, 200.0f));
		Assert.False(TrophyManager.Instance.IsTrophyUnlocked(TrophyManager.TrophyType.Trophy06_Location01_NYCheeseCake));
		Assert.True(AgencyStage.RunUntil(() => { PlayFood(scene); return scene.m_gameMode.m_numCheeseCakesServed >= 8; }, 60.0f));
		Assert.True(TrophyManager.Instance.IsTrophyUnlocked(TrophyManager.TrophyType.Trophy06_Location01_NYCheeseCake));
		Assert.Empty(Host.Errors);

		// Italy: the menu breaks a run of coffees, so the fifth coffee after it earns the trophy.
		stage = new DestinationStage(Global.DestinationType.Food, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 40.0f);
		// The counter holds salad only because every order in the sequence is a coffee, made at
		// the machine.
		scene = BuildFood(stage, new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.Salad }, m => {
			m.m_foodSequence = new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.Coffee, FoodPlateStation.FoodType.Coffee, FoodPlateStation.FoodType.Coffee, FoodPlateStation.FoodType.Coffee, FoodPlateStation.FoodType.Coffee };
			m.m_numRequiredItems = 5;
			m.m_maxCustomersForStage = 1;
			m.m_serviceSatisfactionBoost = 0.02f;
			m.m_satisfactionFillDuration = m.m_satisfactionDrainDuration = 1000.0f; });
		stage.Start(4);
		// The run counter reaching 4 without the trophy, then 5 with it, places the unlock exactly
		// at the fifth coffee in a row.
		Assert.True(AgencyStage.RunUntil(() => { PlayFood(scene); return scene.m_gameMode.m_numCoffeesServedInARow >= 4; }, 200.0f));
		Assert.False(TrophyManager.Instance.IsTrophyUnlocked(TrophyManager.TrophyType.Trophy16_Location02_BaristaBlitz));
		Assert.True(AgencyStage.RunUntil(() => { PlayFood(scene); return scene.m_gameMode.m_numCoffeesServedInARow >= 5; }, 60.0f));
		Assert.True(TrophyManager.Instance.IsTrophyUnlocked(TrophyManager.TrophyType.Trophy16_Location02_BaristaBlitz));
		Assert.Empty(Host.Errors);

		// Paris: a round played out without chicken is vegetarian once it is over.
		stage = new DestinationStage(Global.DestinationType.Food, Global.FlightDestinationType.Paris, Global.LocationType.Location3, 20.0f);
		// A 20 s Paris day with a single soup customer. No chicken is ever ordered.
		scene = BuildFood(stage, new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.Soup }, m => {
			m.m_foodSequence = new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.Soup };
			m.m_numRequiredItems = 1;
			m.m_maxCustomersForStage = 1;
			m.m_serviceSatisfactionBoost = 0.3f; });
		stage.Start(4);
		// The trophy is still locked after the customer is served and unlocks only once the state
		// reaches GameOver.
		Assert.True(AgencyStage.RunUntil(() => { PlayFood(scene); return stage.m_topBar.CustomersServed == 1; }, 100.0f));
		Assert.False(TrophyManager.Instance.IsTrophyUnlocked(TrophyManager.TrophyType.Trophy22_Location03_Vegetarian));
		Assert.True(AgencyStage.RunUntil(() => CareerStage.GameState == "GameOver", 40.0f));
		Assert.True(TrophyManager.Instance.IsTrophyUnlocked(TrophyManager.TrophyType.Trophy22_Location03_Vegetarian));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FoodTablesLeftHungryFailTheStageAndTheFailedWindowShows()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.Food, Global.FlightDestinationType.Paris, Global.LocationType.Location3, 100.0f);
		// Four customers every 0.5 s with a 3 s drain, and nobody plays, so tables empty out and
		// lives are lost.
		BuildFood(stage, new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.Soup }, m => {
			m.m_foodSequence = new FoodPlateStation.FoodType[] { FoodPlateStation.FoodType.Soup };
			m.m_numRequiredItems = 1;
			m.m_maxCustomersForStage = 4;
			m.m_minCustomerSpawnTime = m.m_maxCustomerSpawnTime = 0.5f;
			m.m_satisfactionDrainDuration = 3.0f; });
		// A counter with more slots than dishes fills them all with its first dish.
		FoodMakerStation maker = (FoodMakerStation)Object.FindObjectOfType(typeof(FoodMakerStation));
		// Three slots replace the single soup slot after BuildFood and before Start, so the
		// counter starts with three soups.
		maker.m_foodLocations = System.Array.ConvertAll(new float[] { -60, 60, 180 }, x => new Station.Location { m_position = new Vector3(x, 0, 0) });
		stage.Start(4);

		AssertThreeLostFailTheStage(stage);
		// All three soups are still on the counter and highlightable: nothing was picked up.
		Assert.Equal(3, System.Array.FindAll(Object.FindObjectsOfType(typeof(FoodPlateStation)), p => ((FoodPlateStation)p).FoodPlateType == FoodPlateStation.FoodType.Soup && ((FoodPlateStation)p).IsHighlightable).Length);
		// No on the failed window asks for the world map instead of a retry.
		stage.m_failed.m_noButton.Tap();
		Assert.Equal(ScreenManager.ScreenType.WorldMap, ScreenManager.Instance.AfterLoadScreenType);
		Assert.Empty(Host.Errors);
	}
	#endregion

	#region Dance
	[Fact]
	public void DanceCustomersDanceToTheSongAndLeaveSatisfiedWhenItsStepsAreHit()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.Dance, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 25.0f);
		// Two dancers, with each correct step adding 0.25 satisfaction. The song and the 0.5 s
		// arrivals come from BuildDance.
		MicroGameDance microDance = stage.BuildDance(m => { m.m_maxCustomersForStage = 2; m.m_correctActionSatisfactionGain = 0.25f; });
		stage.Start(4);

		DancePlayer dancePlayer = new DancePlayer();
		// DancePlayer taps each step on its beat until the tally shows, with at most 90 s allowed.
		Assert.True(AgencyStage.RunUntil(() => { dancePlayer.Frame(microDance); return stage.m_tally.gameObject.active; }, 90.0f));
		Assert.Equal(2, stage.m_topBar.CustomersServed);
		Assert.Equal("0", stage.m_topBar.m_customersLostLabel.Text);
		Assert.Equal(2, stage.m_topBar.Satisfaction);
		// After the stage, the dance micro-game is hidden and has no actions left showing.
		Assert.False(microDance.gameObject.active);
		Assert.Equal(0, microDance.NumActiveActions);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DanceStepsMissedLoseTheDancersUntilTheSongStopsAndTheStageFails()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.Dance, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 120.0f);
		// Nobody taps, so three dancers are lost. The micro-game must also be cleared and hidden
		// after the failure.
		MicroGameDance microDance = stage.BuildDance(m => { m.m_maxCustomersForStage = 3; });
		stage.Start(4);

		AssertThreeLostFailTheStage(stage);
		Assert.Equal(0, microDance.NumActiveActions);
		Assert.False(microDance.gameObject.active);
	}

	/// <summary>
	/// Taps each action of the song on its beat: actions show in song order one lead time before
	/// their beat.
	/// </summary>
	class DancePlayer
	{
		/// <summary>
		/// The parsed beats of the song. Only their actions are used, in song order.
		/// </summary>
		List<KeyValuePair<float, MicroGameDance.ActionType>> m_song = DestinationStage.SongBeats();
		/// <summary>
		/// Pending taps as (due time, action), in the order the actions appeared.
		/// </summary>
		Queue<KeyValuePair<float, MicroGameDance.ActionType>> m_due = new Queue<KeyValuePair<float, MicroGameDance.ActionType>>();
		/// <summary>
		/// Index of the next song beat. It wraps with modulo, so a song that restarts keeps pairing
		/// actions with beats.
		/// </summary>
		int m_next;
		/// <summary>
		/// NumActiveActions as it stood at the end of the previous frame.
		/// </summary>
		int m_lastNumActive;

		public void Frame(MicroGameDance microDance)
		{
			Host.Frame();
			int numActive = microDance.NumActiveActions;
			// Only a rise in the active count adds taps. Each new action gets the next beat and is
			// due one lead time from now: with a lead time of 1.0, an action seen at t = 5.0 is
			// tapped on the first frame at or after 6.0.
			if (numActive > m_lastNumActive)
			{
				for (int i = 0; i < numActive - m_lastNumActive; i++)
				{
					m_due.Enqueue(new KeyValuePair<float, MicroGameDance.ActionType>(Time.time + microDance.m_actionLeadTime, m_song[m_next++ % m_song.Count].Value));
				}
			}
			// At most one tap a frame, taken from the front of the queue.
			if (m_due.Count > 0 && Time.time >= m_due.Peek().Key)
			{
				// The button is indexed by the action's enum value. That matches the order
				// BuildDance made the buttons from Enum.GetNames when the values run from zero in
				// declaration order.
				microDance.m_actionButtons[(int)m_due.Dequeue().Value].Tap();
			}
			// The count is read again after the tap, so an action the tap removes is not taken for
			// a new one next frame.
			m_lastNumActive = microDance.NumActiveActions;
		}
	}
	#endregion

	#region Beach
	class BeachScene
	{
		/// <summary>
		/// The mats and the umbrella, in the order PlayBeach tries them.
		/// </summary>
		public List<Station> m_spots = new List<Station>();
		public BeachDrinkMakerStation m_drinkMaker;
		public MicroGameSlush m_slush;
		public MicroGameGestureWindow m_gesture;
		/// <summary>
		/// -1 means no pour under way, a real time means pouring since then, and 1000001 marks a
		/// pour already stopped.
		/// </summary>
		public float m_pourStartTime = -1.0f;
		public int m_numSlushes;
		public int m_numGestures;
		/// <summary>
		/// Set when the current gesture window has been played, so each showing is played once.
		/// </summary>
		public bool m_gesturePlayed;
	}

	/// <summary>
	/// Two mats and an umbrella on the sand, the coconut drink maker with its slush micro-game and
	/// the mat's gesture game (one stroke) in the beach root, and the beach mode.
	/// </summary>
	static BeachScene BuildBeach(DestinationStage stage, System.Action<GameModeDestinationBeach> setUp)
	{
		BeachScene scene = new BeachScene();
		// Two waiting seats. The mats at x -100 and 100 and the umbrella at 300 each have one seat
		// and one player spot below.
		stage.BuildWaiting(2);
		GameObject sand = new GameObject("Sand");
		scene.m_spots.Add(AgencyStage.BuildStation<BeachMatStation>(Station.StationType.BeachMat, new Vector3(-100, 150, 0), new Vector3[] { Vector3.zero }, new Vector3[] { new Vector3(0, -60, 0) }, false));
		scene.m_spots.Add(AgencyStage.BuildStation<BeachMatStation>(Station.StationType.BeachMat, new Vector3(100, 150, 0), new Vector3[] { Vector3.zero }, new Vector3[] { new Vector3(0, -60, 0) }, false));
		scene.m_spots.Add(AgencyStage.BuildStation<BeachUmbrellaStation>(Station.StationType.BeachUmbrella, new Vector3(300, 150, 0), new Vector3[] { Vector3.zero }, new Vector3[] { new Vector3(0, -60, 0) }, false));

		// The coconut drink is a plate prefab like the food dishes, so it counts as the Coconut
		// food type.
		GameObject drinkPrefab = PlatePrefab(stage, "Coconut");

		scene.m_drinkMaker = AgencyStage.BuildStation<BeachDrinkMakerStation>(Station.StationType.BeachDrinkMaker, new Vector3(-200, -250, 0), new Vector3[0], new Vector3[] { new Vector3(0, 60, 0) }, true);
		// The drink maker is put under a Sand object. Its two slots at x -40 and 40 hold the
		// drinks it makes.
		scene.m_drinkMaker.transform.parent = sand.transform;
		scene.m_drinkMaker.m_drinkPrefabToDispense = drinkPrefab;
		scene.m_drinkMaker.m_foodLocations = new Station.Location[] { new Station.Location { m_position = new Vector3(-40, 50, 0) }, new Station.Location { m_position = new Vector3(40, 50, 0) } };
		scene.m_drinkMaker.m_foodPlatePlayerOffset = new Vector3(0, 60, 0);

		// The slush window needs a pour button and a fill sprite.
		scene.m_slush = new MicroGameStage(stage.m_agency).Window<MicroGameSlush>("MicroGameSlush", g =>
		{
			g.m_pourButton = FrontendStage.Button(g.gameObject, "Pour");
			g.m_fillSprite = MicroGameStage.Sprite("Fill", g.transform, 1);
		});

		// A single stroke at the window's origin, from x -50 to 50.
		scene.m_gesture = DestinationStage.BuildGestureWindow(Vector3.zero, new Vector3(-50, 0, 0), new Vector3(50, 0, 0));

		// The slush micro-game and the gesture game, registered for the Flip service, are in the
		// beach root. The slush tutorial is an empty placeholder object.
		DestinationStage.BuildTypeRoot<DestinationTypeBeachRoot>(r => {
			r.m_microGameSlush = scene.m_slush;
			r.m_startSlushTutorial = new GameObject("StartSlushTutorial");
			r.m_microGames = new DestinationTypeRoot.MicroGameInfo[] { new DestinationTypeRoot.MicroGameInfo { m_serviceType = ServicesManager.ServiceType.Flip, m_microGame = scene.m_gesture } }; });
		DestinationStage.BuildGameMode<GameModeDestinationBeach>(m => {
			m.m_satisfactionControllerPrefab = stage.m_satisfactionPrefab;
			m.m_minCustomerDecisionTime = m.m_maxCustomerDecisionTime = 1.0f;
			setUp(m); });
		return scene;
	}

	/// <summary>
	/// Plays the beach as the player would, one action a frame: a customer asking for a spot is
	/// dragged to a free one; a drink is served when a coconut is in hand, else picked up, else
	/// made with the slush micro-game (poured to between its lines); a customer on a mat asking to
	/// be turned is clicked and the gesture game's strokes followed (mirrored or not).
	/// </summary>
	static void PlayBeach(BeachScene scene)
	{
		// While the gesture game shows, nothing else is done.
		if (scene.m_gesture.gameObject.active)
		{
			if (!scene.m_gesturePlayed)
			{
				scene.m_gesturePlayed = true;
				scene.m_numGestures++;
				// The window is given 0.6 s before the strokes are dragged. TransformPoint turns
				// each stroke's local start and end into world points.
				Host.Run(0.6f);
				foreach (GestureControl stroke in scene.m_gesture.m_gestureControls)
				{
					MicroGameStage.Drag(stroke.transform.TransformPoint(stroke.m_startPosition), stroke.transform.TransformPoint(stroke.m_endPosition), 2);
				}
			}
			Host.Frame();
			return;
		}
		// Once the gesture window is hidden, the next showing gets played again.
		scene.m_gesturePlayed = false;
		if (scene.m_slush.gameObject.active)
		{
			// The first frame of a slush starts the pour and counts it. The second tap stops it
			// 1.75 s later: a pour begun at t = 10.0 stops on the first frame at or after 11.75.
			if (scene.m_pourStartTime < 0.0f)
			{
				scene.m_pourStartTime = Time.time;
				scene.m_numSlushes++;
				scene.m_slush.m_pourButton.Tap();
			}
			else if (Time.time - scene.m_pourStartTime >= 1.75f && scene.m_pourStartTime < 1000000.0f)
			{
				scene.m_slush.m_pourButton.Tap();
				// The marker is above 1000000, so the stop tap is not repeated while the window
				// stays open.
				scene.m_pourStartTime = 1000001.0f;
			}
			Host.Frame();
			return;
		}
		// With the slush closed, the next slush starts a fresh pour.
		scene.m_pourStartTime = -1.0f;

		foreach (Customer customer in new List<Customer>(CharacterManager.ActiveCustomers))
		{
			if (customer.CurrentStation == null || customer.BrainController.CurrentState.Name != "AtStation")
			{
				continue;
			}
			if (customer.WaitingToMoveToAnotherStation)
			{
				// The first mat or umbrella that will take the customer is used.
				Station spot = scene.m_spots.Find(s => s.CanCharacterMoveToThisStation(customer));
				if (spot != null)
				{
					AgencyStage.Drag(AgencyStage.Body(customer), spot.transform.position);
					return;
				}
			}
			// Services are given only while the player is idle.
			if (!customer.WaitingForServiceAtStation || !PlayerIdle())
			{
				continue;
			}
			// A request other than food, such as a turn, or a food request with a coconut already
			// in hand, is handled by clicking the customer.
			if (customer.DesiredService != ServicesManager.ServiceType.Food || Carries(FoodPlateStation.FoodType.Coconut))
			{
				AgencyStage.Click(AgencyStage.Body(customer));
				return;
			}
			FoodPlateStation coconut = FindPlate(FoodPlateStation.FoodType.Coconut);
			// A coconut that is still moving (it has an iTween) is left alone until it stops.
			if (coconut != null && coconut.GetComponent<iTween>() == null)
			{
				AgencyStage.Click(coconut.transform.position);
				return;
			}
			// A new drink is made only when no coconut is out and the maker can take the player's
			// action.
			if (coconut == null && scene.m_drinkMaker.CanPerformActionAtEmptyStation(CharacterManager.Player))
			{
				AgencyStage.Click(scene.m_drinkMaker.transform.position);
				return;
			}
		}
		Host.Frame();
	}

	[Fact]
	public void BeachCustomersAreTakenToMatsAndUmbrellasAndServedCoconutDrinks()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.Beach, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 30.0f);
		// Two customers with a 0.25 boost per service. A fill time of 1000 s leaves satisfaction
		// to the services.
		BeachScene scene = BuildBeach(stage, m => { m.m_maxCustomersForStage = 2; m.m_serviceSatisfactionBoost = 0.25f; m.m_satisfactionFillDuration = 1000.0f; });
		stage.Start(4);
		// The dice, set so that the two customers ask for both a coconut drink and a turn.
		UnityEngine.Random.InitState(1);

		Assert.True(AgencyStage.RunUntil(() => { PlayBeach(scene); return stage.m_tally.gameObject.active; }, 150.0f));
		Assert.Equal(2, stage.m_topBar.CustomersServed);
		Assert.Equal("0", stage.m_topBar.m_customersLostLabel.Text);
		// The run must have made at least one slush and played at least one gesture, so both kinds
		// of service took place.
		Assert.True(scene.m_numSlushes >= 1);
		Assert.True(scene.m_numGestures >= 1);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BeachCustomersLeftOnTheSandFailTheStageAndTheFailedWindowShows()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.Beach, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 100.0f);
		// Three customers arrive every 0.5 s and drain in 2 s with nobody playing, so all three
		// are lost.
		BuildBeach(stage, m => { m.m_maxCustomersForStage = 3; m.m_minCustomerSpawnTime = m.m_maxCustomerSpawnTime = 0.5f; m.m_satisfactionDrainDuration = 2.0f; });
		stage.Start(4);

		AssertThreeLostFailTheStage(stage);
	}
	#endregion
}
