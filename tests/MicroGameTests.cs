using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The micro-games, each opened by the desk, station or mode that opens it, played with taps and
/// the pointer; the result reaches the station or the mode.
/// </summary>
public class MicroGameTests
{
	const int LIKE = 2;
	const int DISLIKE = 0;
	const int PLANNER_X = 100;

	#region Date
	static MicroGameDate.CalendarEntryInfo Entry(int day, int length, MicroGameDate.EntryType type)
	{
		return new MicroGameDate.CalendarEntryInfo { m_day = day, m_length = length, m_type = type };
	}

	static MicroGameDate.CalendarInfo Calendar(MicroGameDate.CalendarEntryInfo[] week1, MicroGameDate.CalendarEntryInfo[] week2)
	{
		MicroGameDate.CalendarEntryInfo[] none = new MicroGameDate.CalendarEntryInfo[0];
		return new MicroGameDate.CalendarInfo { m_week1 = week1, m_week2 = week2, m_week3 = none, m_week4 = none, m_week5 = none };
	}

	/// <summary>
	/// The date planner of the career's scene, placed right of the screen's centre: calendar item
	/// sprites (blocked and vacation spans of 1 to 7 days), conflict sprites (normal and
	/// highlighted), the tutorial with one panel.
	/// </summary>
	static MicroGameDate DateWindow(MicroGameStage stage, params MicroGameDate.CalendarInfo[] calendars)
	{
		return stage.Window<MicroGameDate>("MicroGameDate", g =>
		{
			g.transform.localPosition = new Vector3(PLANNER_X, 0, 0);
			g.m_calendarInfo = calendars;
			g.m_calendarItemSprite = MicroGameStage.Sprite("CalendarItem", g.transform, 7, 7);
			g.m_calendarConflictSprite = MicroGameStage.Sprite("CalendarConflict", g.transform, 14);
			g.m_tutorialRoot = new GameObject("Tutorial");
			g.m_tutorialRoot.transform.parent = g.transform;
			g.m_tutorialInfoPanels = new GameObject[] { new GameObject("TutorialPanel") };
			g.m_tutorialInfoPanels[0].transform.parent = g.m_tutorialRoot.transform;
		});
	}

	/// <summary>
	/// The point of a calendar cell the player grabs (the middle of its square).
	/// </summary>
	static Vector3 Cell(int day, int week)
	{
		return new Vector3(PLANNER_X - 196 + 56 * day + 28, 90 - 56 * week - 28, 0);
	}

	static MicroGameDateConflict ConflictAt(MicroGameDate date, int day, int week)
	{
		foreach (MicroGameDateConflict conflict in date.GetComponentsInChildren<MicroGameDateConflict>())
		{
			if (conflict.m_gridX == day && conflict.m_gridY == week)
			{
				return conflict;
			}
		}
		return null;
	}

	/// <summary>
	/// A day in the agency with a Planning desk (two places) and customers who want only a date.
	/// </summary>
	static AgencyStage DateDay(MicroGameStage stage, MicroGameDate date, out Station planning)
	{
		AgencyStage agency = stage.m_agency;
		agency.LoadStage();
		agency.BuildStations(2);
		planning = AgencyStage.BuildStation<PlanningStation>(Station.StationType.Planning, new Vector3(-100, 250, 0), new Vector3[] { new Vector3(-30, -60, 0), new Vector3(30, -60, 0) }, new Vector3[] { new Vector3(0, 60, 0) }, true);
		AgencyStage.SetServiceProbabilities(agency.m_customerPrefab, 0);
		agency.m_customerPrefab.m_serviceProbabilities.m_date = 100;
		agency.BuildCharacterManager(2, new Customer[] { agency.m_customerPrefab }, new float[] { 100 }, 0);
		agency.StartDay<GameModeCareer>();
		agency.m_inGameRoot.m_microGameDate = date;
		return agency;
	}

