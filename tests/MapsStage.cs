using UnityEngine;

/// <summary>
/// The AgencyMap, WorldMap, Shop and TravelMap(Background) scenes as their scene files would hold
/// them (a root with its game mode, buttons, labels, sprites and hidden windows), built while the
/// LoadingScreen loads them.
/// </summary>
public static class MapsStage
{
	public const float TRANSITION_TIME = 0.6f;

	/// <summary>
	/// A fresh game (save folder, boot scene) at the title screen, at the given location.
	/// </summary>
	public static ProfileManager.PlayerProfile Boot(Global.LocationType location)
	{
		BootStage.ResetWithTempData();
		Program.BuildBootScene();
		BootStage.RunUntilScreen(ScreenManager.ScreenType.Frontend);
		Game.CurrentLocation = location;
		return ProfileManager.Instance.CurrentPlayerProfile;
	}

	/// <summary>
	/// Loads the screen (again, if it is the current one) with its scene built while it loads, and
	/// runs its first frame.
	/// </summary>
	public static T Load<T>(ScreenManager.ScreenType screenType, System.Func<T> buildScene)
	{
		ScreenManager.Instance.CurrentScreenType = ScreenManager.ScreenType.None;
		return FrontendStage.LoadScreen(screenType, buildScene);
	}

	/// <summary>
	/// The name of the current game mode state.
	/// </summary>
	public static string State
	{
		get { return ScreenManager.Instance.CurrentScreen.GameMode.GameStateController.CurrentState.Name; }
	}

	static GameObject Root(string name)
	{
		GameObject rootObject = new GameObject(name);
		rootObject.active = false;
		return rootObject;
	}

	static T Window<T>(GameObject parent, string name, bool active) where T : Window
	{
		GameObject gameObject = FrontendStage.Child(parent, name);
		gameObject.active = active;
		return gameObject.AddComponent<T>();
	}

	static PackedSprite Sprite(GameObject parent, string name, int numFrames)
	{
		PackedSprite sprite = FrontendStage.Child(parent, name).AddComponent<PackedSprite>();
		sprite.animations = new UVAnimation[] { new UVAnimation("default", numFrames, 15f, false) };
		return sprite;
	}

	#region Scenes
	public static AgencyMapRoot BuildAgencyMapScene()
	{
		GameObject rootObject = Root("AgencyMapRoot");
		FrontendStage.Child(rootObject, "GameModeAgencyMap").AddComponent<GameModeAgencyMap>();
		AgencyMapRoot root = rootObject.AddComponent<AgencyMapRoot>();
		root.m_agencies = new AgencyMapRoot.Agency[3];
		for (int i = 0; i < root.m_agencies.Length; i++)
		{
			AgencyMapRoot.Agency agency = new AgencyMapRoot.Agency();
			agency.m_location = (Global.LocationType)i;
			agency.m_careerButton = FrontendStage.Button(rootObject, "Career" + i);
			agency.m_endlessButton = FrontendStage.Button(rootObject, "Endless" + i);
			root.m_agencies[i] = agency;
		}
		rootObject.active = true;
		return root;
	}

	/// <summary>
	/// The world map: one tutorial group (an info window and an arrow) per stage, and for each
	/// location a rank-up sequence to Rank2 of two dialog actions (the first with an image, the
	/// second without), shown by two dialogs.
	/// </summary>
	public static WorldMapRoot BuildWorldMapScene()
	{
		GameObject rootObject = Root("WorldMapRoot");
		WorldMapRoot root = rootObject.AddComponent<WorldMapRoot>();
		root.m_agencyButton = FrontendStage.Button(rootObject, "Agency");
		root.m_shopButton = FrontendStage.Button(rootObject, "Shop");
		root.m_travelButton = FrontendStage.Button(rootObject, "Travel");

		root.m_tutorialGroups = new InGameTutorialGroup[8];
		for (int i = 0; i < root.m_tutorialGroups.Length; i++)
		{
			InGameTutorialGroup group = FrontendStage.Child(rootObject, "TutorialGroup" + i).AddComponent<InGameTutorialGroup>();
			InGameTutorialInfoWindow infoWindow = Window<InGameTutorialInfoWindow>(group.gameObject, "Info", false);
			infoWindow.m_continueButton = FrontendStage.Button(infoWindow.gameObject, "Continue");
			group.m_infoWindows = new InGameTutorialInfoWindow[] { infoWindow };
			PackedSprite arrow = Sprite(group.gameObject, "Arrow", 1);
			arrow.gameObject.active = false;
			group.m_arrows = new PackedSprite[] { arrow };
			root.m_tutorialGroups[i] = group;
		}

		WorldMapRankUpDialog[] dialogs = new WorldMapRankUpDialog[2];
		for (int i = 0; i < dialogs.Length; i++)
		{
			WorldMapRankUpDialog dialog = dialogs[i] = Window<WorldMapRankUpDialog>(rootObject, "RankUpDialog" + i, false);
			dialog.m_headerLabel = FrontendStage.Label(dialog.gameObject, "Header", "");
			dialog.m_body1Label = FrontendStage.Label(dialog.gameObject, "Body1", "");
			dialog.m_body2Label = FrontendStage.Label(dialog.gameObject, "Body2", "");
			dialog.m_imageSprite = Sprite(dialog.gameObject, "Image", 4);
			dialog.m_imageSprite2 = Sprite(dialog.gameObject, "Image2", 4);
			dialog.m_okButton = FrontendStage.Button(dialog.gameObject, "OK");
		}

		GameModeWorldMap gameMode = FrontendStage.Child(rootObject, "GameModeWorldMap").AddComponent<GameModeWorldMap>();
		gameMode.m_rankUpLocations = new GameModeWorldMap.RankUpLocation[3];
		for (int i = 0; i < gameMode.m_rankUpLocations.Length; i++)
		{
			GameModeWorldMap.RankUpAction first = new GameModeWorldMap.RankUpAction();
			first.m_dialog = dialogs[0];
			first.m_headerString = "STR_FLIGHTDESTINATION_NEWYORK";
			first.m_body1String = "Rank 2";
			first.m_imageAnimationFrame = 2;
			GameModeWorldMap.RankUpAction second = new GameModeWorldMap.RankUpAction();
			second.m_dialog = dialogs[1];
			second.m_headerString = "Badge";

			GameModeWorldMap.RankUpSequence sequence = new GameModeWorldMap.RankUpSequence();
			sequence.m_newRank = RankManager.ServiceRank.Rank2;
			sequence.m_actions = new GameModeWorldMap.RankUpAction[] { first, second };
			gameMode.m_rankUpLocations[i] = new GameModeWorldMap.RankUpLocation();
			gameMode.m_rankUpLocations[i].m_location = (Global.LocationType)i;
			gameMode.m_rankUpLocations[i].m_rankUpSequences = new GameModeWorldMap.RankUpSequence[] { sequence };
		}

		rootObject.active = true;
		return root;
	}

