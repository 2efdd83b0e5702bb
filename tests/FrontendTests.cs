/*
 * Drives the game's frontend through its own classes by tapping buttons, pressing keys and letting
 * time pass with Host.Run or Host.Frame. Most tests start from Boot, which builds the title scene
 * through FrontendStage. Results are read back from widgets, from the manager singletons and from
 * profiles reread from disk. A screen change is checked either by the screen type queued to load
 * next or by building the next scene and running until its screen is current. Each test also
 * asserts that Host.Errors stayed empty.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The title screen and its dialogs, the story and how to play, each from its start through the
/// game's own classes; then the window focus stack, notifiers, profile names and a label's word
/// wrap.
/// </summary>
public class FrontendTests
{
	/// <summary>
	/// Seconds run after a window is closed so that its close tween finishes and the window is
	/// deactivated before the next check.
	/// </summary>
	const float CLOSE_TIME = 0.6f;

	/// <summary>
	/// Boots to the title screen and checks two things: the current screen is a FrontendScreen, and
	/// its root is the very root FrontendStage built. A test therefore drives the same objects the
	/// game uses.
	/// </summary>
	static FrontendStage.FrontendScene Boot()
	{
		FrontendStage.FrontendScene scene = FrontendStage.BootToFrontend();
		Assert.IsType<FrontendScreen>(ScreenManager.Instance.CurrentScreen);
		Assert.Same(scene.m_root, ((FrontendScreen)ScreenManager.Instance.CurrentScreen).FrontendRoot);
		return scene;
	}

	#region Title screen
	[Fact]
	public void PlayGoesToTheIntroStoryUntilItIsSeenThenToTheAgencyMap()
	{
		FrontendStage.FrontendScene scene = Boot();
		// A fresh boot already has a profile whose name is "Player", and the title label shows it.
		Assert.Equal("Player", scene.m_title.m_currentProfilePlayerName.Text);

		// With no profile selected, Play opens the profile dialog first.
		ProfileManager.Instance.SelectPlayerProfile(null);
		FrontendStage.Tap(scene.m_title.m_startButton);
		Assert.True(InterfaceManager.Instance.HasTopFocus(scene.m_profileDialog.gameObject));
		// Picking the first listed profile selects it. Running for the close time lets the dialog
		// finish closing before Play is tapped again.
		FrontendStage.Tap(scene.m_profileDialog.m_profileButtons[0]);
		Host.Run(CLOSE_TIME);

		// A profile that has not seen the intro makes Play choose the intro story and load the
		// Story screen.
		FrontendStage.Tap(scene.m_title.m_startButton);
		Assert.Equal(Global.StoryType.Intro, Game.CurrentStoryType);
		BootStage.RunUntilScreen(ScreenManager.ScreenType.Story);
		Assert.IsType<StoryScreen>(ScreenManager.Instance.CurrentScreen);

		// Once the intro is marked seen and the title is loaded again, Play queues the agency map
		// as the screen to load and skips the story.
		ProfileManager.Instance.CurrentPlayerProfile.HasSeenIntroStory = true;
		scene = FrontendStage.LoadScreen(ScreenManager.ScreenType.Frontend, FrontendStage.BuildFrontendScene);
		FrontendStage.Tap(scene.m_title.m_startButton);
		Assert.Equal(ScreenManager.ScreenType.AgencyMap, ScreenManager.Instance.AfterLoadScreenType);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OptionsChangeTheVolumesAndFullScreenAndSaveThem()
	{
		FrontendStage.FrontendScene scene = Boot();
		InGameOptionsDialogPC options = scene.m_root.m_optionsDialogPC;

		// Opening options gives them top focus and disables the title's buttons underneath, as the
		// start button shows.
		FrontendStage.Tap(scene.m_title.m_optionsButton);
		Assert.True(options.gameObject.active);
		Assert.True(InterfaceManager.Instance.HasTopFocus(options.gameObject));
		Assert.False(scene.m_title.m_startButton.controlIsEnabled);
		Assert.Equal("100%", options.m_musicVolumeLabel.Text);

		// Each tap takes a tenth off the music volume: 100% becomes 90%, then 80%, then 70%.
		for (int i = 0; i < 3; i++)
		{
			FrontendStage.Tap(options.m_musicVolumeDownButton);
		}
		FrontendStage.Tap(options.m_soundVolumeUpButton);
		FrontendStage.Tap(options.m_soundVolumeDownButton);
		FrontendStage.Tap(options.m_fullScreenButton);
		Assert.Equal("70%", options.m_musicVolumeLabel.Text);
		Assert.Equal("90%", options.m_soundVolumeLabel.Text);
		// The managers hold fractions, so 70% is 0.7, compared to three decimal places.
		Assert.Equal(0.7f, AudioManager.Instance.MusicVolume, 3);
		Assert.Equal(0.9f, AudioManager.Instance.SoundEffectVolume, 3);
		Assert.True(Game.Instance.FullScreen);
		Assert.True(options.m_fullScreenCheckMark.active);

		FrontendStage.Tap(options.m_closeButton);
		Host.Run(CLOSE_TIME);
		Assert.False(options.gameObject.active);
		Assert.True(InterfaceManager.Instance.HasTopFocus(scene.m_title.gameObject));
		Assert.True(scene.m_title.m_startButton.controlIsEnabled);

		// Rereading the profiles from disk shows that the volumes and the full-screen choice were
		// saved, not only applied.
		ProfileManager.Instance.ReadProfiles();
		Assert.Equal(0.7f, ProfileManager.Instance.MusicVolume, 3);
		Assert.Equal(0.9f, ProfileManager.Instance.SoundEffectVolume, 3);
		Assert.True(ProfileManager.Instance.FullScreen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ProfileDialogCreatesAndPicksProfilesAndTheTitleShowsTheName()
	{
		FrontendStage.FrontendScene scene = Boot();
		ProfileSelectDialog dialog = scene.m_profileDialog;

		// Only the "Player" profile exists at first, so the second profile button is hidden.
		FrontendStage.Tap(scene.m_title.m_profileSelectButton);
		Assert.True(InterfaceManager.Instance.HasTopFocus(dialog.gameObject));
		Assert.Equal("Player", dialog.m_profileNameLabels[0].Text);
		Assert.False(dialog.m_profileButtons[1].gameObject.active);

		FrontendStage.Tap(dialog.m_newProfileButton);
		// Holding left shift makes A a capital. Backspace removes the x, which leaves "Ann2" after
		// n and 2.
		Host.SetKey(KeyCode.LeftShift, true);
		FrontendStage.PressKey(KeyCode.A);
		Host.SetKey(KeyCode.LeftShift, false);
		FrontendStage.PressKey(KeyCode.N);
		FrontendStage.PressKey(KeyCode.X);
		FrontendStage.PressKey(KeyCode.Backspace);
		FrontendStage.PressKey(KeyCode.N);
		FrontendStage.PressKey(KeyCode.Alpha2);
		Assert.Equal("Ann2", dialog.m_nameEntryLabel.Text);
		// Return confirms the name. It creates the profile, makes it current with Casual
		// difficulty and closes the dialog.
		FrontendStage.PressKey(KeyCode.Return);
		Host.Run(CLOSE_TIME);
		Assert.False(dialog.gameObject.active);
		Assert.Equal("Ann2", ProfileManager.Instance.CurrentPlayerProfile.Name);
		Assert.Equal(Global.DifficultyType.Casual, ProfileManager.Instance.CurrentPlayerProfile.Difficulty);
		Assert.Equal("Ann2", scene.m_title.m_currentProfilePlayerName.Text);

		FrontendStage.Tap(scene.m_title.m_profileSelectButton);
		// The new profile is listed second. Picking the first one switches the current profile
		// back, and the title's name follows.
		Assert.Equal("Ann2", dialog.m_profileNameLabels[1].Text);
		FrontendStage.Tap(dialog.m_profileButtons[0]);
		Assert.Equal("Player", scene.m_title.m_currentProfilePlayerName.Text);

		// After rereading, both profiles are still there and the chosen one is still current, so
		// the list and the selection were both saved.
		ProfileManager.Instance.ReadProfiles();
		Assert.Equal("Player", ProfileManager.Instance.CurrentPlayerProfile.Name);
		Assert.Equal(2, ProfileManager.Instance.PlayerProfiles.Count);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void QuitAsksFirstAndYesEndsTheProgram()
	{
		FrontendStage.FrontendScene scene = Boot();
		YesNoDialog quitDialog = scene.m_root.m_quitDialog;

		FrontendStage.Tap(scene.m_title.m_quitButton);
		Assert.True(quitDialog.gameObject.active);
		// No closes the dialog and does not request a quit.
		FrontendStage.Tap(quitDialog.m_noButton);
		Host.Run(CLOSE_TIME);
		Assert.False(quitDialog.gameObject.active);
		Assert.False(Host.QuitRequested);

		FrontendStage.Tap(scene.m_title.m_quitButton);
		// Yes requests the quit at once, with no time run.
		FrontendStage.Tap(quitDialog.m_yesButton);
		Assert.True(Host.QuitRequested);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EyesBlinkAfterTheMinimumTime()
	{
		FrontendStage.FrontendScene scene = Boot();
		// The eyes are still when the title first shows.
		PackedSprite eyes = scene.m_title.m_portraitEyesSprite;
		Assert.False(eyes.IsAnimating());

		// The blink timer started when the title woke; it blinks 3 s later, then within 3 to 5 s.
		Host.Run(2.5f);
		Assert.False(eyes.IsAnimating());
		Host.Run(1.0f);
		Assert.True(eyes.GetCurAnim().name == "blink" && eyes.CurrentFrame > 0);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WebLinksLeaveFullScreenThenOpenTheirAddress()
	{
		FrontendStage.FrontendScene scene = Boot();
		Game.Instance.FullScreen = true;
		// The web button is hidden on this build. The test activates it so it can be tapped.
		Assert.False(scene.m_title.m_facebookButton.gameObject.active);
		scene.m_title.m_facebookButton.gameObject.SetActiveRecursively(true);

		FrontendStage.Tap(scene.m_title.m_facebookButton);
		// Full screen is turned off in the game and in the profile before the link is opened, as
		// the logged open call shows.
		Assert.False(Game.Instance.FullScreen);
		Assert.False(ProfileManager.Instance.FullScreen);
		Assert.Contains("Application.OpenURL: http://www.facebook.com/ExampleStudio", Host.Log);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OptionsOpenTheCreditsWhichScrollAndContinueClosesAndDemoInfoCloseCloses()
	{
		FrontendStage.FrontendScene scene = Boot();
		FrontendCreditsDialog credits = scene.m_creditsDialog;

		// Credits open from the options dialog. Once the credits show, the options dialog is no
		// longer active.
		FrontendStage.Tap(scene.m_title.m_optionsButton);
		FrontendStage.Tap(scene.m_root.m_optionsDialogPC.m_creditsButton);
		Assert.True(InterfaceManager.Instance.HasTopFocus(credits.gameObject));
		Assert.False(credits.m_iosGroup.active);
		// The scroll starts at -100. With one second of delay and one second at 100 units a
		// second, -100 + 100 × (2 − 1) = 0, checked within ±10.
		Assert.Equal(-100f, credits.m_scrollContainer.transform.localPosition.y, 3);
		Host.Run(2.0f);
		// One second of delay, then 100 units a second.
		Assert.InRange(credits.m_scrollContainer.transform.localPosition.y, -10f, 10f);
		Assert.False(scene.m_root.m_optionsDialogPC.gameObject.active);
		FrontendStage.Tap(credits.m_continueButton);
		Host.Run(CLOSE_TIME);
		Assert.False(credits.gameObject.active);

		FrontendDemoInfoDialog demoInfo = scene.m_demoInfoDialog;
		// The demo info dialog has no title button in this scene, so it is shown directly. Its
		// close takes effect within a single frame.
		demoInfo.ShowWindow(true);
		Assert.True(InterfaceManager.Instance.HasTopFocus(demoInfo.gameObject));
		FrontendStage.Tap(demoInfo.m_closeButton);
		Host.Frame();
		Assert.False(demoInfo.gameObject.active);
		Assert.True(InterfaceManager.Instance.HasTopFocus(scene.m_title.gameObject));
		Assert.Empty(Host.Errors);
	}
	#endregion

	#region Story
	[Fact]
	public void IntroStoryShowsBalloonsWithThePlayersNameAndEndsOnTheAgencyMapSeenForGood()
	{
		FrontendStage.FrontendScene scene = Boot();
		FrontendStage.Tap(scene.m_title.m_startButton);
		// The story scene is built with three balloon texts. The first contains the player
		// placeholder.
		StoryRoot root = FrontendStage.BuildStoryScene("Hello <PLAYER>!", "Two", "Three");
		BootStage.RunUntilScreen(ScreenManager.ScreenType.Story);
		Assert.Same(root, ((StoryScreen)ScreenManager.Instance.CurrentScreen).StoryRoot);
		StoryInterfaceScreen.Balloon[] balloons = root.m_storyInterfaceScreen.m_balloons;

		Assert.True(balloons[0].m_gameObject.active);
		Assert.False(balloons[1].m_gameObject.active);
		// The placeholder is replaced with the current profile's name, "Player".
		Assert.Equal("Hello Player!", balloons[0].m_label.Text);

		// Each continue hides its balloon and shows the next one.
		FrontendStage.Tap(balloons[0].m_continueButton);
		FrontendStage.Tap(balloons[1].m_continueButton);
		Assert.True(balloons[2].m_gameObject.active);
		Assert.False(balloons[1].m_gameObject.active);
		// By the last balloon the skip button is hidden, and the intro is not yet marked seen.
		// Only the last continue marks it.
		Assert.False(root.m_storyInterfaceScreen.m_skipButton.gameObject.active);
		Assert.False(ProfileManager.Instance.CurrentPlayerProfile.HasSeenIntroStory);

		FrontendStage.Tap(balloons[2].m_continueButton);
		Assert.True(ProfileManager.Instance.CurrentPlayerProfile.HasSeenIntroStory);
		Assert.Equal(ScreenManager.ScreenType.AgencyMap, ScreenManager.Instance.AfterLoadScreenType);
		Assert.Empty(Host.Errors);

		// A restart on the same save folder keeps it seen.
		Host.Reset();
		Assert.True(ProfileManager.Instance.CurrentPlayerProfile.HasSeenIntroStory);
	}

	[Fact]
	public void SkipAsksFirstAndYesEndsTheIntro()
	{
		Boot();
		Game.CurrentStoryType = Global.StoryType.Intro;
		// The story scene is loaded directly with the intro as the story type, so the title's Play
		// path is not needed.
		StoryRoot root = FrontendStage.LoadScreen(ScreenManager.ScreenType.Story, () => FrontendStage.BuildStoryScene("One", "Two"));
		YesNoDialog skipDialog = root.m_skipStoryYesNoDialog;

		FrontendStage.Tap(root.m_storyInterfaceScreen.m_skipButton);
		Assert.True(InterfaceManager.Instance.HasTopFocus(skipDialog.gameObject));
		Assert.False(root.m_storyInterfaceScreen.m_skipButton.controlIsEnabled);
		// While the skip dialog is open, game time is stopped after one frame. Closing it with No
		// restores the time scale to 1 and re-enables the skip button.
		Host.Frame();
		Assert.True(Time.timeScale < 0.001f);

		FrontendStage.Tap(skipDialog.m_noButton);
		Host.Run(CLOSE_TIME);
		Assert.False(skipDialog.gameObject.active);
		Assert.Equal(1.0f, Time.timeScale);
		Assert.True(root.m_storyInterfaceScreen.m_skipButton.controlIsEnabled);

		FrontendStage.Tap(root.m_storyInterfaceScreen.m_skipButton);
		// Yes marks the intro seen and goes to the agency map, just as finishing the story does.
		FrontendStage.Tap(skipDialog.m_yesButton);
		Assert.True(ProfileManager.Instance.CurrentPlayerProfile.HasSeenIntroStory);
		Assert.Equal(ScreenManager.ScreenType.AgencyMap, ScreenManager.Instance.AfterLoadScreenType);
		Assert.Empty(Host.Errors);
		Host.Reset();
		Assert.True(ProfileManager.Instance.CurrentPlayerProfile.HasSeenIntroStory);
	}

	[Fact]
	public void TheLastLocationsLastRankUpLeadsToTheOutroWhichEndsOnTheTitleScreen()
	{
		ProfileManager.PlayerProfile profile = MapsStage.Boot(Global.LocationType.Location3);
		// The world-map tutorial is marked seen so that only the rank-up runs when the map loads.
		profile.SetHasSeenTutorial(Global.TutorialType.WorldMap, true);
		ProfileManager.PlayerProfile.LocationData locationData = profile.GetLocationData(Global.LocationType.Location3);
		// Rank3 at the last location, with appeal, satisfaction and excitement at 500, puts the
		// world map straight into its rank-up state. That leads to the outro story.
		locationData.m_serviceRank = RankManager.ServiceRank.Rank3;
		locationData.m_appeal = locationData.m_satisfaction = locationData.m_excitement = 500;
		MapsStage.Load(ScreenManager.ScreenType.WorldMap, MapsStage.BuildWorldMapScene);
		Assert.Equal("RankUp", CareerStage.GameState);
		FrontendStage.RunUntilLoading(ScreenManager.ScreenType.Story);
		Assert.Equal(Global.StoryType.Outro, Game.CurrentStoryType);
		StoryRoot root = FrontendStage.BuildStoryScene("The end");
		BootStage.RunUntilScreen(ScreenManager.ScreenType.Story);
		Host.Frame();

		// The outro has a single balloon. Its continue leads back to the title, with the start
		// button usable.
		FrontendStage.Tap(root.m_storyInterfaceScreen.m_balloons[0].m_continueButton);
		FrontendStage.RunUntilLoading(ScreenManager.ScreenType.Frontend);
		FrontendStage.FrontendScene scene = FrontendStage.BuildFrontendScene();
		BootStage.RunUntilScreen(ScreenManager.ScreenType.Frontend);
		Assert.True(scene.m_title.m_startButton.controlIsEnabled);
		// Finishing the outro does not set the intro flag on this fresh profile.
		Assert.False(ProfileManager.Instance.CurrentPlayerProfile.HasSeenIntroStory);
		Assert.Empty(Host.Errors);
	}
	#endregion

	#region How to play
	[Fact]
	public void HowToPlayTabsPagesArrowsAndBackToTheTitle()
	{
		FrontendStage.FrontendScene scene = Boot();
		FrontendStage.Tap(scene.m_title.m_howToPlayButton);
		HowToPlayRoot root = FrontendStage.BuildHowToPlayScene();
		BootStage.RunUntilScreen(ScreenManager.ScreenType.HowToPlay);
		// The interface screen is found among the root's children.
		HowToPlayInterfaceScreen howToPlay = root.GetComponentInChildren<HowToPlayInterfaceScreen>();
		HowToPlayInterfaceScreen.TabGroup[] tabs = howToPlay.m_tabGroups;

		// On the first tab's first page, the left arrow is disabled, the right arrow is enabled,
		// and the current tab's own button is disabled.
		Assert.True(tabs[0].m_pages[0].active);
		Assert.False(howToPlay.m_leftArrowButton.controlIsEnabled);
		Assert.True(howToPlay.m_rightArrowButton.controlIsEnabled);
		Assert.False(tabs[0].m_tabButton.controlIsEnabled);

		FrontendStage.Tap(howToPlay.m_rightArrowButton);
		FrontendStage.Tap(howToPlay.m_rightArrowButton);
		// Two taps on the right arrow reach the third page. After 0.6 s its slide has ended at the
		// origin and the page before it is hidden.
		Host.Run(0.6f);
		Assert.True(tabs[0].m_pages[2].active);
		Assert.False(tabs[0].m_pages[1].active);
		Assert.Equal(Vector3.zero, tabs[0].m_pages[2].transform.localPosition);
		// On this last page the right arrow is disabled and also hidden.
		Assert.False(howToPlay.m_rightArrowButton.controlIsEnabled);
		Assert.False(howToPlay.m_rightArrowButton.gameObject.active);

		FrontendStage.Tap(howToPlay.m_leftArrowButton);
		Host.Run(0.6f);
		Assert.True(tabs[0].m_pages[1].active);

		// Switching tabs opens the new tab's first page and hides the old tab's page. The old
		// tab's button is enabled again, and both arrows are disabled.
		FrontendStage.Tap(tabs[1].m_tabButton);
		Host.Run(0.6f);
		Assert.True(tabs[1].m_pages[0].active);
		Assert.False(tabs[0].m_pages[1].active);
		Assert.True(tabs[0].m_tabButton.controlIsEnabled);
		Assert.False(howToPlay.m_leftArrowButton.controlIsEnabled);
		Assert.False(howToPlay.m_rightArrowButton.controlIsEnabled);

		// Back queues the title screen to load.
		FrontendStage.Tap(howToPlay.m_backButton);
		Assert.Equal(ScreenManager.ScreenType.Frontend, ScreenManager.Instance.AfterLoadScreenType);
		Assert.Empty(Host.Errors);
	}
	#endregion

	#region Branches
	[Fact]
	public void FocusStacksOverModalWindowsAndNotifiersTakeNone()
	{
		FrontendStage.FrontendScene scene = Boot();
		InGameOptionsDialogPC options = scene.m_root.m_optionsDialogPC;
		YesNoDialog quitDialog = scene.m_root.m_quitDialog;
		Assert.False(InterfaceManager.DoesWindowAlreadyHaveFocus);

		// The quit dialog opened over options takes top focus and disables the options' close
		// button. Closing it hands focus back and re-enables the button.
		options.ShowWindow(true);
		quitDialog.ShowWindow(true);
		Assert.True(InterfaceManager.Instance.HasTopFocus(quitDialog.gameObject));
		Assert.False(options.m_closeButton.controlIsEnabled);
		quitDialog.CloseWindow();
		Assert.True(InterfaceManager.Instance.HasTopFocus(options.gameObject));
		Assert.True(options.m_closeButton.controlIsEnabled);
		// With both windows closed, no window has focus.
		options.CloseWindow();
		Assert.False(InterfaceManager.DoesWindowAlreadyHaveFocus);

		// Shown again before the close tween ends, the window stays shown.
		quitDialog.ShowWindow(true);
		Host.Run(CLOSE_TIME);
		Assert.True(quitDialog.gameObject.active);
		Assert.Equal(Vector3.one, quitDialog.transform.localScale);
		quitDialog.CloseWindow();

		NotifierWindow notifier = CareerStage.AddWindow<NotifierWindow>(scene.m_root.gameObject, "Notifier");
		// A notifier shown this way takes no focus.
		notifier.ShowWindow(false);
		Assert.False(InterfaceManager.DoesWindowAlreadyHaveFocus);
		// The notifier is still up at 1.9 s and gone once 2.1 s plus the close tween have passed,
		// so its display time falls between the two.
		Host.Run(1.9f);
		Assert.True(notifier.gameObject.active);
		Host.Run(0.2f + CLOSE_TIME);
		Assert.False(notifier.gameObject.active);

		notifier.ShowWindow(forceShowing: false);
		// Tapping the notifier closes it before its time runs out. Focus is still on the title.
		FrontendStage.Tap(notifier.m_tapButton);
		Host.Run(CLOSE_TIME);
		Assert.False(notifier.gameObject.active);
		Assert.True(InterfaceManager.Instance.HasTopFocus(scene.m_title.gameObject));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnEmptyProfileNameMakesNoProfileAndAnEmptyNameShowsEmpty()
	{
		FrontendStage.FrontendScene scene = Boot();
		ProfileSelectDialog dialog = scene.m_profileDialog;

		FrontendStage.Tap(scene.m_title.m_profileSelectButton);
		FrontendStage.Tap(dialog.m_newProfileButton);
		// A name made only of a space is confirmed by both Return and OK. No profile is made, and
		// the dialog stays open with focus.
		FrontendStage.PressKey(KeyCode.Space);
		FrontendStage.PressKey(KeyCode.Return);
		FrontendStage.Tap(dialog.m_nameEntryOkButton);
		Assert.Single(ProfileManager.Instance.PlayerProfiles);
		Assert.True(dialog.gameObject.active);
		Assert.True(InterfaceManager.Instance.HasTopFocus(dialog.gameObject));

		// A story balloon for a profile without a name shows no name.
		FrontendStage.Tap(dialog.m_closeButton);
		// A profile with an empty name is created directly, so the story's placeholder has nothing
		// to insert.
		ProfileManager.Instance.CreatePlayerProfile(string.Empty);
		Game.CurrentStoryType = Global.StoryType.Intro;
		StoryRoot root = FrontendStage.LoadScreen(ScreenManager.ScreenType.Story, () => FrontendStage.BuildStoryScene("Hi <PLAYER>!"));
		Assert.Equal("Hi !", root.m_storyInterfaceScreen.m_balloons[0].m_label.Text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ALabelWrapsAtTheLastSpaceThatFits()
	{
		// Starts from a reset program with no scene, because the label is built by hand.
		Host.Reset();
		// A font whose space has an advance but no size, as bitmap fonts store it; a glyph's
		// first uv holds its character.
		BMFont font = new GameObject("Font").AddComponent<BMFont>();
		// Each glyph advances 10 units. With a width of 95, at most nine characters fit on a line.
		font.m_size = 10;
		font.m_materials = new Material[] { new Material((Shader)null) };
		font.m_glyphs = System.Array.ConvertAll(" ABC".ToCharArray(), c => new BMFont.Glyph { m_id = c, m_w = c == ' ' ? 0 : 8, m_h = c == ' ' ? 0 : 10, m_advanceWidth = 10, m_uv0 = new Vector2(c, 0) });
		GameObject labelObject = new GameObject("Label", typeof(MeshFilter), typeof(MeshRenderer));
		// The object is kept inactive until the font, width and text are all set. The label then
		// becomes active with its fields complete.
		labelObject.active = false;
		BMTextMesh label = labelObject.AddComponent<BMTextMesh>();
		label.m_bmFont = font;
		label.m_textAreaWidth = 95;
		label.m_text = "AB\nAAAA BBBB CCCC";
		labelObject.active = true;

		// The glyphs laid out, a bar between lines.
		Mesh mesh = labelObject.GetComponent<MeshFilter>().mesh;
		// Each laid-out glyph is a quad of four vertices, so each fourth vertex's uv gives back
		// its character. A change in y between quads marks a new line.
		System.Func<string> lines = () => {
			string laidOut = "";
			for (int i = 0; i < mesh.vertices.Length; i += 4)
			{
				laidOut += (i > 0 && mesh.vertices[i].y != mesh.vertices[i - 4].y ? "|" : "") + (char)mesh.uv[i].x;
			}
			return laidOut; };
		// "AAAA BBBB" is 9 × 10 = 90 units and fits in 95, but adding " CCCC" would not. The line
		// breaks at that space, and the space yields no glyph.
		Assert.Equal("AB|AAAA BBBB|CCCC", lines());

		// A line break ends the line's word gaps: a long word after it wraps at its own space.
		label.Text = "A B\nAAAAAAAAAAA BBBB";
		// The word of eleven A's is 110 units, wider than 95, so it keeps a line of its own and
		// BBBB wraps after it.
		Assert.Equal("A B|AAAAAAAAAAA|BBBB", lines());

		// Scale and colour values are read with a point whatever the system's number format.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// German number format uses a comma for decimals. A culture-dependent parse would misread
		// "1.5".
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			label.Text = "{(scale:1.5)}{{(0.5,1,1)A}}B";
		}
		finally
		{
			// The culture is restored even if setting the text throws, so later tests do not run
			// under it.
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(1.5f, labelObject.transform.localScale.x);
		// The tag colours only A, whose quad starts at vertex 0, with red 0.5. B, at vertex 4,
		// keeps red 1.
		Assert.Equal(0.5f, mesh.colors[0].r);
		Assert.Equal(1.0f, mesh.colors[4].r);
		Assert.Empty(Host.Errors);
	}
	#endregion
}
