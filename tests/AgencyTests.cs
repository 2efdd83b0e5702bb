/*
 * Runs the agency simulation end to end and checks the state it reaches. Most tests start with
 * CareerStage.Boot, build stations, employees and a CharacterManager under the stage root through
 * AgencyStage, and drive frames with Host until a condition holds or a time runs out. The Jobs
 * tests load the in-game screen and start a career day, so the real loading path runs. Most Rules
 * tests build only a bare stage root and call customer, station and state-machine methods
 * directly. Private customer state is read by reflection, and each test ends by asserting that
 * Host logged no errors.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The agency simulation on a stage built as its scene would hold it, run through the career day.
/// </summary>
public class AgencyTests
{
	/// <summary>
	/// Builds the stage with its stations and characters and runs until the player has walked in
	/// and the day has started (customers spawning).
	/// </summary>
	static AgencyStage StartDay(Global.DifficultyType difficulty, int numWaitingSeats, int maxCustomers, params Station.StationType[] employeeStationTypes)
	{
		// The order matters. LoadStage makes the stage root, and stations, the employee and the
		// manager are parented to it, so they must come after it. StartDay comes last so that the
		// loading screen finds everything already built.
		AgencyStage stage = CareerStage.Boot(difficulty);
		stage.LoadStage();
		stage.BuildStations(numWaitingSeats);
		// With no station types passed, no employee is built and only the player can serve.
		if (employeeStationTypes.Length > 0)
		{
			stage.BuildEmployee(new Vector3(-200, -50, 0), employeeStationTypes);
		}
		// There is one customer prefab at weight 100 and no pedestrians, so every customer that
		// spawns is a copy of the brochure-only prefab.
		stage.BuildCharacterManager(maxCustomers, new Customer[] { stage.m_customerPrefab }, new float[] { 100 }, 0);
		stage.StartDay<GameModeCareer>();
		// The day counts as started once customer spawning is switched on. The helper fails if
		// that has not happened after 10 seconds of frames.
		Assert.True(AgencyStage.RunUntil(() => CharacterManager.SpawnCustomers, 10));
		return stage;
	}

	static Customer RunUntilCustomerAt(Station station, float seconds)
	{
		// This matches only a customer already at the station in the AtStation brain state, not
		// one still walking there.
		Customer found = AgencyStage.RunUntilCustomer(c => c.CurrentStation == station && c.BrainController.CurrentState.Name == "AtStation", seconds);
		Assert.NotNull(found);
		return found;
	}

	static void AssertNoErrors()
	{
		// The logged errors are joined into the failure message, so a failing test lists each one.
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	static List<ServicesManager.ServiceType> DesiredServices(Customer customer)
	{
		// m_desiredServices is a private instance field on Customer, so it is read by reflection.
		// The cast assumes the field holds this list type.
		return (List<ServicesManager.ServiceType>)typeof(Customer).GetField("m_desiredServices", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(customer);
	}

	static int Cost(List<ServicesManager.ServiceType> services)
	{
		int cost = 0;
		foreach (ServicesManager.ServiceType service in services)
		{
			// Each service is priced at its Like result, and the sum is the cost of the whole
			// chain. For example, the all-services chain below comes to 85.
			cost += ServicesManager.GetServiceCost(service, ServicesManager.ServiceResultType.Like);
		}
		return cost;
	}

	#region Jobs
	[Fact]
	public void CustomersSpawnByWeightWhileASeatIsFreeAndWaitWithTheirPatience()
	{
		AgencyStage stage = CareerStage.Boot(Global.DifficultyType.Beginner);
		stage.LoadStage();
		stage.BuildStations(2);
		Customer rare = stage.BuildCustomerPrefab("Rare");
		// The Rare prefab has weight 0, so only the default prefab should spawn; the "Customer("
		// name check below confirms it. maxCustomers is 10, so any cap seen below comes from the
		// seats.
		stage.BuildCharacterManager(10, new Customer[] { stage.m_customerPrefab, rare }, new float[] { 100, 0 }, 0);
		stage.StartDay<GameModeCareer>();

		// At one spawn every two seconds, 20 seconds would allow about ten customers. Finding
		// exactly two shows that spawning waits for a free waiting seat.
		Host.Run(20);

		// Two seats: two customers came in, both seated in the waiting area, and no more spawned.
		Assert.Equal(2, CharacterManager.NumActiveCustomers);
		Assert.Null(StationManager.Instance.FindAvailableStationOfType(Station.StationType.Waiting, Character.CharacterType.Customer));
		foreach (Customer customer in CharacterManager.ActiveCustomers)
		{
			Assert.StartsWith("Customer(", customer.name);
			Assert.Same(stage.m_waiting, customer.CurrentStation);
			Assert.Equal("AtStation", customer.BrainController.CurrentState.Name);
			Assert.Equal("SitDown", customer.MotionController.CurrentState.Name);
			Assert.Equal(new List<ServicesManager.ServiceType> { ServicesManager.ServiceType.Brochure, ServicesManager.ServiceType.Flight, ServicesManager.ServiceType.Pay }, DesiredServices(customer));
			Assert.True(customer.WaitingToMoveToAnotherStation);
			Assert.True(customer.PatienceController.gameObject.active);
			// At beginner difficulty, seated customers still hold all three hearts.
			Assert.Equal(3, customer.PatienceController.HeartsRemaining);
		}
		AssertNoErrors();
	}

	[Fact]
	public void PlayerDragsACustomerToADeskAndServesItWhenClicked()
	{
		AgencyStage stage = StartDay(Global.DifficultyType.Beginner, 1, 1);
		Customer customer = RunUntilCustomerAt(stage.m_waiting, 10);

		// The drag starts on the customer's body, which is its collider 50 units above its feet,
		// and ends at the brochure desk's centre, inside its 80-unit box.
		AgencyStage.Drag(AgencyStage.Body(customer), stage.m_brochure.transform.position);

		Assert.Same(stage.m_brochure, customer.CurrentStation);
		Assert.Equal("AtStation", customer.BrainController.CurrentState.Name);
		Assert.True(customer.WaitingForServiceAtStation);
		// Once the button is released, the screen is no longer dragging anything.
		Assert.Null(((BaseGameScreen)ScreenManager.Instance.CurrentScreen).DraggingObject);

		// Clicking a customer who is waiting at a desk sends the player to serve it.
		AgencyStage.Click(AgencyStage.Body(customer));
		Player player = CharacterManager.Player;
		Assert.True(AgencyStage.RunUntil(() => player.BrainController.CurrentState.Name == "PerformServiceOnCustomerAtStation", 2));
		// The brochure desk's service time is one second; once it is done, the customer's next
		// wanted service becomes Flight.
		Assert.True(AgencyStage.RunUntil(() => customer.DesiredService == ServicesManager.ServiceType.Flight, 10));

		Assert.Equal(1, stage.m_brochure.NumCustomersServed);
		Assert.True(customer.WaitingToMoveToAnotherStation);
		Assert.True(AgencyStage.RunUntil(() => player.BrainController.CurrentState.Name == "Idle", 5));
		AssertNoErrors();
	}

	[Fact]
	public void EmployeesServeOnlyTheStationTypesAssignedToThem()
	{
		// The only employee is assigned to brochures, so it serves that desk without any click.
		AgencyStage stage = StartDay(Global.DifficultyType.Beginner, 1, 1, Station.StationType.Brochure);
		Customer customer = RunUntilCustomerAt(stage.m_waiting, 10);

		AgencyStage.Drag(AgencyStage.Body(customer), stage.m_brochure.transform.position);
		Assert.True(AgencyStage.RunUntil(() => stage.m_brochure.NumCustomersServed == 1, 10));
		Assert.Equal(ServicesManager.ServiceType.Flight, customer.DesiredService);

		AgencyStage.Drag(AgencyStage.Body(customer), stage.m_destination.transform.position);
		Assert.True(customer.WaitingForServiceAtStation);
		// This runs 8 seconds, far longer than the one-second service time, with nobody assigned
		// to the destination desk.
		Host.Run(8);

		Assert.Equal(0, stage.m_destination.NumCustomersServed);
		Assert.True(customer.WaitingForServiceAtStation);
		// This finds the non-player employee and checks that it stayed idle rather than taking the
		// destination job.
		Assert.Equal("Idle", CharacterManager.ActiveEmployees.Find(e => !(e is Player)).BrainController.CurrentState.Name);
		AssertNoErrors();
	}

	[Fact]
	public void ACustomerPaysAtTheCashDeskAndLeaves()
	{
		// The employee covers all three desks, so after the two drags the customer completes its
		// plan without clicks.
		AgencyStage stage = StartDay(Global.DifficultyType.Beginner, 1, 1, Station.StationType.Brochure, Station.StationType.Destination, Station.StationType.Cash);
		Customer customer = RunUntilCustomerAt(stage.m_waiting, 10);
		AgencyStage.Drag(AgencyStage.Body(customer), stage.m_brochure.transform.position);
		Assert.True(AgencyStage.RunUntil(() => customer.DesiredService == ServicesManager.ServiceType.Flight, 10));
		AgencyStage.Drag(AgencyStage.Body(customer), stage.m_destination.transform.position);

		// After the flight the customer walks to the cash desk by itself and is served there.
		Assert.True(AgencyStage.RunUntil(() => customer.CurrentStation == stage.m_cash, 15));
		// Spawning is stopped so that the active customer count can fall to zero.
		CharacterManager.SpawnCustomers = false;
		Assert.True(AgencyStage.RunUntil(() => CharacterManager.NumActiveCustomers == 0, 20));

		// These are the money, the served count and the full lives recorded once the single
		// customer has paid and left.
		Assert.Equal(25, stage.TopBar.MoneyEarned);
		Assert.Equal(1, stage.TopBar.CustomersServed);
		Assert.Equal(3, stage.TopBar.NumLivesRemaining);
		Assert.False(customer.gameObject.active);
		AssertNoErrors();
	}

	[Fact]
	public void ACustomerOutOfPatienceCostsALifeAndLeaves()
	{
		// Expert patience drains fastest, so the waiting customer runs out within the 60 seconds
		// allowed below.
		AgencyStage stage = StartDay(Global.DifficultyType.Expert, 1, 1);
		Customer customer = RunUntilCustomerAt(stage.m_waiting, 10);
		CharacterManager.SpawnCustomers = false;

		Assert.True(AgencyStage.RunUntil(() => customer.BrainController.CurrentState.Name == "LeaveAgency", 60));
		// Losing the customer takes one of the three lives.
		Assert.Equal(2, stage.TopBar.NumLivesRemaining);
		// The seat the customer leaves is freed.
		Assert.Equal(0, stage.m_waiting.NumOccupants);
		Assert.True(AgencyStage.RunUntil(() => CharacterManager.NumActiveCustomers == 0, 10));
		Assert.Equal(0, stage.TopBar.MoneyEarned);
		AssertNoErrors();
	}

	[Fact]
	public void PedestriansWalkPastTheAgency()
	{
		// The screen is never loaded and the day never started. The manager has no customers and
		// two pedestrian prefabs, so only pedestrians appear.
		AgencyStage stage = CareerStage.Boot(Global.DifficultyType.Beginner);
		AgencyStage.BuildStageRoot("LocationStageRoot");
		stage.BuildStations(1);
		stage.BuildCharacterManager(0, new Customer[0], new float[0], 2);

		// One frame is enough for the first pedestrian to appear at the PedestrianPath start node
		// (-500, -380).
		Host.Frame();
		Pedestrian pedestrian = (Pedestrian)CharacterManager.ActiveCharacters.Find(c => c is Pedestrian);
		Assert.NotNull(pedestrian);
		Assert.Equal(-500, pedestrian.Position.x, 1);
		Host.Run(2);
		// In two seconds the pedestrian has moved more than 200 units along the path while keeping
		// its y.
		Assert.True(pedestrian.Position.x > -500 + 200);
		Assert.Equal(-380, pedestrian.Position.y, 1);

		// The pedestrian is deactivated once it reaches the path's end, and it is dropped from the
		// active characters.
		Assert.True(AgencyStage.RunUntil(() => !pedestrian.gameObject.active, 10));
		Assert.DoesNotContain(pedestrian, CharacterManager.ActiveCharacters);
		AssertNoErrors();
	}
	#endregion

	#region Rules
	[Fact]
	public void ServicesAreChosenWithinTheWalletWhenAnyChainFitsIt()
	{
		AgencyStage stage = CareerStage.Boot(Global.DifficultyType.Beginner);
		AgencyStage.BuildStageRoot("LocationStageRoot");
		stage.BuildStations(1);
		// Planning, Hotel and Tickets desks are added so that more services can be satisfied and
		// longer chains become possible.
		AgencyStage.BuildStation<Station>(Station.StationType.Planning, new Vector3(0, 300, 0), new Vector3[] { Vector3.zero }, new Vector3[0], true);
		AgencyStage.BuildStation<Station>(Station.StationType.Hotel, new Vector3(200, 300, 0), new Vector3[] { Vector3.zero }, new Vector3[0], true);
		AgencyStage.BuildStation<Station>(Station.StationType.Tickets, new Vector3(400, 300, 0), new Vector3[] { Vector3.zero }, new Vector3[0], true);
		Customer wantsAll = stage.BuildCustomerPrefab("WantsAll");
		AgencyStage.SetServiceProbabilities(wantsAll, 100);
		Customer wantsHalf = stage.BuildCustomerPrefab("WantsHalf");
		AgencyStage.SetServiceProbabilities(wantsHalf, 50);
		// The manager is built because SpawnCharacter is called on its instance; its own spawn
		// list is not used here.
		stage.BuildCharacterManager(1, new Customer[] { stage.m_customerPrefab }, new float[] { 100 }, 0);

		// Every service wanted: the only chain (85) is beyond the wallet, and it is still taken.
		Customer customer = (Customer)CharacterManager.Instance.SpawnCharacter(wantsAll.gameObject, "WantsAll");
		// Services are chosen as if the customer were starting from the waiting area.
		customer.ChooseWhichServicesToHave(Station.StationType.Waiting);
		Assert.Equal(85, Cost(DesiredServices(customer)));
		Assert.Equal(ServicesManager.ServiceType.Pay, DesiredServices(customer)[DesiredServices(customer).Count - 1]);

		// Each service at even odds: the chains vary and the one taken always fits the wallet.
		customer = (Customer)CharacterManager.Instance.SpawnCharacter(wantsHalf.gameObject, "WantsHalf");
		HashSet<int> costs = new HashSet<int>();
		for (int i = 0; i < 20; i++)
		{
			customer.ClearDesiredServices();
			customer.ChooseWhichServicesToHave(Station.StationType.Waiting);
			int cost = Cost(DesiredServices(customer));
			// Each of the 20 draws must cost between the wallet's lowest and highest values.
			Assert.InRange(cost, (int)ServicesManager.CustomerWalletMin, (int)ServicesManager.CustomerWalletMax);
			costs.Add(cost);
		}
		// At least two different costs must appear across the draws.
		Assert.True(costs.Count > 1);
		AssertNoErrors();
	}

	[Fact]
	public void OnlyServicesOfStationsOnTheStageAreWanted()
	{
		AgencyStage stage = CareerStage.Boot(Global.DifficultyType.Beginner);
		AgencyStage.BuildStageRoot("LocationStageRoot");
		stage.BuildCharacterManager(1, new Customer[] { stage.m_customerPrefab }, new float[] { 100 }, 0);
		// No stations exist yet, so no service can be served by a desk.
		Customer customer = (Customer)CharacterManager.Instance.SpawnCharacter(stage.m_customerPrefab.gameObject, "Shopper");

		Assert.False(ServicesManager.DoesAnyStationSatisfyService(ServicesManager.ServiceType.Brochure));
		// With no brochure desk on the stage, the choice from the waiting area skips to Flight.
		Assert.Equal(ServicesManager.ServiceType.Flight, customer.ChooseNextServiceFromWaitingStation());

		stage.BuildStations(1);
		Assert.True(ServicesManager.DoesAnyStationSatisfyService(ServicesManager.ServiceType.Brochure));
		Assert.False(ServicesManager.DoesAnyStationSatisfyService(ServicesManager.ServiceType.Hotel));
		Assert.Equal(ServicesManager.ServiceType.Brochure, customer.ChooseNextServiceFromWaitingStation());

		// A full station is not available to customers, nor can one be dropped on it.
		stage.m_brochure.AddReservation(customer);
		// The reservation fills the brochure desk's only customer location, so the desk is no
		// longer offered.
		Assert.Null(StationManager.Instance.FindAvailableStationOfType(Station.StationType.Brochure, Character.CharacterType.Customer));
		Assert.False(stage.m_brochure.CanCharacterMoveToThisStation(customer));
		// The waiting area, which is still free, is found for the same customer.
		Assert.Same(stage.m_waiting, StationManager.Instance.FindClosestAvailableStationOfTypeForCharacter(Station.StationType.Waiting, customer));
		AssertNoErrors();
	}

	[Theory]
	[InlineData(Global.DifficultyType.Beginner, 3)]
	[InlineData(Global.DifficultyType.Casual, 2)]
	[InlineData(Global.DifficultyType.Expert, 1)]
	public void PatienceDrainsByTheDifficultyChosenForTheProfileWhichSurvivesARestart(Global.DifficultyType difficulty, int heartsAfter27Seconds)
	{
		AgencyStage stage = StartDay(difficulty, 1, 1);
		Customer customer = RunUntilCustomerAt(stage.m_waiting, 10);

		// 20 seconds of patience a heart: in 27 s none is lost at the beginner rate (none drains),
		// one at the casual rate and two at 1.55 times it.
		Host.Run(27);

		Assert.Equal(heartsAfter27Seconds, customer.PatienceController.HeartsRemaining);
		AssertNoErrors();

		// After a restart the profile still holds the difficulty that was chosen.
		Host.Reset();
		Assert.Equal(difficulty, ProfileManager.Instance.CurrentPlayerProfile.Difficulty);
	}

	[Fact]
	public void AStateRefusingTheChangeKeepsTheMachineInItUnlessForced()
	{
		AgencyStage stage = CareerStage.Boot(Global.DifficultyType.Beginner);
		AgencyStage.BuildStageRoot("LocationStageRoot");
		Employee employee = stage.BuildEmployee(Vector3.zero, Station.StationType.Brochure);
		MotionController motion = employee.MotionController;

		// The machine enters PerformService, and the plain change that follows is refused, so the
		// state stays PerformService.
		motion.ChangeState("PerformService", Character.DirectionType.Left, Character.MotionType.WorkIdle);
		motion.ChangeState("Idle");
		Assert.Equal("PerformService", motion.CurrentState.Name);

		// A forced change overrides the refusal. With no motion type given, the employee ends in
		// StandIdle, as the assertion below expects.
		motion.ForceChangeState("Idle", Character.DirectionType.Right, null);
		Assert.Equal("Idle", motion.CurrentState.Name);
		Assert.Equal(Character.MotionType.StandIdle, employee.CurrentMotionType);
		AssertNoErrors();
	}
	#endregion
}