	/// <summary>
	/// Drags a seated customer who wants a date to the Planning desk and clicks it, so the player
	/// serves it there and the desk opens the date planner.
	/// </summary>
	static Customer ServeDate(MicroGameDate date, Station planning)
	{
		Customer customer = AgencyStage.RunUntilCustomer(c => c.CurrentStation != null && c.CurrentStation.Type == Station.StationType.Waiting && c.BrainController.CurrentState.Name == "AtStation", 20);
		Assert.NotNull(customer);
		Assert.Equal(ServicesManager.ServiceType.Date, customer.DesiredService);
		AgencyStage.Drag(AgencyStage.Body(customer), planning.transform.position);
		Assert.True(customer.WaitingForServiceAtStation);
		AgencyStage.Click(AgencyStage.Body(customer));
		Assert.True(AgencyStage.RunUntil(() => date.gameObject.active, 10));
		// The window grows open.
		Host.Run(0.6f);
		return customer;
	}

	[Fact]
	public void DatePlanner_FromThePlanningDesk_AClearedVacationIsALike_ABlockedOneADislike_TheTutorialShowsOnce()
	{
		MicroGameStage stage = new MicroGameStage();
		MicroGameDate.EntryType vacation = MicroGameDate.EntryType.Vacation, conflict = MicroGameDate.EntryType.Conflict, blocked = MicroGameDate.EntryType.Blocked;
		MicroGameDate date = DateWindow(stage,
			Calendar(new[] { Entry(2, 3, vacation), Entry(3, 1, conflict) }, new MicroGameDate.CalendarEntryInfo[0]),
			Calendar(new[] { Entry(2, 3, vacation), Entry(2, 1, conflict), Entry(4, 1, conflict) }, new[] { Entry(0, 7, blocked) }));
		Station planning;
		DateDay(stage, date, out planning);

		// The first customer: the tutorial shows; the conflict is dragged off the vacation to the
		// week below, which clears it and confirms at once.
		Customer first = ServeDate(date, planning);
		Assert.True(date.m_tutorialInfoPanels[0].active);
		int hearts = first.PatienceController.HeartsRemaining;
		MicroGameStage.Drag(Cell(3, 0), Cell(3, 1), 3);
		Assert.Equal(3, ConflictAt(date, 3, 1).m_gridX);
		Host.Run(0.2f);
		Assert.False(date.m_tutorialRoot.active);
		Assert.True(ProfileManager.Instance.CurrentPlayerProfile.GetHasSeenTutorial(Global.TutorialType.MicroGameDate));
		Assert.Equal(0, MicroGameStage.BadgeFrame(date));
		Assert.True(AgencyStage.RunUntil(() => planning.NumCustomersServed == 1, 3));
		Assert.Equal(hearts + 1, first.PatienceController.HeartsRemaining);
		Assert.True(AgencyStage.RunUntil(() => !date.gameObject.active, 2));

		// The second: no tutorial; the week below is blocked, so one conflict goes right off the
		// vacation and the other stays on it when Confirm is pressed.
		Customer second = ServeDate(date, planning);
		Assert.False(date.m_tutorialRoot.active);
		Assert.False(date.m_confirmButton.gameObject.active);
		hearts = second.PatienceController.HeartsRemaining;
		MicroGameStage.Drag(Cell(4, 0), Cell(5, 0), 2);
		Host.Run(0.2f);
		Assert.NotNull(ConflictAt(date, 5, 0));
		Assert.True(date.m_confirmButton.gameObject.active);
		FrontendStage.Tap(date.m_confirmButton);
		Assert.Equal(1, MicroGameStage.BadgeFrame(date));
		Assert.True(AgencyStage.RunUntil(() => planning.NumCustomersServed == 2, 3));
		Assert.Equal(hearts - 1, second.PatienceController.HeartsRemaining);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DatePlanner_AConflictIsNotMovedIntoABlockedDay_OntoAnotherConflict_OrOffTheCalendar()
	{
		MicroGameStage stage = new MicroGameStage();
		// A two-day conflict on days 2-3 of week 1, day 4 blocked; in week 2 a conflict sits on
		// the vacation, so no drop clears the calendar.
		MicroGameDate date = DateWindow(stage, Calendar(
			new[] { Entry(2, 2, MicroGameDate.EntryType.Conflict), Entry(4, 1, MicroGameDate.EntryType.Blocked) },
			new[] { Entry(2, 1, MicroGameDate.EntryType.Vacation), Entry(2, 1, MicroGameDate.EntryType.Conflict) }));
		Station planning;
		DateDay(stage, date, out planning);
		ServeDate(date, planning);
		MicroGameDateConflict conflict = ConflictAt(date, 2, 0);

		// Right into the blocked day, down onto the other conflict, up off the calendar.
		foreach (Vector3 to in new Vector3[] { Cell(3, 0), Cell(2, 1), Cell(2, -1) })
		{
			MicroGameStage.Drag(Cell(2, 0), to, 2);
			Host.Run(0.1f);
			Assert.Equal(2, conflict.m_gridX);
			Assert.Equal(0, conflict.m_gridY);
		}
		// Left it moves a day a frame, as far as the first day and no further.
		MicroGameStage.Drag(Cell(2, 0), Cell(-2, 0), 4);
		Host.Run(0.1f);
		Assert.Equal(0, conflict.m_gridX);
		Assert.Equal(0, conflict.m_gridY);
		Assert.True(date.gameObject.active);
		Assert.True(date.m_confirmButton.gameObject.active);
		Assert.Empty(Host.Errors);
	}
	#endregion

	#region Barista and slush
	[Fact]
	public void Barista_FromItsStation_TheLikedDrinkIsALikeAndTheDislikedADislike_TheStationDispensesAfterEach()
	{
		MicroGameStage stage = new MicroGameStage();
		new GameObject("GameMode").AddComponent<GameMode>();
		MicroGameBarista barista = stage.Window<MicroGameBarista>("MicroGameBarista", g =>
			g.m_drinkButtons = new UIButton[] { FrontendStage.Button(g.gameObject, "Espresso"), FrontendStage.Button(g.gameObject, "Latte"), FrontendStage.Button(g.gameObject, "Mocha") });
		stage.Destination<DestinationTypeFoodRoot>(root => root.m_microGameBarista = barista);
		BaristaStation station = stage.DrinkStation<BaristaStation>(Station.StationType.Barista);

		foreach (int wanted in new int[] { LIKE, DISLIKE })
		{
			station.StartPerformingActionAtEmptyStation();
			Host.Frame();
			Assert.True(barista.gameObject.active);
			Assert.False(barista.m_confirmButton.gameObject.active);

			// The player tastes each drink on the customer's face, then serves the wanted one.
			UIButton chosen = null;
			foreach (UIButton drink in barista.m_drinkButtons)
			{
				FrontendStage.Tap(drink);
				if (barista.m_expressionSprite.CurrentFrame == wanted)
				{
					chosen = drink;
				}
			}
			FrontendStage.Tap(chosen);
			FrontendStage.Tap(barista.m_confirmButton);
			Assert.Equal(wanted == LIKE ? 0 : 1, MicroGameStage.BadgeFrame(barista));
			Assert.False(station.IsFinishedPerformingActionAtEmptyStation());

			Host.Run(2.0f);
			Assert.True(station.IsFinishedPerformingActionAtEmptyStation());
			Assert.False(barista.gameObject.active);
			Assert.Equal(2, DrinksOf(stage.m_stageRoot).Count);

			foreach (Transform drink in DrinksOf(stage.m_stageRoot))
			{
				ObjectPoolManager.Instance.DestroyPooled(drink.gameObject);
				station.PlayerPickedUpFoodPlate(null);
			}
			Host.Frame();
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Slush_FromItsStation_StoppingAtTheLineIsALikeAndOverTheBrimADislike_TheStationDispensesAfterEach()
	{
		MicroGameStage stage = new MicroGameStage();
		new GameObject("GameMode").AddComponent<GameMode>();
		MicroGameSlush slush = stage.Window<MicroGameSlush>("MicroGameSlush", g =>
		{
			g.m_pourButton = FrontendStage.Button(g.gameObject, "Pour");
			g.m_fillSprite = MicroGameStage.Sprite("Fill", g.transform, 1);
		});
		GameObject tutorial = new GameObject("StartSlushTutorial");
		stage.Destination<DestinationTypeBeachRoot>(root =>
		{
			root.m_microGameSlush = slush;
			root.m_startSlushTutorial = tutorial;
		});
		BeachDrinkMakerStation station = stage.DrinkStation<BeachDrinkMakerStation>(Station.StationType.BeachDrinkMaker);

		// 1.75 s of a 2 s fill reaches 0.875, between the lines; at 2 s the cup runs over and the pour stops.
		foreach (float pourTime in new float[] { 1.75f, 2.5f })
		{
			station.StartPerformingActionAtEmptyStation();
			Host.Frame();
			Assert.True(slush.gameObject.active);
			Assert.False(tutorial.active);

			FrontendStage.Tap(slush.m_pourButton);
			Host.Run(pourTime);
			FrontendStage.Tap(slush.m_pourButton);
			Assert.Equal(pourTime < 2.0f ? 0 : 1, MicroGameStage.BadgeFrame(slush));

			Host.Run(2.0f);
			Assert.True(station.IsFinishedPerformingActionAtEmptyStation());
			Assert.Equal(2, DrinksOf(stage.m_stageRoot).Count);

			foreach (Transform drink in DrinksOf(stage.m_stageRoot))
			{
				ObjectPoolManager.Instance.DestroyPooled(drink.gameObject);
				station.PlayerPickedUpFoodPlate(null);
			}
			Host.Frame();
		}
		Assert.True(ProfileManager.Instance.CurrentPlayerProfile.GetHasSeenTutorial(Global.TutorialType.DestinationBeachStartSlush));
		Assert.Empty(Host.Errors);
	}

	static List<Transform> DrinksOf(GameObject root)
	{
		List<Transform> drinks = new List<Transform>();
		foreach (Transform child in root.transform)
		{
			if (child.name == "Drink" && child.gameObject.active)
			{
				drinks.Add(child);
			}
		}
		return drinks;
	}
	#endregion

	#region Gesture and panorama
	/// <summary>
	/// A destination stage of the type, its root holding the micro-games, its mode built by setUp
	/// (customers deciding in a second), started until a customer sits in the waiting area.
	/// </summary>
	static Customer StartDestination<T>(DestinationStage stage, Action<T> setUp, params DestinationTypeRoot.MicroGameInfo[] microGames) where T : GameMode
	{
		stage.BuildWaiting(2);
		DestinationStage.BuildTypeRoot<DestinationTypeRoot>(r => r.m_microGames = microGames);
		DestinationStage.BuildGameMode(setUp);
		stage.Start(1);
		Customer customer = AgencyStage.RunUntilCustomer(c => c.CurrentStation != null && c.BrainController.CurrentState.Name == "AtStation", 20);
		Assert.NotNull(customer);
		return customer;
	}

	/// <summary>
	/// Waits for the customer at its station to ask for the service, clicks it so the player serves
	/// it there, and waits for the window to open and grow.
	/// </summary>
	static void Serve(Customer customer, ServicesManager.ServiceType serviceType, Window window)
	{
		Assert.True(AgencyStage.RunUntil(() => customer.WaitingForServiceAtStation, 10));
		Assert.Equal(serviceType, customer.DesiredService);
		AgencyStage.Click(AgencyStage.Body(customer));
		Assert.True(AgencyStage.RunUntil(() => window.gameObject.active, 10));
		Host.Run(0.6f);
	}

	[Fact]
	public void Gesture_AtTheBeachMat_StrokesFollowedAreALike_TheCustomerTurnsOver_TheSameStrokesAreThenMirroredAndADislike()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.Beach, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 300.0f);
		// A stroke left to right on the left of the window, one top to bottom on its right.
		MicroGameGestureWindow gestureWindow = DestinationStage.BuildGestureWindow(new Vector3(-100, 0, 0), new Vector3(-50, 0, 0), new Vector3(50, 0, 0),
			new Vector3(100, 0, 0), new Vector3(0, 50, 0), new Vector3(0, -50, 0));
		// The dice, set so that the customer asks to be turned twice.
		UnityEngine.Random.InitState(1);
		RecordingBeachMatStation mat = AgencyStage.BuildStation<RecordingBeachMatStation>(Station.StationType.BeachMat, new Vector3(200, 100, 0), new Vector3[] { Vector3.zero }, new Vector3[] { new Vector3(0, -60, 0) }, false);
		Customer customer = StartDestination<GameModeDestinationBeach>(stage, m => { m.m_satisfactionControllerPrefab = stage.m_satisfactionPrefab; m.m_minCustomerDecisionTime = m.m_maxCustomerDecisionTime = 1.0f; },
			new DestinationTypeRoot.MicroGameInfo { m_serviceType = ServicesManager.ServiceType.Flip, m_microGame = gestureWindow });
		GameModeDestinationBeachCustomer beachCustomer = (GameModeDestinationBeachCustomer)customer.GameModeCustomer;
		Assert.Equal(GameModeDestinationBeachCustomer.SunTanFlipStates.Normal, beachCustomer.SunTanFlipState);

		// Taken to the mat, the customer asks to be turned: the player serves it there.
		Assert.True(AgencyStage.RunUntil(() => customer.WaitingToMoveToAnotherStation, 5));
		AgencyStage.Drag(AgencyStage.Body(customer), mat.transform.position);
		Serve(customer, ServicesManager.ServiceType.Flip, gestureWindow);
		MicroGameStage.Drag(new Vector3(-150, 0, 0), new Vector3(-50, 0, 0), 3);
		MicroGameStage.Drag(new Vector3(100, 50, 0), new Vector3(100, -50, 0), 3);
		Assert.Equal(1, gestureWindow.m_gestureControls[0].m_sprite.CurrentFrame);
		Assert.Empty(mat.m_results);
		Host.Run(1.1f);
		Assert.Equal(new[] { Customer.EmotionType.Like }, mat.m_results);
		Assert.True(AgencyStage.RunUntil(() => !gestureWindow.gameObject.active, 1));

		// Turned over, the customer lies the other way and asks again: the left stroke now runs
		// right to left and the same swipe misses it.
		Assert.Equal(GameModeDestinationBeachCustomer.SunTanFlipStates.Flipped, beachCustomer.SunTanFlipState);
		Serve(customer, ServicesManager.ServiceType.Flip, gestureWindow);
		Assert.Equal(0, gestureWindow.m_gestureControls[0].m_sprite.CurrentFrame);
		MicroGameStage.Drag(new Vector3(-150, 0, 0), new Vector3(-50, 0, 0), 3);
		MicroGameStage.Drag(new Vector3(100, -50, 0), new Vector3(100, 50, 0), 3);
		Assert.Equal(2, gestureWindow.m_gestureControls[0].m_sprite.CurrentFrame);
		Host.Run(1.1f);
		Assert.Equal(new[] { Customer.EmotionType.Like, Customer.EmotionType.Dislike }, mat.m_results);
		Assert.Equal(-1.0f, gestureWindow.m_gestureControls[0].transform.localScale.x);
		Assert.Empty(Host.Errors);
	}
	#endregion

	[Fact]
	public void Panorama_OfTheSightseeingMode_AtTheViewfinder_TheSightTheCustomerLikesIsALike_TheOneItDislikesADislike()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.SightSeeing, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 300.0f);
		GameObject portraitPrefab = stage.m_agency.m_customerPrefab.m_microGamePortraitPrefab;
		portraitPrefab.GetComponent<MicroGamePortrait>().m_expressionSprite = MicroGameStage.Sprite("Expression", portraitPrefab.transform, 3);
		MicroGameSightSeeingPanorama panorama = new MicroGameStage(stage.m_agency).Window<MicroGameSightSeeingPanorama>("MicroGameSightSeeingPanorama", g =>
		{
			g.m_panoramaRoot = new GameObject("Panorama").transform;
			g.m_panoramaRoot.parent = g.transform;
			g.m_sights = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				g.m_sights[i] = new GameObject("Sight" + i).transform;
				g.m_sights[i].parent = g.m_panoramaRoot;
				g.m_sights[i].localPosition = new Vector3(-300 + 300 * i, 0, 0);
			}
		});
		RecordingStation viewfinder = AgencyStage.BuildStation<RecordingStation>(Station.StationType.Viewfinder, new Vector3(200, 100, 0), new Vector3[] { Vector3.zero }, new Vector3[] { new Vector3(0, -60, 0) }, false);
		Customer customer = StartDestination<GameModeDestinationSightSeeing>(stage, m =>
		{
			m.m_satisfactionControllerPrefab = stage.m_satisfactionPrefab;
			m.m_panorama = panorama;
			m.m_minCustomerDecisionTime = m.m_maxCustomerDecisionTime = 1.0f;
			m.m_maxPictureRequests = m.m_maxInfoRequests = 0;
		});

		// The customer asks to see the sights; taken to the viewfinder, arriving contents it,
		// then it asks there to be served, and again after the first view.
		Assert.True(AgencyStage.RunUntil(() => customer.WaitingToMoveToAnotherStation, 5));
		AgencyStage.Drag(AgencyStage.Body(customer), viewfinder.transform.position);
		Assert.False(customer.WaitingForServiceAtStation);
		Assert.Equal(ServicesManager.ServiceType.None, customer.DesiredService);
		foreach (int wanted in new int[] { LIKE, DISLIKE })
		{
			Serve(customer, ServicesManager.ServiceType.Sightseeing, panorama);
			MicroGamePortrait portrait = panorama.GetComponentInChildren<MicroGamePortrait>();
			Assert.NotNull(portrait);

			// The player drags the view across the sights and watches the customer's face.
			float wantedX = float.NaN;
			foreach (float sightX in new float[] { 300, 0, -300 })
			{
				MicroGameStage.Drag(new Vector3(0, -150, 0), new Vector3(sightX - panorama.m_panoramaRoot.localPosition.x, -150, 0), 3);
				if (portrait.m_expressionSprite.CurrentFrame == wanted)
				{
					wantedX = sightX;
				}
			}
			MicroGameStage.Drag(new Vector3(0, -150, 0), new Vector3(wantedX - panorama.m_panoramaRoot.localPosition.x, -150, 0), 3);
			Assert.Equal(wanted, portrait.m_expressionSprite.CurrentFrame);
			FrontendStage.Tap(panorama.m_confirmButton);
			Host.Run(1.1f);
			Assert.Equal(wanted == LIKE ? Customer.EmotionType.Like : Customer.EmotionType.Dislike, viewfinder.m_results[viewfinder.m_results.Count - 1]);
			Assert.True(AgencyStage.RunUntil(() => !panorama.gameObject.active, 1));
			Assert.Null(panorama.GetComponentInChildren<MicroGamePortrait>());
		}
		Assert.Equal(2, viewfinder.m_results.Count);
		Assert.Empty(Host.Errors);
	}

	#region Dance
	/// <summary>
	/// The dance stage with its micro-game in the type root, the mode's song the shipped one.
	/// </summary>
	static MicroGameDance StartDance(DestinationStage stage, int maxCustomers, float gain, float loss)
	{
		MicroGameDance dance = stage.BuildDance(m =>
		{
			m.m_maxCustomersForStage = maxCustomers;
			m.m_correctActionSatisfactionGain = gain;
			m.m_incorrectActionSatisfactionLoss = loss;
		});
		stage.Start(maxCustomers);
		// The song starts when its first action shows.
		Assert.True(AgencyStage.RunUntil(() => dance.NumActiveActions > 0, 10));
		return dance;
	}

	/// <summary>
	/// The shipped song's beats (time, action), repeated to cover the given seconds.
	/// </summary>
	static List<KeyValuePair<float, MicroGameDance.ActionType>> Beats(float seconds)
	{
		List<KeyValuePair<float, MicroGameDance.ActionType>> song = DestinationStage.SongBeats();
		// It repeats one lead time after its last beat.
		float length = song[song.Count - 1].Key + 2.0f;
		List<KeyValuePair<float, MicroGameDance.ActionType>> beats = new List<KeyValuePair<float, MicroGameDance.ActionType>>();
		for (float loop = 0; loop < seconds; loop += length)
		{
			song.ForEach(b => beats.Add(new KeyValuePair<float, MicroGameDance.ActionType>(loop + b.Key, b.Value)));
		}
		return beats;
	}

	[Fact]
	public void Dance_OfTheDanceMode_AStepHitOnItsBeatRaisesTheDancersSatisfaction_AWrongStepLowersIt()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.Dance, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 300.0f);
		MicroGameDance dance = StartDance(stage, 1, 0.2f, 0.05f);
		float songStart = Time.time;
		Customer dancer = AgencyStage.RunUntilCustomer(c => c.CurrentStation != null, 20);
		Assert.NotNull(dancer);
		SatisfactionController satisfaction = ((GameModeDestinationDanceCustomer)dancer.GameModeCustomer).SatisfactionController;

		// The next two beats that follow a gap, so no earlier beat is missed in between.
		List<KeyValuePair<float, MicroGameDance.ActionType>> beats = Beats(60);
		int k = Math.Max(1, beats.FindIndex(b => songStart + b.Key > Time.time + 0.5f));
		foreach (bool right in new bool[] { true, false })
		{
			while (beats[k].Key - beats[k - 1].Key < 0.9f)
			{
				k++;
			}
			Assert.True(AgencyStage.RunUntil(() => Time.time >= songStart + beats[k].Key - 0.02f, 20));
			float before = satisfaction.Satisfaction;
			MicroGameDance.ActionType step = right ? beats[k].Value : (MicroGameDance.ActionType)(((int)beats[k].Value + 1) % 4);
			FrontendStage.Tap(dance.m_actionButtons[(int)step]);
			Assert.Equal(before + (right ? 0.2f : -0.05f), satisfaction.Satisfaction, 3);
			k++;
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Dance_ActionsAreActiveUntilTappedOrMissedThenFinishedAWhile_NoneStartAfterTheDaySoTheModeEndsTheSong()
	{
		DestinationStage stage = new DestinationStage(Global.DestinationType.Dance, Global.FlightDestinationType.Italy, Global.LocationType.Location2, 12.0f);
		MicroGameDance dance = StartDance(stage, 0, 0.1f, 0.1f);
		float songStart = Time.time;
		Func<float, bool> runTo = t => AgencyStage.RunUntil(() => Time.time >= songStart + t, 10);

		// Beats: Left at 2, Right at 3, Up at 4, each showing two seconds ahead.
		runTo(0.5f);
		Assert.Equal(1, dance.NumActiveActions);
		runTo(1.5f);
		Assert.Equal(2, dance.NumActiveActions);
		runTo(1.98f);
		FrontendStage.Tap(dance.m_actionButtons[(int)MicroGameDance.ActionType.Left]);
		Assert.Equal(2, dance.NumActiveActions);
		Assert.Equal(1, dance.NumFinishedActions);
		runTo(2.6f);
		Assert.Equal(0, dance.NumFinishedActions);
		// Right at 3 is not tapped: missed a hit window after its beat.
		runTo(3.2f);
		Assert.Equal(0, dance.NumFinishedActions);
		runTo(3.3f);
		Assert.Equal(1, dance.NumFinishedActions);
		Assert.Equal(2, dance.NumActiveActions);

		// Once the day is over no action starts; the last ones run out and the mode stops the song.
		Assert.True(AgencyStage.RunUntil(() => DayManager.EndOfDay, 15));
		int active = dance.NumActiveActions;
		Assert.True(AgencyStage.RunUntil(() =>
		{
			Assert.True(dance.NumActiveActions <= active);
			active = dance.NumActiveActions;
			return CareerStage.GameState == "GameOver";
		}, 10));
		Assert.Equal(0, dance.NumActiveActions + dance.NumFinishedActions);
		Assert.True(AgencyStage.RunUntil(() => !dance.gameObject.active, 2));
		Assert.Empty(Host.Errors);
	}
	#endregion
}
