using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The micro-games' scenes as their scene files would hold them: an AgencyStage (the Game, paths,
/// customer prefab; the boot scene's gui camera sees gui (x - 512, y - 384) at screen pixel
/// (x, y)), the micro-game windows (buttons, sprites with their frames, the result badge prefab)
/// hidden in their roots, and the destination roots that hand them to the stations.
/// </summary>
public class MicroGameStage
{
	public AgencyStage m_agency;
	public GameObject m_stageRoot;

	public MicroGameStage() : this(CareerStage.Boot(Global.DifficultyType.Beginner))
	{
	}

	/// <summary>
	/// On a stage already built (the destination stage's).
	/// </summary>
	public MicroGameStage(AgencyStage agency)
	{
		m_agency = agency;
	}

	#region Scene pieces
	public static PackedSprite Sprite(string name, Transform parent, params int[] frameCounts)
	{
		GameObject spriteObject = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		spriteObject.transform.parent = parent;
		PackedSprite sprite = spriteObject.AddComponent<PackedSprite>();
		sprite.animations = Array.ConvertAll(frameCounts, n => new UVAnimation("default", n, 0f, false));
		return sprite;
	}

	/// <summary>
	/// A micro-game window: built inactive with a confirm button, the bust's expression (Dislike,
	/// Neutral, Like frames) and the result badge prefab (Like, Dislike frames), the rest set by
	/// setup; then woken and hidden, as the scene holds it until a station shows it.
	/// </summary>
	public T Window<T>(string name, Action<T> setup) where T : MicroGame
	{
		GameObject windowObject = new GameObject(name);
		windowObject.active = false;
		T microGame = windowObject.AddComponent<T>();
		microGame.m_headerLabel = FrontendStage.Label(windowObject, "Header", "");
		microGame.m_confirmButton = FrontendStage.Button(windowObject, "Confirm");
		microGame.m_bustSprite = Sprite("Bust", windowObject.transform, 1);
		microGame.m_expressionSprite = Sprite("Expression", windowObject.transform, 3);
		microGame.m_resultBadgePrefab = Sprite("ResultBadge", m_agency.m_prefabs.transform, 2).gameObject;
		setup(microGame);
		windowObject.active = true;
		windowObject.SetActiveRecursively(false);
		return microGame;
	}

	/// <summary>
	/// The shown result badge's frame: 0 Like, 1 Dislike; -1 when no badge is shown.
	/// </summary>
	public static int BadgeFrame(MicroGame microGame)
	{
		foreach (PackedSprite sprite in microGame.GetComponentsInChildren<PackedSprite>(true))
		{
			if (sprite.name == "ResultBadge")
			{
				return sprite.gameObject.active ? sprite.CurrentFrame : -1;
			}
		}
		return -1;
	}

	/// <summary>
	/// A drink-making station under the stage root with two drink locations and the drink prefab.
	/// </summary>
	public T DrinkStation<T>(Station.StationType type) where T : Station
	{
		T station = AgencyStage.BuildStation<T>(type, new Vector3(0, 150, 0), new Vector3[0], new Vector3[] { new Vector3(0, 60, 0) }, true);
		station.transform.parent = m_stageRoot.transform;
		GameObject drinkPrefab = m_agency.Prefab("Drink");
		Station.Location[] locations = new Station.Location[] { new Station.Location { m_position = new Vector3(-30, 0, 0) }, new Station.Location { m_position = new Vector3(30, 0, 0) } };
		if (station is BaristaStation)
		{
			((BaristaStation)(Station)station).m_drinkPrefabToDispense = drinkPrefab;
			((BaristaStation)(Station)station).m_foodLocations = locations;
		}
		else
		{
			((BeachDrinkMakerStation)(Station)station).m_drinkPrefabToDispense = drinkPrefab;
			((BeachDrinkMakerStation)(Station)station).m_foodLocations = locations;
		}
		return station;
	}

	/// <summary>
	/// The Destination screen loaded with its scenes: the stage root, the type root (filled by
	/// setup before it wakes) and the "Destination" scene's root (no window of it is used here).
	/// The game mode is built before.
	/// </summary>
	public T Destination<T>(Action<T> setup) where T : DestinationTypeRoot
	{
		FrontendStage.InFrame(() => ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Destination, false));
		m_stageRoot = AgencyStage.BuildStageRoot("DestinationStageRoot");
		T root = DestinationStage.BuildTypeRoot(setup);
		new GameObject("DestinationRoot").AddComponent<DestinationRoot>();
		BootStage.RunUntilScreen(ScreenManager.ScreenType.Destination);
		Host.Frame();
		return root;
	}
	#endregion

	#region Input
	/// <summary>
	/// Screen pixel of a gui position.
	/// </summary>
	public static Vector3 ScreenPoint(Vector3 guiPosition)
	{
		return new Vector3(guiPosition.x + 512, guiPosition.y + 384, 0);
	}

	/// <summary>
	/// Presses over one gui position, moves through the steps to the other and releases there.
	/// </summary>
	public static void Drag(Vector3 from, Vector3 to, int steps)
	{
		Host.SetMousePosition(ScreenPoint(from));
		Host.Frame();
		Host.SetMouseButton(0, true);
		Host.Frame();
		for (int i = 1; i <= steps; i++)
		{
			Host.SetMousePosition(ScreenPoint(Vector3.Lerp(from, to, (float)i / steps)));
			Host.Frame();
		}
		Host.SetMouseButton(0, false);
		Host.Frame();
	}
	#endregion
}

/// <summary>
/// A station of the stage that also notes each micro-game result it receives (the base station
/// acts on a result only for a customer it is serving).
/// </summary>
public class RecordingStation : Station
{
	public List<Customer.EmotionType> m_results = new List<Customer.EmotionType>();

	public override void FinishedMicroGameWithResult(Customer.EmotionType emotionType)
	{
		m_results.Add(emotionType);
		base.FinishedMicroGameWithResult(emotionType);
	}
}

/// <summary>
/// The beach mat, noting each micro-game result it receives.
/// </summary>
public class RecordingBeachMatStation : BeachMatStation
{
	public List<Customer.EmotionType> m_results = new List<Customer.EmotionType>();

	public override void FinishedMicroGameWithResult(Customer.EmotionType emotionType)
	{
		m_results.Add(emotionType);
		base.FinishedMicroGameWithResult(emotionType);
	}
}
