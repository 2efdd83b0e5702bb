using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The "InGame" scene as the engine would load it: the InGameRoot with its top bar, windows and
/// prefabs, and (for the tutorial) the "InGameTutorial" scene's root. Windows start hidden, as
/// in the scene; prefabs sit under an inactive holder so only their copies run.
/// </summary>
public static class CareerStage
{
	/// <summary>
	/// A fresh game booted to the title screen, where the player makes a new profile ("a") at the
	/// difficulty with the profile dialog.
	/// </summary>
	public static AgencyStage Boot(Global.DifficultyType difficulty)
	{
		AgencyStage stage = new AgencyStage();
		ProfileSelectDialog dialog = stage.m_frontend.m_profileDialog;
		FrontendStage.Tap(stage.m_frontend.m_title.m_profileSelectButton);
		FrontendStage.Tap(dialog.m_newProfileButton);
		FrontendStage.PressKey(KeyCode.A);
		while (dialog.m_difficultyLabel.Text != difficulty.ToString())
		{
			FrontendStage.Tap(dialog.m_difficultyButton);
		}
		FrontendStage.Tap(dialog.m_nameEntryOkButton);
		Assert.Equal(difficulty, ProfileManager.Instance.CurrentPlayerProfile.Difficulty);
		return stage;
	}

	/// <summary>
	/// Loads an in-game screen (InGame, InGameTutorial or Endless): load starts it (by default
	/// LoadAndChangeScreen from the current screen). While the LoadingScreen loads its scenes they
	/// are built: the stage (one waiting seat, the desks, the characters), the game mode T and the
	/// interface roots. Runs until the screen is up and has started.
	/// </summary>
	public static T LoadDay<T>(AgencyStage stage, ScreenManager.ScreenType screenType, int maxCustomers, Action load = null) where T : GameMode
	{
		stage.LoadStage(screenType, load);
		stage.BuildStations(1);
		stage.BuildCharacterManager(maxCustomers, new Customer[] { stage.m_customerPrefab }, new float[] { 100 }, 0);
		return stage.StartDay<T>();
	}

	/// <summary>
	/// The name of the current state of the current screen's game mode ("" before it has one).
	/// </summary>
	public static string GameState
	{
		get
		{
			State state = ScreenManager.Instance.CurrentScreen.GameMode.GameStateController.CurrentState;
			return state != null ? state.Name : "";
		}
	}

