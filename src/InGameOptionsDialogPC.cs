using UnityEngine;

/// <summary>
/// Music and sound volumes (down/up buttons in steps of a tenth, shown as a percentage) and full
/// screen (a toggle button with a check mark). Changes apply at once through the AudioManager and
/// Game.FullScreen; the volumes are saved to the profiles file when the dialog closes. The game is
/// paused while it is shown. Where the scene gives it a credits button (the frontend's), that
/// button closes it and opens the credits over the title.
/// </summary>
public class InGameOptionsDialogPC : Window
{
	const float VOLUME_STEP = 0.1f;

	public UIButton m_musicVolumeDownButton;
	public UIButton m_musicVolumeUpButton;
	public UIButton m_soundVolumeDownButton;
	public UIButton m_soundVolumeUpButton;
	public UIButton m_fullScreenButton;
	public UIButton m_closeButton;
	public UIButton m_creditsButton;

	public BMTextMesh m_musicVolumeLabel;
	public BMTextMesh m_soundVolumeLabel;
	public GameObject m_fullScreenCheckMark;

	#region Initialization
	public override void Awake()
	{
		base.Awake();

		m_musicVolumeDownButton.SetInputDelegate(ButtonInputDelegate);
		m_musicVolumeUpButton.SetInputDelegate(ButtonInputDelegate);
		m_soundVolumeDownButton.SetInputDelegate(ButtonInputDelegate);
		m_soundVolumeUpButton.SetInputDelegate(ButtonInputDelegate);
		m_fullScreenButton.SetInputDelegate(ButtonInputDelegate);
		m_closeButton.SetInputDelegate(ButtonInputDelegate);
		if (m_creditsButton != null)
		{
			m_creditsButton.SetInputDelegate(ButtonInputDelegate);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_musicVolumeDownButton = null;
		m_musicVolumeUpButton = null;
		m_soundVolumeDownButton = null;
		m_soundVolumeUpButton = null;
		m_fullScreenButton = null;
		m_closeButton = null;
		m_creditsButton = null;
		m_musicVolumeLabel = null;
		m_soundVolumeLabel = null;
		m_fullScreenCheckMark = null;
	}
	#endregion

	#region Showing and Closing
	public override void ShowWindow(bool forceShowing = false)
	{
		base.ShowWindow(forceShowing);

		UpdateControls();

		DefaultShowWindowTransition();

		Game.PauseGame();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();

		DefaultCloseWindowTransition();

		ProfileManager.Instance.WriteProfiles();

		Game.ResumeGame();
	}
	#endregion

	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AudioManager.Instance.PlayDefaultButtonClick();

			if (pointerInfo.targetObj == m_closeButton)
			{
				CloseWindow();
				return;
			}
			else if (pointerInfo.targetObj == m_creditsButton)
			{
				CloseWindow();
				(ScreenManager.Instance.CurrentScreen as FrontendScreen).FrontendRoot.m_creditsDialog.ShowWindow(true);
				return;
			}
			else if (pointerInfo.targetObj == m_musicVolumeDownButton)
			{
				SetMusicVolume(ProfileManager.Instance.MusicVolume - VOLUME_STEP);
			}
			else if (pointerInfo.targetObj == m_musicVolumeUpButton)
			{
				SetMusicVolume(ProfileManager.Instance.MusicVolume + VOLUME_STEP);
			}
			else if (pointerInfo.targetObj == m_soundVolumeDownButton)
			{
				SetSoundEffectVolume(ProfileManager.Instance.SoundEffectVolume - VOLUME_STEP);
			}
			else if (pointerInfo.targetObj == m_soundVolumeUpButton)
			{
				SetSoundEffectVolume(ProfileManager.Instance.SoundEffectVolume + VOLUME_STEP);
			}
			else if (pointerInfo.targetObj == m_fullScreenButton)
			{
				// Game.FullScreen saves the choice to the profile itself.
				Game.Instance.FullScreen = !Game.Instance.FullScreen;
			}

			UpdateControls();
		}
	}

	/// <summary>
	/// Volumes are kept to whole tenths between 0 and 1, so repeated steps do not drift.
	/// </summary>
	static float StepVolume(float volume)
	{
		return Mathf.Clamp01(Mathf.Round(volume * 10.0f) / 10.0f);
	}

	void SetMusicVolume(float volume)
	{
		volume = StepVolume(volume);
		ProfileManager.Instance.MusicVolume = volume;
		AudioManager.Instance.MusicVolume = volume;
	}

	void SetSoundEffectVolume(float volume)
	{
		volume = StepVolume(volume);
		ProfileManager.Instance.SoundEffectVolume = volume;
		AudioManager.Instance.SoundEffectVolume = volume;
	}

	void UpdateControls()
	{
		m_musicVolumeLabel.Text = Mathf.RoundToInt(ProfileManager.Instance.MusicVolume * 100.0f) + "%";
		m_soundVolumeLabel.Text = Mathf.RoundToInt(ProfileManager.Instance.SoundEffectVolume * 100.0f) + "%";
		// The profile holds the choice at once; the screen follows once the resolution changes.
		m_fullScreenCheckMark.SetActiveRecursively(ProfileManager.Instance.FullScreen);
	}
}
