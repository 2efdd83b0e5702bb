/*
 * Runs the title screen: one tap handler serves every button, the portrait's eyes blink at random
 * intervals, and a label shows the current profile's name. Awake wires the buttons, freezes the
 * eyes, registers the screen with InterfaceManager and hides four buttons. Taps either change
 * screens through ScreenManager or open dialogs held by the current FrontendScreen's FrontendRoot.
 * PlayerProfileChanged refreshes the name label from ProfileManager's current profile.
 */
using UnityEngine;

public class FrontendTitleScreen : Base
{
	public UIButton m_startButton;
	public UIButton m_quitButton;
	public UIButton m_howToPlayButton;
	public UIButton m_profileSelectButton;
	public UIButton m_optionsButton;
	public UIButton m_crystalButton;
	public UIButton m_moreGamesButton;
	public UIButton m_facebookButton;
	public UIButton m_twitterButton;
	
	public BMTextMesh m_crystalButtonBadgeLabel;
	
	public BMTextMesh m_currentProfilePlayerName;
	public AudioClip m_playButtonAudioClip;
	
	public PackedSprite m_portraitEyesSprite;
	/// <summary>
	/// Bounds in seconds for the random gap between blinks.
	/// </summary>
	public float m_portraitBlinkMinTime = 3.0f;
	public float m_portraitBlinkMaxTime = 5.0f;
	/// <summary>
	/// Counts down to the next blink; Awake starts it at the minimum, so the first blink comes
	/// after 3 seconds by default.
	/// </summary>
	float m_portraitBlinkTimer = 0.0f;
	
	public override void Awake()
	{
		base.Awake();
		
		// Every button shares this delegate, which tells them apart by comparing
		// pointerInfo.targetObj.
		m_startButton.SetInputDelegate(ButtonInputDelegate);
		m_optionsButton.SetInputDelegate(ButtonInputDelegate);
		m_howToPlayButton.SetInputDelegate(ButtonInputDelegate);
		m_quitButton.SetInputDelegate(ButtonInputDelegate);
		m_profileSelectButton.SetInputDelegate(ButtonInputDelegate);
		m_crystalButton.SetInputDelegate(ButtonInputDelegate);
		m_moreGamesButton.SetInputDelegate(ButtonInputDelegate);
		m_facebookButton.SetInputDelegate(ButtonInputDelegate);
		m_twitterButton.SetInputDelegate(ButtonInputDelegate);
		
		m_portraitBlinkTimer = m_portraitBlinkMinTime;
		// Starts the eye animation and pauses it at once, so the eyes hold still until the timer
		// first runs out.
		m_portraitEyesSprite.PlayAnim(0, 0);
		m_portraitEyesSprite.PauseAnim();
		
		InterfaceManager.Instance.AddGameObject(this.gameObject);
		InterfaceManager.Instance.PushFocus(this.gameObject);
		
		// These four are deactivated with their children, so their tap branches below can only run
		// if something reactivates them.
		m_crystalButton.gameObject.SetActiveRecursively(false);
		m_moreGamesButton.gameObject.SetActiveRecursively(false);
		m_facebookButton.gameObject.SetActiveRecursively(false);
		m_twitterButton.gameObject.SetActiveRecursively(false);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_startButton = null;
		m_quitButton = null;
		m_crystalButton = null;
		m_howToPlayButton = null;
		m_profileSelectButton = null;
		m_optionsButton = null;
		m_currentProfilePlayerName = null;
		m_playButtonAudioClip = null;
	}

	public override void Start()
	{
		base.Start();
		
		// Runs in Start, after every Awake, so the saved profile volumes are applied to the audio
		// manager.
		AudioManager.Instance.MusicVolume = ProfileManager.Instance.MusicVolume;
		AudioManager.Instance.SoundEffectVolume = ProfileManager.Instance.SoundEffectVolume;
	}
	
	public void Update()
	{
		// Uses scaled time, so while Game pauses with a near-zero timeScale the countdown all but
		// stops.
		m_portraitBlinkTimer -= Time.deltaTime;
		if (m_portraitBlinkTimer <= 0.0f)
		{
			// Each expiry picks a new gap and replays the blink; with the defaults the next blink
			// comes 3 to 5 seconds later.
			m_portraitBlinkTimer = UnityEngine.Random.Range(m_portraitBlinkMinTime, m_portraitBlinkMaxTime);
			m_portraitEyesSprite.PlayAnim(0, 0);
		}
	}
	
	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		// Only taps are handled; other pointer events fall through.
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (pointerInfo.targetObj == m_startButton)
			{
				AudioManager.Instance.Play(m_playButtonAudioClip, Game.Instance.transform);
				ProfileManager.PlayerProfile currentProfile = ProfileManager.Instance.CurrentPlayerProfile;
				
				// Without a profile the player picks or makes one first
				if (currentProfile == null)
				{
					(ScreenManager.Instance.CurrentScreen as FrontendScreen).FrontendRoot.m_profileSelectDialog.ShowWindow(true);
				}
				// Play the intro story on profiles that haven't seen it
				else if (!currentProfile.HasSeenIntroStory)
				{
					// The story choice is stored on Game, which survives scene loads, before the
					// Story screen is loaded.
					Game.CurrentStoryType = Global.StoryType.Intro;
					ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Story, false);
				}
				else
				{
					// Profiles that have already seen the intro go straight to the agency map.
					ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.AgencyMap, false);
				}
			}
			else if (pointerInfo.targetObj == m_optionsButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				(ScreenManager.Instance.CurrentScreen as FrontendScreen).FrontendRoot.m_optionsDialogPC.ShowWindow(true);
			}
			else if (pointerInfo.targetObj == m_howToPlayButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				// How to play is a full screen change, unlike the options, profile and quit
				// buttons, which open dialogs.
				ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.HowToPlay, false);
			}
			else if (pointerInfo.targetObj == m_profileSelectButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				(ScreenManager.Instance.CurrentScreen as FrontendScreen).FrontendRoot.m_profileSelectDialog.ShowWindow(true);
			}
			else if (pointerInfo.targetObj == m_quitButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				(ScreenManager.Instance.CurrentScreen as FrontendScreen).FrontendRoot.m_quitDialog.ShowWindow(true);
			}
			else if (pointerInfo.targetObj == m_crystalButton)
			{
				// This button only plays the click sound.
				AudioManager.Instance.PlayDefaultButtonClick();
			}
			else if (pointerInfo.targetObj == m_moreGamesButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				// Leaves fullscreen before opening the link; Game's FullScreen setter also saves
				// this choice to the profiles and changes the resolution.
				if (Game.Instance.FullScreen)
				{
					Game.Instance.FullScreen = false;
				}
				Application.OpenURL("http://itunes.com/mac/examplestudio");
			}
			else if (pointerInfo.targetObj == m_facebookButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				if (Game.Instance.FullScreen)
				{
					Game.Instance.FullScreen = false;
				}
				Application.OpenURL("http://www.facebook.com/ExampleStudio");
			}
			else if (pointerInfo.targetObj == m_twitterButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				if (Game.Instance.FullScreen)
				{
					Game.Instance.FullScreen = false;
				}
				Application.OpenURL("http://www.twitter.com/ExampleStudio");
			}
		}
	}
	
	public void PlayerProfileChanged()
	{
		ProfileManager.PlayerProfile newProfile = ProfileManager.Instance.CurrentPlayerProfile;
		if (newProfile != null)
		{
			// A null profile clears the label to an empty string.
			m_currentProfilePlayerName.Text = newProfile.Name;
		}
		else
		{
			m_currentProfilePlayerName.Text = string.Empty;
		}
	}
}
