using System;
using UnityEngine;

/// <summary>
/// The Frontend, Story and HowToPlay scenes as their scene files would hold them (a root, its
/// scripts, buttons, sprites, labels and hidden dialogs), built while the LoadingScreen loads
/// them, and input given inside a frame as the engine gives it.
/// </summary>
public static class FrontendStage
{
	/// <summary>
	/// The Frontend scene's objects the tests reach.
	/// </summary>
	public class FrontendScene
	{
		public FrontendRoot m_root;
		public FrontendTitleScreen m_title;
		public ProfileSelectDialog m_profileDialog;
		public FrontendCreditsDialog m_creditsDialog;
		public FrontendDemoInfoDialog m_demoInfoDialog;
	}

	/// <summary>
	/// Runs an action inside the next frame (during Update), as input reaches the game.
	/// </summary>
	class FrameAction : MonoBehaviour
	{
		public Action m_action;

		void Update()
		{
			m_action();
			Destroy(gameObject);
		}
	}

	#region Running
	public static void InFrame(Action action)
	{
		new GameObject("FrameAction").AddComponent<FrameAction>().m_action = action;
		Host.Frame();
	}

	public static void Tap(UIButton button)
	{
		InFrame(button.Tap);
	}

	/// <summary>
	/// Holds the key down for one frame.
	/// </summary>
	public static void PressKey(KeyCode key)
	{
		Host.SetKey(key, true);
		Host.Frame();
		Host.SetKey(key, false);
	}

	/// <summary>
	/// Runs frames until the LoadingScreen loads the scenes of the given screen (at most 10 s).
	/// </summary>
	public static void RunUntilLoading(ScreenManager.ScreenType screenType)
	{
		AgencyStage.RunUntil(() => ScreenManager.Instance.CurrentScreen is LoadingScreen && ScreenManager.Instance.AfterLoadScreenType == screenType, 10);
	}

	/// <summary>
	/// Boots (fresh save folder) to the title screen with its scene built while it loads, and runs
	/// the screen's first frame.
	/// </summary>
	public static FrontendScene BootToFrontend()
	{
		BootStage.ResetWithTempData();
		Program.BuildBootScene();
		RunUntilLoading(ScreenManager.ScreenType.Frontend);
		FrontendScene scene = BuildFrontendScene();
		BootStage.RunUntilScreen(ScreenManager.ScreenType.Frontend);
		Host.Frame();
		return scene;
	}

	/// <summary>
	/// From the current screen, loads another (by default LoadAndChangeScreen; else load, a tap
	/// that loads it) with its scene built while it loads, and runs the screen's first frame.
	/// </summary>
	public static T LoadScreen<T>(ScreenManager.ScreenType screenType, Func<T> buildScene, Action load = null)
	{
		InFrame(load ?? (() => ScreenManager.Instance.LoadAndChangeScreen(screenType, false)));
		T root = buildScene();
		BootStage.RunUntilScreen(screenType);
		Host.Frame();
		return root;
	}
	#endregion

	#region Parts
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	public static UIButton Button(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<UIButton>();
	}

