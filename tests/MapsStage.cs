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

	static GameObject Root(string name)
	{
		GameObject rootObject = new GameObject(name);
		rootObject.active = false;
		return rootObject;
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
	/// The world map: its bars and money label, one tutorial group (an info window and an arrow)
	/// per stage, and for each location a rank-up sequence to Rank2 of two dialog actions (the
	/// first with an image, the second without), shown by two dialogs; the rank-up's sounds and
	/// star effect prefab.
	/// </summary>
	public static WorldMapRoot BuildWorldMapScene()
	{
		GameObject rootObject = Root("WorldMapRoot");
		WorldMapRoot root = rootObject.AddComponent<WorldMapRoot>();
		root.m_agencyButton = FrontendStage.Button(rootObject, "Agency");
		root.m_shopButton = FrontendStage.Button(rootObject, "Shop");
		root.m_travelButton = FrontendStage.Button(rootObject, "Travel");
		CareerStage.FillParts(root);

		root.m_tutorialGroups = new InGameTutorialGroup[8];
		for (int i = 0; i < root.m_tutorialGroups.Length; i++)
		{
			root.m_tutorialGroups[i] = CareerStage.AddTutorialGroup(rootObject, "TutorialGroup" + i);
		}

		WorldMapRankUpDialog[] dialogs = new WorldMapRankUpDialog[2];
		for (int i = 0; i < dialogs.Length; i++)
		{
			GameObject dialogObject = FrontendStage.Child(rootObject, "RankUpDialog" + i);
			dialogObject.active = false;
			WorldMapRankUpDialog dialog = dialogs[i] = dialogObject.AddComponent<WorldMapRankUpDialog>();
			dialog.m_imageSprite = MicroGameStage.Sprite("Image", dialogObject.transform, 4);
			dialog.m_imageSprite2 = MicroGameStage.Sprite("Image2", dialogObject.transform, 4);
			CareerStage.FillParts(dialog);
		}

		GameModeWorldMap gameMode = FrontendStage.Child(rootObject, "GameModeWorldMap").AddComponent<GameModeWorldMap>();
		gameMode.m_barDrainLoopAudioClip = gameMode.m_badgeSpawnAudioClip = gameMode.m_badgeLandAudioClip = gameMode.m_badgeFlipAudioClip = gameMode.m_badgeBuildAudioClip = new AudioClip();
		GameObject prefabs = FrontendStage.Child(rootObject, "Prefabs");
		prefabs.active = false;
		gameMode.m_rankUpStarAddEffect = FrontendStage.Child(prefabs, "StarAddEffect");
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

		root.m_shopTopInterfaceBar = CareerStage.AddWindow<ShopTopInterfaceBar>(rootObject, "ShopTopInterfaceBar", true);
		root.m_shopStartNotifierWindow = CareerStage.AddWindow<NotifierWindow>(rootObject, "ShopStartNotifier");
		root.m_shopStartNotifierWindow.m_displayTime = 1.0f;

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
			pointer.m_postCardSprite = MicroGameStage.Sprite("PostCard", pointerObject.transform, 12);
			globe.m_destinationPointers[i] = pointer;
		}

		GameObject rootObject = Root("TravelMapRoot");
		TravelMapRoot root = rootObject.AddComponent<TravelMapRoot>();
		root.m_travelMapTopInterfaceBar = CareerStage.AddWindow<TravelMapTopInterfaceBar>(rootObject, "TravelMapTopInterfaceBar", true);
		root.m_travelMapInterfaceScreen = CareerStage.AddWindow<TravelMapInterfaceScreen>(rootObject, "TravelMapInterfaceScreen", true);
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
