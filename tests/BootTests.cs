/*
 * Drives the program from its boot scene through the screen changes, Game's pause and audio
 * counters, the saved profiles and the string table, checking what the world shows after frames
 * are run. Each test starts with BootStage.ResetWithTempData, so the world, the day length and the
 * save folder begin fresh. It then builds the boot scene when it needs screens and advances time
 * with Host.Run, Host.Frame or RunUntilScreen. Singletons such as ScreenManager.Instance,
 * ProfileManager.Instance and Time.timeScale are shared through Host, so each test reads them only
 * after its own reset. Most tests end by requiring Host.Errors to be empty, so any error logged
 * along the way fails them.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The start path (Game's run states, ScreenManager, LoadingScreen, splash, Frontend), Game's
/// pause and audio counters, the profiles file and the string table.
/// </summary>
public class BootTests
{
	#region Boot
	[Fact]
	public void BootGoesFromSplashToFrontend()
	{
		// The reset comes before the scene is built, so the scene goes into an empty world and any
		// profile reads come from the emptied folder.
		BootStage.ResetWithTempData();
		Program.BuildBootScene();
		
		// Two seconds of frames is enough here for the splash to hand over to the title screen.
		Host.Run(2.0f);
		
		// Only screen-change lines are kept, so other log output cannot disturb the comparison,
		// while the list equality still checks their order.
		List<string> changes = Host.Log.FindAll(line => line.StartsWith("ScreenManager: change screen"));
		Assert.Equal(new List<string> {
			"ScreenManager: change screen None -> Splash",
			"ScreenManager: change screen Splash -> Frontend" }, changes);
		Assert.Equal(ScreenManager.ScreenType.Frontend, ScreenManager.Instance.CurrentScreenType);
		Assert.NotNull(ScreenManager.Instance.CurrentScreen);
		Assert.Empty(Host.Errors);
	}
	
	[Fact]
	public void ShutdownDestroysTheScreensRootsAndSameScreenLoadsOnlyWhenCleared()
	{
		BootStage.ResetWithTempData();
		Program.BuildBootScene();
		BootStage.RunUntilScreen(ScreenManager.ScreenType.Frontend);
		
		ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.HowToPlay, false);
		BootStage.RunUntilScreen(ScreenManager.ScreenType.HowToPlay);
		// The screen is kept so its destruction can be checked later.
		Screen howToPlayScreen = ScreenManager.Instance.CurrentScreen;
		Assert.IsType<HowToPlayScreen>(howToPlayScreen);
		
		// The scene roots the how-to-play screen names, as its scenes would have loaded them.
		GameObject howToPlayRoot = new GameObject("HowToPlayRoot");
		// These two names sit beside the how-to-play root, which gives three roots the reload is
		// expected to destroy; "SomethingElse" shows that unnamed roots survive.
		GameObject interfaceManager = new GameObject("InterfaceManager");
		GameObject unrelatedRoot = new GameObject("SomethingElse");
		
		// The current type again does nothing ...
		ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.HowToPlay);
		Host.Frame();
		// Unity's overloaded == reports a destroyed object as null, so these checks use == and !=
		// on the objects rather than Assert.Null or Assert.NotNull, which test the plain
		// reference.
		Assert.True(howToPlayScreen != null);
		Assert.True(howToPlayRoot != null);
		
		// ... unless the current type was cleared first: then it loads again.
		ScreenManager.Instance.CurrentScreenType = ScreenManager.ScreenType.None;
		// With the current type cleared, one frame is enough for the old screen and every named
		// root to be destroyed while the unrelated root stays.
		ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.HowToPlay);
		Host.Frame();
		Assert.True(howToPlayScreen == null);
		Assert.True(howToPlayRoot == null);
		Assert.True(interfaceManager == null);
		Assert.True(unrelatedRoot != null);
		
		// The fresh how-to-play screen then finishes loading through the usual path.
		BootStage.RunUntilScreen(ScreenManager.ScreenType.HowToPlay);
		Assert.IsType<HowToPlayScreen>(ScreenManager.Instance.CurrentScreen);
		Assert.Empty(Host.Errors);
	}
	#endregion
	
	#region Pause and audio counters
	[Fact]
	public void PauseAndAudioCountersNestAndForceResumeClearsThem()
	{
		// Pausing before any Game is in the scene makes one, without cameras, that wakes up whole.
		BootStage.ResetWithTempData();
		Game.PauseGame();
		Game.ResumeGame();
		Assert.Empty(Host.Errors);
		
		// A second reset gives the counter checks below a booted scene with a music source, apart
		// from the bare Game made above.
		BootStage.ResetWithTempData();
		Program.BuildBootScene();
		BootStage.RunUntilScreen(ScreenManager.ScreenType.Frontend);
		// A new clip is started so there is playing music whose stop and restart the pauses can
		// show.
		AudioManager.Instance.ChangeMusicTrack(new AudioClip(), false);
		AudioSource music = AudioManager.Instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		
		// Each call adds one to its counter. The first resume of each kind below leaves a count of
		// 1, so the game stays paused; only the second brings both back to 0, restoring a
		// timeScale of 1 and the music.
		Game.PauseGame();
		Game.PauseGame();
		Game.PauseAudio();
		Game.PauseAudio();
		Host.Frame();
		Assert.True(Time.timeScale < 0.001f);
		Assert.False(music.isPlaying);
		
		Game.ResumeGame();
		Game.ResumeAudio();
		Host.Frame();
		Assert.True(Time.timeScale < 0.001f);
		Assert.False(music.isPlaying);
		
		Game.ResumeGame();
		Game.ResumeAudio();
		Host.Frame();
		Assert.Equal(1.0f, Time.timeScale);
		Assert.True(music.isPlaying);
		
		// Extra resumes do not leave a debt that would swallow the next pause.
		Game.ResumeGame();
		Game.PauseGame();
		Host.Frame();
		Assert.True(Time.timeScale < 0.001f);
		
		Game.PauseGame();
		Game.PauseGame();
		// Both counters stand at 2, yet one forced resume clears each completely, where a plain
		// resume would leave 1.
		Game.ForceResumeGame();
		Game.PauseAudio();
		Game.PauseAudio();
		Game.ForceResumeAudio();
		Host.Frame();
		Assert.Equal(1.0f, Time.timeScale);
		Assert.True(music.isPlaying);
		Assert.Empty(Host.Errors);
	}
	
	[Fact]
	public void FocusLossPausesGameAndAudioUntilFocusReturns()
	{
		BootStage.ResetWithTempData();
		Program.BuildBootScene();
		BootStage.RunUntilScreen(ScreenManager.ScreenType.Frontend);
		AudioManager.Instance.ChangeMusicTrack(new AudioClip(), false);
		AudioSource music = AudioManager.Instance.GetComponent<AudioSource>();
		
		// Losing focus pauses time and music within one frame, and regaining it undoes both, with
		// no calls to the pause methods.
		Host.SetApplicationFocus(false);
		Host.Frame();
		Assert.True(Time.timeScale < 0.001f);
		Assert.False(music.isPlaying);
		
		Host.SetApplicationFocus(true);
		Host.Frame();
		Assert.Equal(1.0f, Time.timeScale);
		Assert.True(music.isPlaying);
		Assert.Empty(Host.Errors);
	}
	#endregion
	
	#region Profiles
	[Fact]
	public void ProfileIsWrittenReadBackAndChanged()
	{
		// The returned folder lets the test check that the profiles file lands inside it.
		string folder = BootStage.ResetWithTempData();
		
		// A first start has one profile, selected.
		ProfileManager.PlayerProfile profile = ProfileManager.Instance.CurrentPlayerProfile;
		Assert.Equal("Player", profile.Name);
		profile.HasSeenIntroStory = true;
		profile.SetHasSeenTutorial(Global.TutorialType.MicroGameDate, true);
		profile.GetLocationData(Global.LocationType.Location2).m_endlessModeHighScore = 1234;
		ProfileManager.PlayerProfile.FlightData flightData = new ProfileManager.PlayerProfile.FlightData();
		flightData.m_numPassengers = 7;
		profile.AddFlightData(Global.LocationType.Location2, Global.FlightDestinationType.Italy, flightData);
		
		// Game's full-screen switch saves the choice with the profiles.
		Program.BuildBootScene();
		Game.Instance.FullScreen = true;
		// The file path comes from the UNITY_PERSISTENT_DATA folder set in the reset, so setting
		// FullScreen alone wrote the profiles there.
		Assert.True(File.Exists(ProfileManager.PathForDocumentsFile()));
		Assert.StartsWith(folder, ProfileManager.PathForDocumentsFile());
		
		// Host.Reset clears the in-memory world but not the folder, so everything checked below
		// must have been read back from the file.
		Host.Reset();
		profile = ProfileManager.Instance.CurrentPlayerProfile;
		Assert.True(ProfileManager.Instance.FullScreen);
		Assert.True(profile.HasSeenIntroStory);
		Assert.True(profile.GetHasSeenTutorial(Global.TutorialType.MicroGameDate));
		// A tutorial never set reads false, and a destination with no flight data, or data kept
		// under another location, reads null.
		Assert.False(profile.GetHasSeenTutorial(Global.TutorialType.Career));
		Assert.Equal(1234, profile.GetLocationData(Global.LocationType.Location2).m_endlessModeHighScore);
		Assert.Equal(7, profile.GetFlightData(Global.LocationType.Location2, Global.FlightDestinationType.Italy).m_numPassengers);
		Assert.Null(profile.GetFlightData(Global.LocationType.Location1, Global.FlightDestinationType.Italy));
		
		// A second profile becomes current; the first keeps its data.
		ProfileManager.PlayerProfile second = ProfileManager.Instance.CreatePlayerProfile("Second");
		// The first profile is changed after the second is created, and WriteProfiles is called
		// explicitly, so the reload shows whether both profiles and the current choice were saved.
		profile.SetHasSeenTutorial(Global.TutorialType.MicroGameDate, false);
		ProfileManager.Instance.WriteProfiles();
		
		Host.Reset();
		Assert.Equal("Second", ProfileManager.Instance.CurrentPlayerProfile.Name);
		Assert.False(ProfileManager.Instance.CurrentPlayerProfile.HasSeenIntroStory);
		// The first profile keeps index 0 after another is added.
		ProfileManager.PlayerProfile first = ProfileManager.Instance.PlayerProfiles[0];
		Assert.True(first.HasSeenIntroStory);
		Assert.False(first.GetHasSeenTutorial(Global.TutorialType.MicroGameDate));
	}
	#endregion
	
	#region Text
	[Fact]
	public void TextManagerReadsTheShippedTableInTheSystemLanguageOrFallsBackToEnglish()
	{
		BootStage.ResetWithTempData();
		// With no language or locale file set, the English text is returned; a key missing from
		// the table gives an empty string, not an error.
		Assert.Equal("New York", Global.GetFlightDestinationNameString(Global.FlightDestinationType.NewYork));
		Assert.Equal("New High Score!", TextManager.Instance.GetText("STR_BODY_NEWHIGHSCORE"));
		Assert.Equal(string.Empty, TextManager.Instance.GetText("STR_NO_SUCH_KEY"));
		
		Host.Reset();
		// The language is set after the reset and before TextManager.Instance is used again, and
		// the German column is then read.
		Host.SystemLanguage = SystemLanguage.German;
		Assert.Equal("Ägypten", TextManager.Instance.GetText("STR_FLIGHTDESTINATION_EGYPT"));
		
		// A language the table has no column for reads the English column.
		Host.Reset();
		Host.SystemLanguage = SystemLanguage.Italian;
		Assert.Equal("Egypt", TextManager.Instance.GetText("STR_FLIGHTDESTINATION_EGYPT"));
		
		// A locale file beside the program, ending in a line break, names the language instead.
		string locale = System.IO.Path.Combine(Application.dataPath, "locale.txt");
		File.WriteAllText(locale, "German\n");
		// The locale file sits under Application.dataPath, outside the temp folder the reset
		// empties, so the finally block deletes it to keep it from leaking into later tests.
		try
		{
			Host.Reset();
			// Even though Italian was the last system language set, the file's "German" wins.
			Assert.Equal("Ägypten", TextManager.Instance.GetText("STR_FLIGHTDESTINATION_EGYPT"));
		}
		finally
		{
			File.Delete(locale);
		}
	}
	#endregion
}
