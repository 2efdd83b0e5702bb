/*
 * Ends the beach stage: the player stops taking tasks and cheers, the end notifier opens without
 * focus, each active customer is sent to leave and the tally music plays. Update then waits for
 * all customers to be gone, the notifier to close and no window to hold focus before it shows the
 * tally screen.
 */
using UnityEngine;

public class GameModeDestinationBeachState_GameOver : GameModeDestinationBeachState
{
	private enum SubState
	{
		ShowingEndNotifier,
		ShowingTallyScreen,
	}

	private NotifierWindow m_endNotifierWindow;
	private SubState m_subState;

	public GameModeDestinationBeachState_GameOver(string name, GameStateController gameStateController) : base(name, gameStateController) { }

	public override void Enter(object param1, object param2)
	{
		CharacterManager.Player.ReadyToAcceptTasks = false;
		CharacterManager.Player.ClearTaskQueue();
		CharacterManager.Player.MotionController.ChangeState("Cheer");

		DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
		m_endNotifierWindow = destinationRoot.m_gameEndNotifierWindow;
		m_endNotifierWindow.ShowWindow(false);

		foreach (Customer customer in CharacterManager.ActiveCustomers)
		{
			customer.BrainController.ForceChangeState("LeaveAgency", customer.CurrentStation);
		}

		m_subState = SubState.ShowingEndNotifier;

		AudioManager.Instance.ChangeMusicTrack(destinationRoot.m_tallyMusicTrack, true);
	}

	public override void Exit()
	{
	}

	public override void Update()
	{
		// The check repeats every frame until it passes; switching the sub-state first makes the
		// tally screen open only once.
		if (m_subState == SubState.ShowingEndNotifier && CharacterManager.ActiveCustomers.Count <= 0 && !m_endNotifierWindow.gameObject.active && !InterfaceManager.DoesWindowAlreadyHaveFocus)
		{
			m_subState = SubState.ShowingTallyScreen;

			DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
			destinationRoot.m_destinationTallyScreen.ShowWindow(true);
		}
	}
}