	public static BMTextMesh Label(GameObject parent, string name, string text)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		BMTextMesh label = go.AddComponent<BMTextMesh>();
		label.m_text = text;
		return label;
	}
	#endregion

	#region Scenes
	public static FrontendScene BuildFrontendScene()
	{
		FrontendScene scene = new FrontendScene();
		GameObject rootObject = new GameObject("FrontendRoot");
		rootObject.active = false;
		FrontendRoot root = scene.m_root = rootObject.AddComponent<FrontendRoot>();

		FrontendTitleScreen title = scene.m_title = CareerStage.Add<FrontendTitleScreen>(rootObject, "TitleScreen");
		title.m_portraitEyesSprite = Child(title.gameObject, "Eyes").AddComponent<PackedSprite>();
		title.m_portraitEyesSprite.animations = new UVAnimation[] { new UVAnimation("blink", 4, 15f, false) };
		CareerStage.FillParts(title);
		root.m_frontendTitleScreen = title;
		root.m_optionsDialogPC = CareerStage.AddWindow<InGameOptionsDialogPC>(rootObject, "OptionsDialog");

		GameObject profilesObject = Child(rootObject, "ProfileSelectDialog");
		profilesObject.active = false;
		ProfileSelectDialog profiles = scene.m_profileDialog = profilesObject.AddComponent<ProfileSelectDialog>();
		profiles.m_profileButtons = new UIButton[3];
		profiles.m_profileNameLabels = new BMTextMesh[3];
		for (int i = 0; i < 3; i++)
		{
			profiles.m_profileButtons[i] = Button(profiles.gameObject, "Slot" + i);
			profiles.m_profileNameLabels[i] = Label(profiles.m_profileButtons[i].gameObject, "Name", "");
		}
		profiles.m_nameEntryGroup = Child(profiles.gameObject, "NameEntry");
		profiles.m_nameEntryLabel = Label(profiles.m_nameEntryGroup, "Name", "");
		profiles.m_nameEntryOkButton = Button(profiles.m_nameEntryGroup, "OK");
		profiles.m_difficultyButton = Button(profiles.m_nameEntryGroup, "Difficulty");
		profiles.m_difficultyLabel = Label(profiles.m_difficultyButton.gameObject, "Level", "");
		CareerStage.FillParts(profiles);
		root.m_profileSelectDialog = profiles;

		root.m_quitDialog = CareerStage.AddYesNoDialog(rootObject, "QuitDialog", YesNoDialog.YesAction.Quit);

		FrontendCreditsDialog credits = root.m_creditsDialog = scene.m_creditsDialog = CareerStage.AddWindow<FrontendCreditsDialog>(rootObject, "CreditsDialog");
		credits.m_defaultYPosition = -100f;
		credits.m_startYPosition = -300f;
		credits.m_endYPosition = 300f;
		credits.m_scrollSpeed = 100f;
		credits.m_scrollDelay = 1f;

		scene.m_demoInfoDialog = CareerStage.AddWindow<FrontendDemoInfoDialog>(rootObject, "DemoInfoDialog");

		rootObject.active = true;
		return scene;
	}

	/// <summary>
	/// The story scene with one balloon per text.
	/// </summary>
	public static StoryRoot BuildStoryScene(params string[] balloonTexts)
	{
		GameObject rootObject = new GameObject("StoryRoot");
		rootObject.active = false;
		StoryRoot root = rootObject.AddComponent<StoryRoot>();

		GameObject interfaceObject = Child(rootObject, "StoryInterface");
		StoryInterfaceScreen storyInterface = interfaceObject.AddComponent<StoryInterfaceScreen>();
		storyInterface.m_skipButton = Button(interfaceObject, "Skip");
		storyInterface.m_balloons = new StoryInterfaceScreen.Balloon[balloonTexts.Length];
		for (int i = 0; i < balloonTexts.Length; i++)
		{
			StoryInterfaceScreen.Balloon balloon = new StoryInterfaceScreen.Balloon();
			balloon.m_gameObject = Child(interfaceObject, "Balloon" + i);
			balloon.m_continueButton = Button(balloon.m_gameObject, "Continue");
			balloon.m_label = Label(balloon.m_gameObject, "Text", balloonTexts[i]);
			storyInterface.m_balloons[i] = balloon;
		}
		root.m_storyInterfaceScreen = storyInterface;
		root.m_skipStoryYesNoDialog = CareerStage.AddYesNoDialog(rootObject, "SkipStoryDialog", YesNoDialog.YesAction.SkipStory);

		rootObject.active = true;
		return root;
	}

	/// <summary>
	/// The how-to-play scene: two tabs, of three pages and of one.
	/// </summary>
	public static HowToPlayRoot BuildHowToPlayScene()
	{
		GameObject rootObject = new GameObject("HowToPlayRoot");
		rootObject.active = false;
		HowToPlayRoot root = rootObject.AddComponent<HowToPlayRoot>();

		GameObject interfaceObject = Child(rootObject, "HowToPlayInterface");
		HowToPlayInterfaceScreen howToPlay = interfaceObject.AddComponent<HowToPlayInterfaceScreen>();
		howToPlay.m_backButton = Button(interfaceObject, "Back");
		howToPlay.m_leftArrowButton = Button(interfaceObject, "Left");
		howToPlay.m_rightArrowButton = Button(interfaceObject, "Right");
		howToPlay.m_tutorialButton = Button(interfaceObject, "Tutorial");
		howToPlay.m_iphoneTutorialButton = Button(interfaceObject, "IPhoneTutorial");
		howToPlay.m_pageSprite = Child(interfaceObject, "PageSprite").AddComponent<PackedSprite>();
		howToPlay.m_scrollContainer = Child(interfaceObject, "Scroll");
		int[] numPages = { 3, 1 };
		howToPlay.m_tabGroups = new HowToPlayInterfaceScreen.TabGroup[numPages.Length];
		for (int i = 0; i < numPages.Length; i++)
		{
			HowToPlayInterfaceScreen.TabGroup tabGroup = new HowToPlayInterfaceScreen.TabGroup();
			tabGroup.m_tabButton = Button(interfaceObject, "Tab" + i);
			GameObject pagesObject = Child(howToPlay.m_scrollContainer, "Pages" + i);
			tabGroup.m_pages = new GameObject[numPages[i]];
			for (int j = 0; j < numPages[i]; j++)
			{
				tabGroup.m_pages[j] = Child(pagesObject, "Page" + j);
			}
			howToPlay.m_tabGroups[i] = tabGroup;
		}
		root.m_playTutorialYesNoDialog = CareerStage.AddYesNoDialog(rootObject, "PlayTutorialDialog", YesNoDialog.YesAction.PlayTutorial);

		rootObject.active = true;
		return root;
	}
	#endregion
}