	/// <summary>
	/// A new object named name under parent (or at the root) carrying T.
	/// </summary>
	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		GameObject gameObject = new GameObject(name);
		if (parent != null)
		{
			gameObject.transform.parent = parent.transform;
		}
		return gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Sets every unset public field of the component that references a scene part (button,
	/// label, sprite, bar, plain object) to a new child named after the field, as the inspector
	/// references of the scene would; sprite arrays get three.
	/// </summary>
	public static void FillParts(Component component)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.GetValue(component) != null)
			{
				continue;
			}
			Type type = field.FieldType;
			if (type == typeof(UIButton) || type == typeof(BMTextMesh) || type == typeof(PackedSprite) || type == typeof(ProgressBarAdvanced))
			{
				GameObject part = new GameObject(field.Name);
				part.transform.parent = component.transform;
				field.SetValue(component, part.AddComponent(type));
			}
			else if (type == typeof(GameObject))
			{
				GameObject part = new GameObject(field.Name);
				part.transform.parent = component.transform;
				field.SetValue(component, part);
			}
			else if (type == typeof(PackedSprite[]))
			{
				PackedSprite[] sprites = new PackedSprite[3];
				for (int i = 0; i < sprites.Length; i++)
				{
					sprites[i] = Add<PackedSprite>(component.gameObject, field.Name + i);
				}
				field.SetValue(component, sprites);
			}
		}
	}

	/// <summary>
	/// A window of type T under parent with its parts filled, hidden unless asked otherwise.
	/// </summary>
	public static T AddWindow<T>(GameObject parent, string name, bool active = false) where T : Window
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent.transform;
		gameObject.active = active;
		T window = gameObject.AddComponent<T>();
		FillParts(window);
		return window;
	}

	public static YesNoDialog AddYesNoDialog(GameObject parent, string name, YesNoDialog.YesAction yesAction)
	{
		YesNoDialog dialog = AddWindow<YesNoDialog>(parent, name);
		dialog.m_yesAction = yesAction;
		return dialog;
	}

	/// <summary>
	/// A tutorial group: its info window (hidden) and its arrow (hidden).
	/// </summary>
	public static InGameTutorialGroup AddTutorialGroup(GameObject parent, string name)
	{
		InGameTutorialGroup group = Add<InGameTutorialGroup>(parent, name);
		group.m_infoWindows = new InGameTutorialInfoWindow[] { AddWindow<InGameTutorialInfoWindow>(group.gameObject, "Info") };
		group.m_arrows = new PackedSprite[] { Add<PackedSprite>(group.gameObject, "Arrow") };
		group.m_arrows[0].gameObject.active = false;
		return group;
	}

	/// <summary>
	/// The "InGame" scene's root with everything InGameRoot references. The root's own windows
	/// are active in the scene (the root hides them at Start); the dialogs the menu opens are
	/// hidden.
	/// </summary>
	public static InGameRoot BuildInGameRoot()
	{
		GameObject rootObject = new GameObject("InGameRoot");
		rootObject.active = false;
		InGameRoot root = rootObject.AddComponent<InGameRoot>();

		GameObject prefabs = new GameObject("Prefabs");
		prefabs.transform.parent = rootObject.transform;
		prefabs.active = false;

		root.m_inGameTopInterfaceBar = Add<InGameTopInterfaceBar>(rootObject, "InGameTopInterfaceBar");
		FillParts(root.m_inGameTopInterfaceBar);

		root.m_gameStartNotifierWindow = AddWindow<NotifierWindow>(rootObject, "GameStartNotifier", true);
		root.m_gameEndNotifierWindow = AddWindow<NotifierWindow>(rootObject, "GameEndNotifier", true);
		root.m_inGameTallyScreen = AddWindow<InGameTallyScreen>(rootObject, "InGameTallyScreen", true);
		root.m_inGameFailedScreen = AddWindow<InGameFailedScreen>(rootObject, "InGameFailedScreen", true);

		InGameFlightDestinationTallyScreen flightTally = AddWindow<InGameFlightDestinationTallyScreen>(rootObject, "InGameFlightDestinationTallyScreen", true);
		FlightSeatingPlan seatingPlan = Add<FlightSeatingPlan>(prefabs, "SeatingPlan");
		FillParts(seatingPlan);
		flightTally.m_seatingPlanPrefab = seatingPlan.gameObject;
		root.m_inGameFlightDestinationTallyScreen = flightTally;

		InGameMainMenu mainMenu = AddWindow<InGameMainMenu>(rootObject, "InGameMainMenu", true);
		mainMenu.m_optionsDialogPC = AddWindow<InGameOptionsDialogPC>(rootObject, "InGameOptionsDialogPC");
		// The in-game options dialog has no credits button.
		UnityEngine.Object.Destroy(mainMenu.m_optionsDialogPC.m_creditsButton.gameObject);
		mainMenu.m_optionsDialogPC.m_creditsButton = null;
		mainMenu.m_mainMenuYesNoPrompt = AddYesNoDialog(rootObject, "MainMenuYesNoPrompt", YesNoDialog.YesAction.MainMenu);
		mainMenu.m_worldMapYesNoPrompt = AddYesNoDialog(rootObject, "WorldMapYesNoPrompt", YesNoDialog.YesAction.WorldMap);
		root.m_inGameMainMenu = mainMenu;

		root.m_floatingMoneyTextPrefab = Add<BMTextMesh>(prefabs, "FloatingMoneyText");
		root.m_tallyMusicTrack = new AudioClip();

		rootObject.active = true;
		return root;
	}

	/// <summary>
	/// The "Endless" scene's root: the endless top bar and tally screen.
	/// </summary>
	public static EndlessRoot BuildEndlessRoot()
	{
		GameObject rootObject = new GameObject("EndlessRoot");
		rootObject.active = false;
		EndlessRoot root = rootObject.AddComponent<EndlessRoot>();
		root.m_endlessTopInterfaceBar = Add<EndlessTopInterfaceBar>(rootObject, "EndlessTopInterfaceBar");
		FillParts(root.m_endlessTopInterfaceBar);
		root.m_endlessTallyScreen = AddWindow<EndlessTallyScreen>(rootObject, "EndlessTallyScreen");
		rootObject.active = true;
		return root;
	}

	/// <summary>
	/// The "InGameTutorial" scene's root: start and skip dialogs, the skip button and one group
	/// (an info window and an arrow) per step.
	/// </summary>
	public static InGameTutorialRoot BuildInGameTutorialRoot(int numSteps)
	{
		GameObject rootObject = new GameObject("InGameTutorialRoot");
		rootObject.active = false;
		InGameTutorialRoot root = rootObject.AddComponent<InGameTutorialRoot>();
		FillParts(root);
		root.m_startDialog = AddWindow<InGameTutorialStartDialog>(rootObject, "InGameTutorialStartDialog");
		root.m_skipDialog = AddWindow<InGameTutorialSkipDialog>(rootObject, "InGameTutorialSkipDialog");

		root.m_tutorialGroups = new InGameTutorialGroup[numSteps];
		for (int i = 0; i < numSteps; i++)
		{
			root.m_tutorialGroups[i] = AddTutorialGroup(rootObject, "Step" + i);
		}

		rootObject.active = true;
		return root;
	}
}
