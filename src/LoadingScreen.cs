/*
 * Picks the scenes needed by the screen that follows loading, loads them additively one after
 * another, then asks ScreenManager to switch to that screen. Stage scene names are built from the
 * current location, service rank and stage, each taken as an int plus one and padded to three
 * digits with D3. The loading root is queued for removal on shutdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingScreen : Screen
{
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		base.Awake();
		
		// For example, a location whose enum value is 0 gives continentNumber 1, written as "001".
		int continentNumber = (int)Game.CurrentLocation + 1;
		int rank;
		int stageNumber;
		int destinationNumber;
		ProfileManager.PlayerProfile profile;
		
		List<string> scenesToLoad = new List<string>();
		
		switch(ScreenManager.Instance.AfterLoadScreenType)
		{
		case ScreenManager.ScreenType.Frontend:

	        scenesToLoad.Add("Frontend Background");
            scenesToLoad.Add("Frontend");

            break;

        case ScreenManager.ScreenType.HowToPlay:
            scenesToLoad.Add("HowToPlay");
            break;
			
		case ScreenManager.ScreenType.AgencyMap:
			
			scenesToLoad.Add("AgencyMap");

            break;

		case ScreenManager.ScreenType.WorldMap:
			
			scenesToLoad.Add("WorldMap");

            break;
		case ScreenManager.ScreenType.TravelMap:
			
	        scenesToLoad.Add("TravelMapBackground");
            scenesToLoad.Add("TravelMap");

            break;

        case ScreenManager.ScreenType.InGame:
			profile = ProfileManager.Instance.CurrentPlayerProfile;
			
			rank = ((int)profile.GetServiceRank(Game.CurrentLocation)) + 1;
			stageNumber = profile.GetLocationStageNumber(Game.CurrentLocation) + 1;
			
	        scenesToLoad.Add("Location" + continentNumber.ToString("D3") + "_Background");
			// With location value 0, rank value 1 and stage value 2 this is
			// "Location001_Rank002_Stage003". The background loads first and InGame last.
			scenesToLoad.Add("Location" + continentNumber.ToString("D3") + "_Rank" + rank.ToString("D3") + "_Stage" + stageNumber.ToString("D3"));
	        scenesToLoad.Add("InGame");

			Debug.Log("----> Loading Stage [Location"+continentNumber.ToString("D3") + "_Rank"+rank.ToString("D3") + "_Stage"+stageNumber.ToString("D3") +"]");

            break;
		
		case ScreenManager.ScreenType.InGameTutorial:

			profile = ProfileManager.Instance.CurrentPlayerProfile;
			
			// The tutorial always uses rank 1, stage 1 of the current location under its own
			// InGameTutorial_ prefix, and loads InGameTutorial before InGame.
			rank = 1;
			stageNumber = 1;
			
	        scenesToLoad.Add("Location" + continentNumber.ToString("D3") + "_Background");
			scenesToLoad.Add("InGameTutorial_Location" + continentNumber.ToString("D3") + "_Rank" + rank.ToString("D3") + "_Stage" + stageNumber.ToString("D3"));
	        scenesToLoad.Add("InGameTutorial");
			scenesToLoad.Add("InGame");

            break;
		
		case ScreenManager.ScreenType.Shop:

	        scenesToLoad.Add("Location" + continentNumber.ToString("D3") + "_Background");
            scenesToLoad.Add("Shop");

            break;
		
		case ScreenManager.ScreenType.Destination:

			profile = ProfileManager.Instance.CurrentPlayerProfile;

			// Destination scenes are numbered by the flight destination. The rank still comes from
			// the current location, and the stage from that location and destination together.
			destinationNumber = (int)Game.CurrentFlightDestination + 1;
			rank = ((int)profile.GetServiceRank(Game.CurrentLocation)) + 1;
			stageNumber = profile.GetFlightDestinationStageNumber(Game.CurrentLocation, Game.CurrentFlightDestination) + 1;
			
	        scenesToLoad.Add("Destination"+destinationNumber.ToString("D3") + "_Background");
			scenesToLoad.Add("Destination"+destinationNumber.ToString("D3") + "_Rank"+rank.ToString("D3") + "_Stage"+stageNumber.ToString("D3"));
			
			Debug.Log("----> Loading Stage [Destination"+destinationNumber.ToString("D3") + "_Rank"+rank.ToString("D3") + "_Stage"+stageNumber.ToString("D3") +"]");

			// Adds one scene for each of the four listed destination types; any other value adds
			// none before the shared Destination scene.
			switch(Game.CurrentDestination)
			{
			case Global.DestinationType.Beach:
				scenesToLoad.Add("DestinationTypeBeach");
				break;
			case Global.DestinationType.SightSeeing:
				scenesToLoad.Add("DestinationTypeSightSeeing");
				break;
			case Global.DestinationType.Food:
				scenesToLoad.Add("DestinationTypeFood");
				break;
			case Global.DestinationType.Dance:
				scenesToLoad.Add("DestinationTypeDance");
				break;
			}

	        scenesToLoad.Add("Destination");

            break;
		
		case ScreenManager.ScreenType.Story:

			// Story types other than Intro and Outro add no scene, so the list is empty and the
			// coroutine switches screen straight away.
			if(Game.CurrentStoryType == Global.StoryType.Intro)
			{
				scenesToLoad.Add("StoryIntro");
			}
			else if(Game.CurrentStoryType == Global.StoryType.Outro)
			{
				scenesToLoad.Add("StoryOutro");
			}
			
            break;
			
		case ScreenManager.ScreenType.Splash:
			
			scenesToLoad.Add("Splash");

			break;

		case ScreenManager.ScreenType.Endless:
			profile = ProfileManager.Instance.CurrentPlayerProfile;
			rank = ((int)profile.GetServiceRank(Game.CurrentLocation)) + 1;
			
			// stageRange is how many endless stages can be picked. It never shrinks as location or
			// rank rises. Ranks outside 1 to 5 fall to each table's first value, and any location
			// other than the first three uses 4.
			int stageRange = 1;
			if(Game.CurrentLocation == Global.LocationType.Location1)
			{
				switch(rank)
				{
				case 1: default: stageRange = 1; break;
				case 2: stageRange = 1; break;
				case 3: stageRange = 2; break;
				case 4: stageRange = 2; break;
				case 5: stageRange = 2; break;
				}
			}
			else if(Game.CurrentLocation == Global.LocationType.Location2)
			{
				switch(rank)
				{
				case 1: default: stageRange = 2; break;
				case 2: stageRange = 2; break;
				case 3: stageRange = 3; break;
				case 4: stageRange = 3; break;
				case 5: stageRange = 3; break;
				}
			}
			else if(Game.CurrentLocation == Global.LocationType.Location3)
			{
				switch(rank)
				{
				case 1: default: stageRange = 3; break;
				case 2: stageRange = 3; break;
				case 3: stageRange = 4; break;
				case 4: stageRange = 4; break;
				case 5: stageRange = 4; break;
				}
			}
			else
			{
				stageRange = 4;
			}
			
			// Random.Range with int arguments excludes the maximum, so stageNumber falls in
			// 1..stageRange. For example, Location2 at rank 3 gives a range of 3 and stage 1, 2 or
			// 3.
			stageNumber = 1 + Random.Range(0, stageRange);
			
			Debug.Log("----> Loading Stage [EndlessMode_Location"+continentNumber.ToString("D3") + "_Rank"+rank.ToString("D3") + "_Stage"+stageNumber.ToString("D3") +"]");
	        scenesToLoad.Add("Location" + continentNumber.ToString("D3") + "_Background");
			scenesToLoad.Add("EndlessMode_Location" + continentNumber.ToString("D3") + "_Rank" + rank.ToString("D3") + "_Stage" + stageNumber.ToString("D3"));
	        scenesToLoad.Add("InGame");
			scenesToLoad.Add("Endless");

            break;

		}
		
		// Loading runs as a coroutine, so Awake returns at once and the screen changes only after
		// the last scene has finished.
		StartCoroutine(LoadScenes(scenesToLoad));
		
		m_nodesToDestroyOnShutdown.Add("LoadingRoot");
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Shutdown()
	{
		base.Shutdown();
	}
	#endregion
	
	public IEnumerator LoadScenes(List<string> scenesToLoad)
	{
		foreach (string scene in scenesToLoad) 
		{
			// Each additive load is awaited, one frame at a time, before the next one starts, so
			// scenes load strictly in list order.
			AsyncOperation async = Application.LoadLevelAdditiveAsync(scene);
			do { yield return 0; }while (!async.isDone); 
		}
		
		LoadScenesFinished();
	}
	
	void LoadScenesFinished()
	{
		// Switches to the same screen type that chose the scene list.
		ScreenManager.Instance.ChangeScreen(ScreenManager.Instance.AfterLoadScreenType);
	}
	
	public void Update()
	{
	}
	
}
