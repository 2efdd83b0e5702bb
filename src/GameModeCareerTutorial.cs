using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The career tutorial: a career day without clock or end, in steps. Each step shows one tutorial
/// group of the InGameTutorialRoot (its info windows and arrows); a step's Continue, like the
/// start dialog's, calls StartNextTutorialState. After the last step the tutorial counts as seen
/// and play goes on as after a skip. Customers come from the first step on and want the services
/// of m_customerServices in order, as customers choose none themselves in the tutorial.
/// </summary>
public class GameModeCareerTutorial : GameModeCareer
{
	public ServicesManager.ServiceType[] m_customerServices = new ServicesManager.ServiceType[] { ServicesManager.ServiceType.Flight, ServicesManager.ServiceType.Pay };

	protected GameModeCareerTutorialState_InGame m_careerTutorialStateInGame;

	private int m_currentStep = -1;
	private InGameTutorialGroup m_currentTutorialGroup;
	private HashSet<Customer> m_scriptedCustomers = new HashSet<Customer>();

	#region Initialization
	public override void Awake()
	{
		base.Awake();

		// Takes the name "InGame" over from the career day.
		m_careerTutorialStateInGame = new GameModeCareerTutorialState_InGame("InGame", m_gameStateController);

		m_currentStep = -1;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_careerTutorialStateInGame = null;
		m_currentTutorialGroup = null;
		m_scriptedCustomers = null;
	}
	#endregion

	public override void Update()
	{
		base.Update();

		ScriptNewCustomers();
	}

	/// <summary>
	/// Gives each customer that came in since the last frame the scripted services. A pooled
	/// customer that left and comes back is scripted again.
	/// </summary>
	void ScriptNewCustomers()
	{
		List<Customer> activeCustomers = CharacterManager.ActiveCustomers;
		m_scriptedCustomers.RemoveWhere(customer => !activeCustomers.Contains(customer));

		foreach (Customer customer in activeCustomers)
		{
			if (m_scriptedCustomers.Add(customer))
			{
				customer.ClearDesiredServices();
				foreach (ServicesManager.ServiceType serviceType in m_customerServices)
				{
					customer.AddDesiredService(serviceType);
				}
			}
		}
	}

	/// <summary>
	/// Moves on to the next step: hides the current group and shows the next, or ends the tutorial
	/// after the last.
	/// </summary>
	public void StartNextTutorialState()
	{
		InGameTutorialRoot tutorialRoot = ((InGameTutorialScreen)ScreenManager.Instance.CurrentScreen).InGameTutorialRoot;

		m_currentStep++;
		if (m_currentStep == 0)
		{
			CharacterManager.SpawnCustomers = true;
		}

		if (m_currentStep < tutorialRoot.m_tutorialGroups.Length)
		{
			ShowTutorialGroup(tutorialRoot.m_tutorialGroups[m_currentStep]);
		}
		else
		{
			ShowTutorialGroup(null);
			FinishTutorial();
		}
	}

	void ShowTutorialGroup(InGameTutorialGroup group)
	{
		if (m_currentTutorialGroup != null)
		{
			foreach (InGameTutorialInfoWindow infoWindow in m_currentTutorialGroup.m_infoWindows)
			{
				if (infoWindow.gameObject.active)
				{
					infoWindow.CloseWindow();
				}
			}
			foreach (PackedSprite arrow in m_currentTutorialGroup.m_arrows)
			{
				arrow.gameObject.SetActiveRecursively(false);
			}
		}

		m_currentTutorialGroup = group;

		if (m_currentTutorialGroup != null)
		{
			// Shown without focus, so the agency can be played while they explain it.
			foreach (InGameTutorialInfoWindow infoWindow in m_currentTutorialGroup.m_infoWindows)
			{
				infoWindow.ShowWindow(false);
				infoWindow.m_continueButton.SetInputDelegate(ContinueButtonInputDelegate);
			}
			foreach (PackedSprite arrow in m_currentTutorialGroup.m_arrows)
			{
				arrow.gameObject.SetActiveRecursively(true);
			}
		}
	}

	void ContinueButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			StartNextTutorialState();
		}
	}

	/// <summary>
	/// As the skip dialog's Yes: the tutorial counts as seen; from how-to-play back to the title
	/// screen, else on to the career day.
	/// </summary>
	void FinishTutorial()
	{
		ProfileManager.Instance.CurrentPlayerProfile.SetHasSeenTutorial(Global.TutorialType.Career, true);
		ProfileManager.Instance.WriteProfiles();

		if (Game.LoadedTutorialFromHowToPlay)
		{
			ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Frontend, false);
		}
		else
		{
			ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.InGame, false);
		}
	}
}
