using UnityEngine;

/// <summary>
/// Picks the player profile (FrontendRoot.m_profileSelectDialog). Each profile has a slot button
/// labelled with its name; New asks for a name, typed on the keyboard (letters, digits and space;
/// Backspace deletes, Return or OK creates the profile) and its difficulty picked by a button that
/// cycles Beginner, Casual and Expert (Casual first). Either way the chosen profile becomes the
/// current one, the profiles are saved and the title screen shows the new name.
/// </summary>
public class ProfileSelectDialog : Window
{
	public UIButton[] m_profileButtons;
	public BMTextMesh[] m_profileNameLabels;
	public UIButton m_newProfileButton;
	public UIButton m_closeButton;

	// name entry for a new profile
	public GameObject m_nameEntryGroup;
	public BMTextMesh m_nameEntryLabel;
	public UIButton m_nameEntryOkButton;
	public UIButton m_difficultyButton;
	public BMTextMesh m_difficultyLabel;

	bool m_enteringName = false;
	string m_newProfileName = string.Empty;
	Global.DifficultyType m_newProfileDifficulty = Global.DifficultyType.Casual;

	#region Initialization
	public override void Awake()
	{
		base.Awake();

		foreach (UIButton button in m_profileButtons)
		{
			button.SetInputDelegate(ButtonInputDelegate);
		}
		m_newProfileButton.SetInputDelegate(ButtonInputDelegate);
		m_closeButton.SetInputDelegate(ButtonInputDelegate);
		m_nameEntryOkButton.SetInputDelegate(ButtonInputDelegate);
		m_difficultyButton.SetInputDelegate(ButtonInputDelegate);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_profileButtons = null;
		m_profileNameLabels = null;
		m_newProfileButton = null;
		m_closeButton = null;
		m_nameEntryGroup = null;
		m_nameEntryLabel = null;
		m_nameEntryOkButton = null;
		m_difficultyButton = null;
		m_difficultyLabel = null;
	}
	#endregion

	#region Showing and Closing
	public override void ShowWindow(bool forceShowing = false)
	{
		base.ShowWindow(forceShowing);

		// One slot per profile; the slots left over are hidden, and New only shows while a slot
		// is free.
		int numProfiles = ProfileManager.Instance.PlayerProfiles.Count;
		for (int i = 0; i < m_profileButtons.Length; i++)
		{
			if (i < numProfiles)
			{
				m_profileNameLabels[i].Text = ProfileManager.Instance.PlayerProfiles[i].Name;
			}
			else
			{
				m_profileButtons[i].gameObject.SetActiveRecursively(false);
			}
		}
		m_newProfileButton.gameObject.SetActiveRecursively(numProfiles < m_profileButtons.Length);

		m_enteringName = false;
		m_nameEntryGroup.SetActiveRecursively(false);

		DefaultShowWindowTransition();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();

		m_enteringName = false;

		DefaultCloseWindowTransition();
	}
	#endregion

	public void Update()
	{
		if (m_enteringName == false)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.Return))
		{
			CreateProfile();
			return;
		}

		if (Input.GetKeyDown(KeyCode.Backspace) && m_newProfileName.Length > 0)
		{
			m_newProfileName = m_newProfileName.Substring(0, m_newProfileName.Length - 1);
		}

		bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		for (KeyCode key = KeyCode.A; key <= KeyCode.Z; key++)
		{
			if (Input.GetKeyDown(key))
			{
				char c = (char)key;
				m_newProfileName += shift ? char.ToUpperInvariant(c) : c;
			}
		}
		for (KeyCode key = KeyCode.Alpha0; key <= KeyCode.Alpha9; key++)
		{
			if (Input.GetKeyDown(key))
			{
				m_newProfileName += (char)key;
			}
		}
		if (Input.GetKeyDown(KeyCode.Space))
		{
			m_newProfileName += ' ';
		}

		m_nameEntryLabel.Text = m_newProfileName;
	}

	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AudioManager.Instance.PlayDefaultButtonClick();

			if (pointerInfo.targetObj == m_closeButton)
			{
				CloseWindow();
			}
			else if (pointerInfo.targetObj == m_newProfileButton)
			{
				m_enteringName = true;
				m_newProfileName = string.Empty;
				m_nameEntryLabel.Text = m_newProfileName;
				m_newProfileDifficulty = Global.DifficultyType.Casual;
				m_difficultyLabel.Text = m_newProfileDifficulty.ToString();
				m_nameEntryGroup.SetActiveRecursively(true);
			}
			else if (pointerInfo.targetObj == m_nameEntryOkButton)
			{
				CreateProfile();
			}
			else if (pointerInfo.targetObj == m_difficultyButton)
			{
				m_newProfileDifficulty = (m_newProfileDifficulty == Global.DifficultyType.Expert) ? Global.DifficultyType.Beginner : m_newProfileDifficulty + 1;
				m_difficultyLabel.Text = m_newProfileDifficulty.ToString();
			}
			else
			{
				for (int i = 0; i < m_profileButtons.Length; i++)
				{
					if (pointerInfo.targetObj == m_profileButtons[i])
					{
						ProfileManager.Instance.SelectPlayerProfile(ProfileManager.Instance.PlayerProfiles[i]);
						ProfileChosen();
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// A name of only spaces or none at all makes no profile; the dialog keeps asking.
	/// </summary>
	void CreateProfile()
	{
		string name = m_newProfileName.Trim();
		if (name.Length == 0)
		{
			return;
		}

		// The new profile becomes the current one.
		ProfileManager.Instance.CreatePlayerProfile(name).Difficulty = m_newProfileDifficulty;
		ProfileChosen();
	}

	void ProfileChosen()
	{
		ProfileManager.Instance.WriteProfiles();

		CloseWindow();

		(ScreenManager.Instance.CurrentScreen as FrontendScreen).FrontendRoot.m_frontendTitleScreen.PlayerProfileChanged();
	}
}