	/// <summary>
	/// The shop: its top bar, a start notifier of one second and one item per (price, appeal).
	/// </summary>
	public static ShopRoot BuildShopScene(params int[] priceAndAppeal)
	{
		GameObject rootObject = Root("ShopRoot");
		FrontendStage.Child(rootObject, "GameModeShop").AddComponent<GameModeShop>();
		ShopRoot root = rootObject.AddComponent<ShopRoot>();

		ShopTopInterfaceBar topBar = root.m_shopTopInterfaceBar = Window<ShopTopInterfaceBar>(rootObject, "ShopTopInterfaceBar", true);
		topBar.m_doneButton = FrontendStage.Button(topBar.gameObject, "Done");
		topBar.m_moneyVariable = FrontendStage.Label(topBar.gameObject, "Money", "");
		topBar.m_appealVariable = FrontendStage.Label(topBar.gameObject, "Appeal", "");

		NotifierWindow notifier = root.m_shopStartNotifierWindow = Window<NotifierWindow>(rootObject, "ShopStartNotifier", false);
		notifier.m_displayTime = 1.0f;

		for (int i = 0; i + 1 < priceAndAppeal.Length; i += 2)
		{
			ShopItem item = FrontendStage.Child(rootObject, "Item" + i / 2).AddComponent<ShopItem>();
			item.m_buyButton = FrontendStage.Button(item.gameObject, "Buy");
			item.m_price = priceAndAppeal[i];
			item.m_appeal = priceAndAppeal[i + 1];
		}

		rootObject.active = true;
		return root;
	}

	/// <summary>
	/// The travel map's two scenes: the globe with a pointer (angle (0, 30 * n, 0)) for each of
	/// the twelve destinations, and the interface, which gives destination n the type n % 4.
	/// </summary>
	public static TravelMapRoot BuildTravelMapScenes()
	{
		GameObject backgroundObject = Root("TravelMapBackgroundRoot");
		TravelMapBackgroundRoot background = backgroundObject.AddComponent<TravelMapBackgroundRoot>();
		GameObject globeObject = FrontendStage.Child(backgroundObject, "Globe");
		TravelMapGlobe globe = background.m_travelMapGlobe = globeObject.AddComponent<TravelMapGlobe>();
		globe.m_destinationPointers = new TravelMapDestinationPointer[12];
		for (int i = 0; i < globe.m_destinationPointers.Length; i++)
		{
			GameObject pointerObject = FrontendStage.Child(globeObject, "Pointer" + i);
			pointerObject.AddComponent<MeshRenderer>();
			TravelMapDestinationPointer pointer = pointerObject.AddComponent<TravelMapDestinationPointer>();
			pointer.m_flightDestinationType = (Global.FlightDestinationType)i;
			pointer.m_globalAngle = new Vector3(0, 30 * i, 0);
			pointer.m_postCardSprite = Sprite(pointerObject, "PostCard", 12);
			globe.m_destinationPointers[i] = pointer;
		}

		GameObject rootObject = Root("TravelMapRoot");
		TravelMapRoot root = rootObject.AddComponent<TravelMapRoot>();
		TravelMapTopInterfaceBar topBar = root.m_travelMapTopInterfaceBar = Window<TravelMapTopInterfaceBar>(rootObject, "TravelMapTopInterfaceBar", true);
		topBar.m_headerLabel = FrontendStage.Label(topBar.gameObject, "Header", "");
		TravelMapInterfaceScreen interfaceScreen = root.m_travelMapInterfaceScreen = Window<TravelMapInterfaceScreen>(rootObject, "TravelMapInterfaceScreen", true);
		interfaceScreen.m_previousButton = FrontendStage.Button(interfaceScreen.gameObject, "Previous");
		interfaceScreen.m_nextButton = FrontendStage.Button(interfaceScreen.gameObject, "Next");
		interfaceScreen.m_flyButton = FrontendStage.Button(interfaceScreen.gameObject, "Fly");
		interfaceScreen.m_backButton = FrontendStage.Button(interfaceScreen.gameObject, "Back");
		interfaceScreen.m_passengersLabel = FrontendStage.Label(interfaceScreen.gameObject, "Passengers", "");
		root.m_destinationTypes = new Global.DestinationType[12];
		for (int i = 0; i < root.m_destinationTypes.Length; i++)
		{
			root.m_destinationTypes[i] = (Global.DestinationType)(i % 4);
		}

		backgroundObject.active = true;
		rootObject.active = true;
		return root;
	}
	#endregion
}
