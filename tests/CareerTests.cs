/*
 * Plays career days, the in-game menu, scoring, the career tutorial and endless runs as a player
 * would reach them. Each test boots through CareerStage.Boot, which makes a new profile at a
 * chosen difficulty. It then loads its screen with CareerStage.LoadDay, which builds the stage,
 * stations and characters while the LoadingScreen runs, and advances frames until the game mode's
 * state reaches "InGame". From there the tests tap buttons, press keys, drag and click customers,
 * and check the state name, the top bar, the tally windows and the saved profile file. The Root,
 * TopBar and Profile properties are read afresh on each use, so after a screen reload they point
 * at the new objects.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The career day, its in-game menu and scoring, the career tutorial and endless mode, each from
/// its screen loaded from the title screen with its scenes built as they would load.
/// </summary>
public class CareerTests
{
	/// <summary>
	/// The current screen is cast to InGameScreen, so this is only meant to be read while an
	/// in-game screen is current.
	/// </summary>
	static InGameRoot Root
	{
		get { return ((InGameScreen)ScreenManager.Instance.CurrentScreen).InGameRoot; }
	}

	static InGameTopInterfaceBar TopBar
	{
		get { return Root.m_inGameTopInterfaceBar; }
	}

	static ProfileManager.PlayerProfile Profile
	{
		get { return ProfileManager.Instance.CurrentPlayerProfile; }
	}

	/// <summary>
	/// Boots, loads a career day of the given length and runs until its "InGame" state.
	/// </summary>
	static AgencyStage StartCareerDay(Global.DifficultyType difficulty, float dayDuration, int maxCustomers)
	{
		// The day length is set after booting and before the day loads, so the day that starts
		// uses it.
		AgencyStage stage = CareerStage.Boot(difficulty);
		DayManager.DayDuration = dayDuration;
		CareerStage.LoadDay<GameModeCareer>(stage, ScreenManager.ScreenType.InGame, maxCustomers);
		// RunUntil reports whether the condition came true within ten seconds, which is asserted
		// so that a stall fails here instead of later.
		Assert.True(AgencyStage.RunUntil(() => CareerStage.GameState == "InGame", 10));
		return stage;
	}

	static Station StationOfType(Station.StationType stationType)
	{
		// Stages here are built with BuildStations(1), so the first station of a type is the one
		// the customer is sent to.
		return StationManager.Instance.GetStationsOfType(stationType)[0];
	}

	/// <summary>
	/// Drags the customer to the desk, where the player serves it on a click, and runs until it
	/// wants the next service.
	/// </summary>
	static void ServeAt(Customer customer, Station station, ServicesManager.ServiceType nextService)
	{
		// The drag alone must seat the customer at the desk; the click then starts the service,
		// and the wait ends once the customer asks for the next service, up to fifteen seconds.
		AgencyStage.Drag(AgencyStage.Body(customer), station.transform.position);
		Assert.Same(station, customer.CurrentStation);
		AgencyStage.Click(AgencyStage.Body(customer));
		Assert.True(AgencyStage.RunUntil(() => customer.DesiredService == nextService, 15));
	}

	/// <summary>
	/// Runs until a customer sits in the waiting area and returns it.
	/// </summary>
	static Customer RunUntilCustomerWaits()
	{
		// The null check comes first so the Type read is safe. Requiring the brain state
		// "AtStation" skips customers still walking to the waiting seat.
		Customer found = AgencyStage.RunUntilCustomer(c => c.CurrentStation != null && c.CurrentStation.Type == Station.StationType.Waiting && c.BrainController.CurrentState.Name == "AtStation", 15);
		Assert.NotNull(found);
		return found;
	}

	/// <summary>
	/// Boots and loads the career tutorial as the player reaches it: from how-to-play (its
	/// tutorial button, then Yes) or from the agency map (a career while the tutorial is unseen),
	/// and runs until its start dialog shows.
	/// </summary>
	static InGameTutorialRoot LoadTutorial(Global.DifficultyType difficulty, bool fromHowToPlay)
	{
		AgencyStage stage = CareerStage.Boot(difficulty);
		Action load;
		if (fromHowToPlay)
		{
			// The tutorial button opens the play-tutorial prompt, and its Yes tap is handed to
			// LoadDay as the load action, so the scenes are built while the LoadingScreen it
			// starts is running.
			HowToPlayRoot howToPlay = FrontendStage.LoadScreen(ScreenManager.ScreenType.HowToPlay, FrontendStage.BuildHowToPlayScene);
			FrontendStage.Tap(howToPlay.GetComponentInChildren<HowToPlayInterfaceScreen>().m_tutorialButton);
			load = howToPlay.m_playTutorialYesNoDialog.m_yesButton.Tap;
		}
		else
		{
			AgencyMapRoot agencyMap = FrontendStage.LoadScreen(ScreenManager.ScreenType.AgencyMap, MapsStage.BuildAgencyMapScene);
			load = agencyMap.m_agencies[0].m_careerButton.Tap;
		}
		CareerStage.LoadDay<GameModeCareerTutorial>(stage, ScreenManager.ScreenType.InGameTutorial, 1, load);
		// Game records which route the tutorial was loaded from, and the skip test later relies on
		// this.
		Assert.Equal(fromHowToPlay, Game.LoadedTutorialFromHowToPlay);
		Assert.Equal(Global.GameModeType.CareerTutorial, Game.GameModeType);
		InGameTutorialRoot tutorialRoot = ((InGameTutorialScreen)ScreenManager.Instance.CurrentScreen).InGameTutorialRoot;
		// The start dialog appears some frames after the day starts, so the test waits for it
		// before returning.
		Assert.True(AgencyStage.RunUntil(() => tutorialRoot.m_startDialog.gameObject.active, 10));
		return tutorialRoot;
	}

	#region Jobs
	[Fact]
	public void ACareerDayGoesFromIntroThroughTheTallyToTheWorldMap()
	{
		AgencyStage stage = CareerStage.Boot(Global.DifficultyType.Beginner);
		// A five-second day with no customers ends on the clock alone, so the tally follows
		// quickly.
		DayManager.DayDuration = 5;
		CareerStage.LoadDay<GameModeCareer>(stage, ScreenManager.ScreenType.InGame, 0);

		Assert.IsType<InGameScreen>(ScreenManager.Instance.CurrentScreen);
		// The career screen reports its game mode type as Stickler.
		Assert.Equal(Global.GameModeType.Stickler, Game.GameModeType);
		// Intro ends as the player has walked in to its spot.
		Assert.True(AgencyStage.RunUntil(() => CareerStage.GameState == "InGame", 10));
		Assert.Equal(new Vector3(0, -50, 0), CharacterManager.Player.Position);
		Assert.True(Root.m_gameStartNotifierWindow.gameObject.active);
		Assert.True(TopBar.m_clockSprite.gameObject.active);
		Assert.True(CharacterManager.SpawnCustomers);

		// Two passengers for New York (one already booked in the profile), earned this day.
		ProfileManager.PlayerProfile.FlightData booked = new ProfileManager.PlayerProfile.FlightData();
		booked.m_numPassengers = 1;
		Profile.AddFlightData(Game.CurrentLocation, Global.FlightDestinationType.NewYork, booked);
		Root.m_inGameFlightDestinationTallyScreen.AddPassengerToFlightDestination(Global.FlightDestinationType.NewYork, 2);
		ScreenManager.Instance.CurrentScreen.GameMode.AddToScore(40);
		TopBar.AddToExcitement(30, TopBar.gameObject);

		// After three of the five seconds the day is still running and the clock bar is under
		// half, since it counts down (3 of 5 seconds gone leaves 0.4).
		Host.Run(3);
		Assert.Equal("InGame", CareerStage.GameState);
		Assert.True(TopBar.m_clockBar.Value < 0.5f);
		Assert.True(AgencyStage.RunUntil(() => CareerStage.GameState == "GameOver", 3));
		Assert.True(Root.m_gameEndNotifierWindow.gameObject.active);

		InGameTallyScreen tally = (InGameTallyScreen)Root.m_inGameTallyScreen;
		Assert.True(AgencyStage.RunUntil(() => tally.gameObject.active, 5));
		// The 40 added to the score becomes the location's money, and the day advances the stage
		// number to 1. The excitement of 30 is checked in the saved text, which depends on the
		// file's exact "name": value spacing.
		Assert.Equal(40, Profile.GetLocationData(Game.CurrentLocation).m_money);
		Assert.Equal(1, Profile.GetLocationStageNumber(Game.CurrentLocation));
		Assert.Contains("\"m_excitement\": 30", System.IO.File.ReadAllText(ProfileManager.PathForDocumentsFile()));
		Assert.True(AgencyStage.RunUntil(() => tally.m_continueButton.gameObject.active, 6));
		Assert.Equal("$40", tally.m_moneyLabel.Text);
		// No customers were served, since none could spawn.
		Assert.Equal("0", tally.m_customersLabel.Text);

		FrontendStage.Tap(tally.m_continueButton);
		InGameFlightDestinationTallyScreen flightTally = Root.m_inGameFlightDestinationTallyScreen;
		Assert.True(flightTally.gameObject.active);
		// One passenger was booked before the day and two were earned during it: 1 + 2 = 3, both
		// in the profile and in the saved file.
		Assert.Equal(3, Profile.GetFlightData(Game.CurrentLocation, Global.FlightDestinationType.NewYork).m_numPassengers);
		Assert.True(Profile.ShoppingUnlocked);
		// Three passengers to New York leave destination travel locked, whereas the flight-tally
		// test below unlocks it once New York holds a full plane.
		Assert.False(Profile.DestinationTravelUnlocked);
		Assert.Contains("\"m_numPassengers\": 3", System.IO.File.ReadAllText(ProfileManager.PathForDocumentsFile()));
		Assert.True(AgencyStage.RunUntil(() => flightTally.m_continueButton.gameObject.active, 10));
		FlightSeatingPlan seatingPlan = flightTally.GetComponentInChildren<FlightSeatingPlan>();
		Assert.Equal(3, seatingPlan.CurrentNumFullSeats);

		FrontendStage.Tap(flightTally.m_continueButton);
		BootStage.RunUntilScreen(ScreenManager.ScreenType.WorldMap);
		Assert.Equal(ScreenManager.ScreenType.WorldMap, ScreenManager.Instance.CurrentScreenType);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EscapeOrTheMenuButtonPausesAndOpensTheMenuWhoseButtonsWork()
	{
		// A 600-second day never ends during the test, and with no customers nothing else changes
		// the state.
		StartCareerDay(Global.DifficultyType.Beginner, 600, 0);
		InGameMainMenu menu = Root.m_inGameMainMenu;

		// Escape opens the menu and stops time in one frame; a second Escape closes it and
		// restores a timeScale of 1, checked after a second of frames.
		FrontendStage.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(menu.gameObject.active);
		Assert.True(Time.timeScale < 0.001f);

		FrontendStage.PressKey(KeyCode.Escape);
		Host.Run(1);
		Assert.False(menu.gameObject.active);
		Assert.Equal(1.0f, Time.timeScale);

		FrontendStage.Tap(TopBar.m_menuButton);
		Assert.True(menu.gameObject.active);
		// The options button closes the menu and opens the options dialog in its place.
		FrontendStage.Tap(menu.m_optionsButton);
		Host.Run(1);
		Assert.False(menu.gameObject.active);
		Assert.True(menu.m_optionsDialogPC.gameObject.active);
		FrontendStage.Tap(menu.m_optionsDialogPC.m_closeButton);
		Host.Run(1);
		Assert.False(menu.m_optionsDialogPC.gameObject.active);

		FrontendStage.Tap(TopBar.m_menuButton);
		FrontendStage.Tap(menu.m_resumeButton);
		Host.Run(1);
		Assert.False(menu.gameObject.active);
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Equal("InGame", CareerStage.GameState);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(true, ScreenManager.ScreenType.Frontend)]
	[InlineData(false, ScreenManager.ScreenType.WorldMap)]
	public void TheMenusPromptsLeaveTheDayForTheTitleScreenOrTheWorldMap(bool mainMenu, ScreenManager.ScreenType nextScreen)
	{
		StartCareerDay(Global.DifficultyType.Beginner, 600, 0);
		InGameMainMenu menu = Root.m_inGameMainMenu;
		FrontendStage.Tap(TopBar.m_menuButton);
		FrontendStage.Tap(mainMenu ? menu.m_mainMenuButton : menu.m_worldMapButton);
		YesNoDialog prompt = (YesNoDialog)(mainMenu ? menu.m_mainMenuYesNoPrompt : menu.m_worldMapYesNoPrompt);
		Assert.True(prompt.gameObject.active);
		// Escape neither bypasses the prompt nor reopens the menu over it.
		Host.Run(1);
		FrontendStage.PressKey(KeyCode.Escape);
		Host.Run(1);
		Assert.True(prompt.gameObject.active);
		Assert.False(menu.gameObject.active);

		FrontendStage.Tap(prompt.m_yesButton);
		BootStage.RunUntilScreen(nextScreen);
		Assert.Equal(nextScreen, ScreenManager.Instance.CurrentScreenType);
		// Leaving from the prompt does not carry the menu's pause into the next screen.
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PayingCustomersScoreOnTheBarWithFloatingTextAndALostCustomerCostsALife()
	{
		// A Casual day allowing a single customer at a time makes the first waiting customer the
		// one served.
		StartCareerDay(Global.DifficultyType.Casual, 600, 1);
		// The flight seats its passenger on the first plane not yet full.
		ProfileManager.PlayerProfile.FlightData full = new ProfileManager.PlayerProfile.FlightData();
		// New York is already full, so the customer's flight goes to Hawaii. Passenger counts
		// include those booked in the profile, so New York reads the full seat count before and
		// after, while Hawaii goes from 0 to 1.
		full.m_numPassengers = Global.GetMaxPlaneSeats();
		Profile.AddFlightData(Game.CurrentLocation, Global.FlightDestinationType.NewYork, full);
		Customer customer = RunUntilCustomerWaits();
		// The brochure desk leads to wanting a flight, the destination desk to wanting to pay, and
		// the customer then moves to the cash desk, where a click takes the money.
		ServeAt(customer, StationOfType(Station.StationType.Brochure), ServicesManager.ServiceType.Flight);
		Assert.Equal(0, Root.m_inGameFlightDestinationTallyScreen.GetNumPassengersOnFlightDestination(Global.FlightDestinationType.Hawaii));
		ServeAt(customer, StationOfType(Station.StationType.Destination), ServicesManager.ServiceType.Pay);
		Assert.Equal(Global.GetMaxPlaneSeats(), Root.m_inGameFlightDestinationTallyScreen.GetNumPassengersOnFlightDestination(Global.FlightDestinationType.NewYork));
		Assert.Equal(1, Root.m_inGameFlightDestinationTallyScreen.GetNumPassengersOnFlightDestination(Global.FlightDestinationType.Hawaii));
		Assert.True(AgencyStage.RunUntil(() => customer.CurrentStation != null && customer.CurrentStation.Type == Station.StationType.Cash && customer.WaitingForServiceAtStation, 15));
		AgencyStage.Click(AgencyStage.Body(customer));
		Assert.True(AgencyStage.RunUntil(() => TopBar.MoneyEarned > 0, 15));

		// The payment of 25 shows in the money earned, the money label and the served count.
		Assert.Equal(25, TopBar.MoneyEarned);
		Assert.Equal("$25", TopBar.m_moneyVariable.Text);
		Assert.Equal("1", TopBar.m_customersServedVariable.Text);
		// The floating text is found by its name prefix, because copies made from the prefab keep
		// the prefab's name at the start; it is placed under the same parent as the customer.
		BMTextMesh floatingText = (BMTextMesh)Array.Find(UnityEngine.Object.FindObjectsOfType(typeof(BMTextMesh)), t => t.name.StartsWith("FloatingMoneyText"));
		Assert.Equal("$25", floatingText.Text);
		Assert.Same(customer.transform.parent, floatingText.transform.parent);

		// The next customer runs out of patience.
		Customer lostCustomer = RunUntilCustomerWaits();
		// Patience can take a long time to run out, hence the 90-second limit; the lost customer
		// takes lives from 3 to 2.
		Assert.True(AgencyStage.RunUntil(() => TopBar.NumLivesRemaining == 2, 90));
		Assert.Equal("LeaveAgency", lostCustomer.BrainController.CurrentState.Name);
		Assert.False(TopBar.m_lifeSprites[0].gameObject.active);
		Host.Run(3);
		// Three seconds later the first life sprite is visible again and the second is hidden.
		Assert.True(TopBar.m_lifeSprites[0].gameObject.active);
		Assert.False(TopBar.m_lifeSprites[1].gameObject.active);
		// The lost customer does not change the money earned.
		Assert.Equal(25, TopBar.MoneyEarned);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheTutorialFromHowToPlayGoesThroughItsStepsWithScriptedCustomersAndBack()
	{
		InGameTutorialRoot tutorialRoot = LoadTutorial(Global.DifficultyType.Expert, true);
		Assert.Equal("InGame", CareerStage.GameState);
		// The tutorial scripts its own customers, so the usual spawning is off.
		Assert.False(CharacterManager.SpawnCustomers);
		FrontendStage.Tap(tutorialRoot.m_startDialog.m_continueButton);

		InGameTutorialGroup[] steps = tutorialRoot.m_tutorialGroups;
		Assert.True(steps[0].m_infoWindows[0].gameObject.active);
		Assert.True(steps[0].m_arrows[0].gameObject.active);
		Customer customer = RunUntilCustomerWaits();
		Assert.Equal(ServicesManager.ServiceType.Flight, customer.DesiredService);
		int hearts = customer.PatienceController.HeartsRemaining;
		Host.Run(20);
		// During the first step the waiting customer loses no hearts over twenty seconds.
		Assert.Equal(hearts, customer.PatienceController.HeartsRemaining);

		FrontendStage.Tap(steps[0].m_infoWindows[0].m_continueButton);
		Host.Run(1);
		Assert.False(steps[0].m_infoWindows[0].gameObject.active);
		Assert.False(steps[0].m_arrows[0].gameObject.active);
		Assert.True(steps[1].m_infoWindows[0].gameObject.active);
		// Finishing a step does not yet mark the tutorial as seen; only the last step's continue
		// does.
		Assert.False(Profile.GetHasSeenTutorial(Global.TutorialType.Career));

		FrontendStage.Tap(steps[1].m_infoWindows[0].m_continueButton);
		// Rereading the profiles from the file shows that the flag was saved, not only set in
		// memory.
		ProfileManager.Instance.ReadProfiles();
		Assert.True(Profile.GetHasSeenTutorial(Global.TutorialType.Career));
		BootStage.RunUntilScreen(ScreenManager.ScreenType.Frontend);
		Assert.Equal(ScreenManager.ScreenType.Frontend, ScreenManager.Instance.CurrentScreenType);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnEndlessRunEndsWithoutLivesAndItsTallyKeepsTheHighScore()
	{
		AgencyStage stage = CareerStage.Boot(Global.DifficultyType.Beginner);
		AgencyMapRoot agencyMap = FrontendStage.LoadScreen(ScreenManager.ScreenType.AgencyMap, MapsStage.BuildAgencyMapScene);
		// The agency map's endless button is the load action, as for the tutorial route.
		CareerStage.LoadDay<GameModeEndless>(stage, ScreenManager.ScreenType.Endless, 0, agencyMap.m_agencies[0].m_endlessButton.Tap);
		Assert.Equal(Global.GameModeType.Endless, Game.GameModeType);
		EndlessRoot endlessRoot = ((EndlessScreen)ScreenManager.Instance.CurrentScreen).EndlessRoot;
		EndlessTopInterfaceBar bar = endlessRoot.m_endlessTopInterfaceBar;
		// The career top bar stays hidden on the endless screen.
		Assert.False(TopBar.gameObject.active);
		Assert.True(AgencyStage.RunUntil(() => CareerStage.GameState == "InGame", 10));
		Assert.True(bar.ClockEnabled);

		GameMode gameMode = ScreenManager.Instance.CurrentScreen.GameMode;
		gameMode.AddToScore(500);
		// Three lost lives after ten seconds end the run within one frame.
		Host.Run(10);
		for (int i = 0; i < 3; i++)
		{
			gameMode.LoseLife(CharacterManager.Player.gameObject);
		}
		Host.Frame();
		Assert.Equal("GameOver", CareerStage.GameState);
		float seconds = bar.TimeInSeconds;
		// The upper bound allows for the frames run beyond the ten seconds.
		Assert.InRange(seconds, 10.0f, 10.2f);
		Assert.Equal(Global.ToTimeString(seconds), bar.m_clockLabel.Text);

		EndlessTallyScreen tally = endlessRoot.m_endlessTallyScreen;
		Assert.True(AgencyStage.RunUntil(() => tally.gameObject.active && tally.m_continueButton.gameObject.active, 15));
		// The score is the seconds times 100, truncated, plus the points added; for example 10.05
		// s gives 1005 + 500 = 1505.
		int total = (int)(seconds * 100.0f) + 500;
		Assert.Equal(Global.ToNumberString(total), tally.m_totalScoreLabel.Text);
		// The new profile had no endless high score, so this run sets it: both labels show the
		// total, the header reads the new-high-score text, and the total is saved to the file.
		Assert.Equal(Global.ToNumberString(total), tally.m_highScoreLabel.Text);
		Assert.Equal(TextManager.Instance.GetText("STR_BODY_NEWHIGHSCORE"), tally.m_highScoreHeader.Text);
		Assert.Equal(total, Profile.GetLocationData(Game.CurrentLocation).m_endlessModeHighScore);
		Assert.Contains("\"m_endlessModeHighScore\": " + total, System.IO.File.ReadAllText(ProfileManager.PathForDocumentsFile()));

		FrontendStage.Tap(tally.m_continueButton);
		// Continue sends the player to the agency map after the load.
		Assert.Equal(ScreenManager.ScreenType.AgencyMap, ScreenManager.Instance.AfterLoadScreenType);
		Assert.Empty(Host.Errors);
	}
	#endregion

	#region Rules
	[Fact]
	public void TheDayEndsOnlyOnceTheLastCustomerHasGone()
	{
		// An Expert day of five seconds with one customer lets the clock run out while that
		// customer is still waiting.
		StartCareerDay(Global.DifficultyType.Expert, 5, 1);
		Customer customer = RunUntilCustomerWaits();

		// At the end of the day spawning stops, but the state stays "InGame" while a customer
		// remains.
		Assert.True(AgencyStage.RunUntil(() => DayManager.EndOfDay, 6));
		Host.Frame();
		Assert.False(CharacterManager.SpawnCustomers);
		Assert.Equal("InGame", CareerStage.GameState);

		// Out of patience it costs a life and leaves; with lives left the day is over then.
		Assert.True(AgencyStage.RunUntil(() => CharacterManager.NumActiveCustomers == 0, 90));
		// The customer who ran out of patience cost a life (3 to 2), and the next frame ends the
		// day.
		Assert.Equal(2, TopBar.NumLivesRemaining);
		Host.Frame();
		Assert.Equal("GameOver", CareerStage.GameState);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(true, ScreenManager.ScreenType.InGame)]
	[InlineData(false, ScreenManager.ScreenType.WorldMap)]
	public void WithNoLivesLeftTheDayFailsAndTheFailedScreenRetriesOrLeaves(bool yes, ScreenManager.ScreenType nextScreen)
	{
		AgencyStage stage = StartCareerDay(Global.DifficultyType.Beginner, 600, 0);
		GameMode gameMode = ScreenManager.Instance.CurrentScreen.GameMode;
		// Two lost lives keep the day running; the third gives "Failed" and stops spawning.
		for (int i = 0; i < 2; i++)
		{
			gameMode.LoseLife(CharacterManager.Player.gameObject);
		}
		Host.Frame();
		Assert.Equal("InGame", CareerStage.GameState);

		gameMode.LoseLife(CharacterManager.Player.gameObject);
		Host.Frame();
		Assert.Equal("Failed", CareerStage.GameState);
		Assert.False(CharacterManager.SpawnCustomers);
		InGameFailedScreen failedScreen = Root.m_inGameFailedScreen;
		// The failed screen is still hidden after 2.5 seconds and appears within the next second.
		Host.Run(2.5f);
		Assert.False(failedScreen.gameObject.active);
		Assert.True(AgencyStage.RunUntil(() => failedScreen.gameObject.active, 1));

		FrontendStage.Tap(yes ? failedScreen.m_yesButton : failedScreen.m_noButton);
		// Either button starts the LoadingScreen, with the screen to show next as its after-load
		// type.
		Assert.IsType<LoadingScreen>(ScreenManager.Instance.CurrentScreen);
		Assert.Equal(nextScreen, ScreenManager.Instance.AfterLoadScreenType);
		if (yes)
		{
			// The retried day, loaded in its turn, has only its own stage and its clock runs.
			AgencyStage.BuildStageRoot("LocationStageRoot");
			stage.BuildStations(1);
			stage.BuildCharacterManager(0, new Customer[] { stage.m_customerPrefab }, new float[] { 100 }, 0);
			stage.StartDay<GameModeCareer>();
			Assert.True(AgencyStage.RunUntil(() => CareerStage.GameState == "InGame", 10));
			// A single CharacterManager and a single brochure desk show that the failed day's
			// stage is gone.
			Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(CharacterManager)));
			Assert.Single(StationManager.Instance.GetStationsOfType(Station.StationType.Brochure));
			float clock = TopBar.m_clockBar.Value;
			Host.Run(2);
			// The clock bar falling over two seconds shows that the retried day runs unpaused.
			Assert.True(TopBar.m_clockBar.Value < clock);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheFlightTallyAddsTheDaysPassengersToTheBookedOnesAndUnlocks()
	{
		StartCareerDay(Global.DifficultyType.Beginner, 600, 0);
		InGameFlightDestinationTallyScreen flightTally = Root.m_inGameFlightDestinationTallyScreen;
		ProfileManager.PlayerProfile.FlightData booked = new ProfileManager.PlayerProfile.FlightData();
		// The booked seats are two short of full, so the day's two passengers fill New York (max -
		// 2 + 2 = max), while Hawaii's one passenger stays only in the tally.
		booked.m_numPassengers = Global.GetMaxPlaneSeats() - 2;
		Profile.AddFlightData(Game.CurrentLocation, Global.FlightDestinationType.NewYork, booked);
		flightTally.AddPassengerToFlightDestination(Global.FlightDestinationType.NewYork, 2);
		flightTally.AddPassengerToFlightDestination(Global.FlightDestinationType.Hawaii, 1);

		Assert.Equal(Global.GetMaxPlaneSeats(), flightTally.GetNumPassengersOnFlightDestination(Global.FlightDestinationType.NewYork));
		// The tally does not write to the profile until its window is shown.
		Assert.Null(Profile.GetFlightData(Game.CurrentLocation, Global.FlightDestinationType.Hawaii));

		flightTally.ShowWindow(true);

		// Showing the window adds the day's passengers into the same FlightData object that was
		// booked, creates Hawaii's entry and leaves untouched destinations absent.
		Assert.Equal(Global.GetMaxPlaneSeats(), booked.m_numPassengers);
		Assert.Equal(1, Profile.GetFlightData(Game.CurrentLocation, Global.FlightDestinationType.Hawaii).m_numPassengers);
		Assert.Null(Profile.GetFlightData(Game.CurrentLocation, Global.FlightDestinationType.Mexico));
		Assert.True(Profile.DestinationTravelUnlocked);
		// Two seating plans match the two destinations given passengers this day.
		Assert.Equal(2, flightTally.GetComponentsInChildren<FlightSeatingPlan>(true).Length);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(null, KeyCode.F1)]
	[InlineData("1", KeyCode.F1)]
	[InlineData("1", KeyCode.F2)]
	public void TheCheatKeysEndTheDayWithPassengersOnlyWhenCheatsAreOn(string cheats, KeyCode key)
	{
		StartCareerDay(Global.DifficultyType.Beginner, 600, 0);
		// The variable is set only around the key press and cleared in finally, so no other test
		// sees cheats on; the null case runs with it unset.
		Environment.SetEnvironmentVariable("GAME_CHEATS", cheats);
		try
		{
			FrontendStage.PressKey(key);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_CHEATS", null);
		}

		InGameFlightDestinationTallyScreen flightTally = Root.m_inGameFlightDestinationTallyScreen;
		// Without cheats nothing changes. F1 gives 10 passengers per destination, and F2 gives a
		// full plane for each. Either key adds 10000 money, only F2 adds excitement, and either
		// ends the day.
		int expectedPassengers = cheats == null ? 0 : (key == KeyCode.F1 ? 10 : Global.GetMaxPlaneSeats());
		foreach (Global.FlightDestinationType destination in Global.GetAvailableFlightDestinationTypeArray())
		{
			Assert.Equal(expectedPassengers, flightTally.GetNumPassengersOnFlightDestination(destination));
		}
		Assert.Equal(cheats == null ? 0 : 10000, TopBar.MoneyEarned);
		Assert.Equal(cheats == null || key == KeyCode.F1 ? 0 : 10000, TopBar.Excitement);
		Assert.Equal(cheats == null ? "InGame" : "GameOver", CareerStage.GameState);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Yes from the agency map loads the career day, and yes from how-to-play returns to the title
	/// screen; the "no" case checks no next screen, so it passes None.
	/// </summary>
	[Theory]
	[InlineData(false, true, ScreenManager.ScreenType.InGame)]
	[InlineData(true, true, ScreenManager.ScreenType.Frontend)]
	[InlineData(false, false, ScreenManager.ScreenType.None)]
	public void TheSkipDialogsYesMarksTheTutorialSeenAndLeavesAndNoClosesIt(bool fromHowToPlay, bool yes, ScreenManager.ScreenType nextScreen)
	{
		InGameTutorialRoot tutorialRoot = LoadTutorial(Global.DifficultyType.Beginner, fromHowToPlay);
		InGameTutorialSkipDialog skipDialog = tutorialRoot.m_skipDialog;
		// Skip is not taken while the start dialog has the focus.
		FrontendStage.Tap(tutorialRoot.m_skipButton);
		Assert.False(skipDialog.gameObject.active);
		FrontendStage.Tap(tutorialRoot.m_startDialog.m_continueButton);

		FrontendStage.Tap(tutorialRoot.m_skipButton);
		Assert.True(skipDialog.gameObject.active);
		FrontendStage.Tap(yes ? skipDialog.m_yesButton : skipDialog.m_noButton);

		// Yes marks the tutorial seen both in memory and in the file, while No leaves it unseen in
		// both.
		Assert.Equal(yes, Profile.GetHasSeenTutorial(Global.TutorialType.Career));
		ProfileManager.Instance.ReadProfiles();
		Assert.Equal(yes, Profile.GetHasSeenTutorial(Global.TutorialType.Career));
		if (yes)
		{
			Assert.Equal(nextScreen, ScreenManager.Instance.AfterLoadScreenType);
			// After a skip from the agency map the game mode switches to the career one; from
			// how-to-play it stays the tutorial.
			Assert.Equal(fromHowToPlay ? Global.GameModeType.CareerTutorial : Global.GameModeType.Stickler, Game.GameModeType);
		}
		else
		{
			// No closes the dialog, and the first step's info window is shown again on the same
			// screen.
			Host.Run(1);
			Assert.False(skipDialog.gameObject.active);
			Assert.IsType<InGameTutorialScreen>(ScreenManager.Instance.CurrentScreen);
			Assert.True(tutorialRoot.m_tutorialGroups[0].m_infoWindows[0].gameObject.active);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnEndlessScoreBelowTheLocationsHighScoreLeavesIt()
	{
		AgencyStage stage = CareerStage.Boot(Global.DifficultyType.Beginner);
		// The high score is set before the run, so a 300-point run cannot beat it.
		Profile.GetLocationData(Game.CurrentLocation).m_endlessModeHighScore = 5000;
		CareerStage.LoadDay<GameModeEndless>(stage, ScreenManager.ScreenType.Endless, 0);
		Assert.True(AgencyStage.RunUntil(() => CareerStage.GameState == "InGame", 10));
		GameMode gameMode = ScreenManager.Instance.CurrentScreen.GameMode;
		gameMode.AddToScore(300);
		for (int i = 0; i < 3; i++)
		{
			gameMode.LoseLife(CharacterManager.Player.gameObject);
		}

		EndlessTallyScreen tally = ((EndlessScreen)ScreenManager.Instance.CurrentScreen).EndlessRoot.m_endlessTallyScreen;
		Assert.True(AgencyStage.RunUntil(() => tally.gameObject.active && tally.m_continueButton.gameObject.active, 15));
		// The stored high score and its label stay at 5000, and the header does not show the
		// new-high-score text.
		Assert.Equal(5000, Profile.GetLocationData(Game.CurrentLocation).m_endlessModeHighScore);
		Assert.Equal(Global.ToNumberString(5000), tally.m_highScoreLabel.Text);
		Assert.NotEqual(TextManager.Instance.GetText("STR_BODY_NEWHIGHSCORE"), tally.m_highScoreHeader.Text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EndlessPatienceAndWalletsFollowTheirCurvesOverTheDay()
	{
		AgencyStage stage = CareerStage.Boot(Global.DifficultyType.Beginner);
		DayManager.DayDuration = 10;
		// A ten-second day makes the five- and eleven-second checks fall halfway through and past
		// the end.
		GameModeEndless endless = CareerStage.LoadDay<GameModeEndless>(stage, ScreenManager.ScreenType.Endless, 0);
		Assert.True(AgencyStage.RunUntil(() => CareerStage.GameState == "InGame", 10));
		Host.Frame();
		// The checked points fit straight lines over the day: the patience multiplier goes from
		// 1.0 to 2.0, and the lowest wallet from 50 to 450, always with 50 more for the highest.
		// Halfway, at 5 of 10 seconds, gives 1 + 0.5 × 1 = 1.5 and 50 + 0.5 × 400 = 250.
		Assert.InRange(endless.PatienceMultiplier, 1.0f, 1.01f);
		Assert.InRange(endless.MinWallet, 50, 53);
		Assert.Equal(endless.MinWallet + 50, endless.MaxWallet);

		Host.Run(5);
		Assert.InRange(endless.PatienceMultiplier, 1.49f, 1.51f);
		Assert.InRange(endless.MinWallet, 246, 254);
		Assert.Equal(endless.MinWallet + 50, endless.MaxWallet);

		// Past the end of the day the curves hold their last values.
		Host.Run(6);
		Assert.Equal(2.0f, endless.PatienceMultiplier);
		Assert.Equal(450, endless.MinWallet);
		Assert.Equal(500, endless.MaxWallet);
		Assert.Empty(Host.Errors);
	}
	#endregion
}
