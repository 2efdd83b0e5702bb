/*
 * A beach mat station that does not let characters wait at it before their service. Before showing
 * a gesture micro-game for a beach customer, it mirrors every gesture control left to right when
 * that customer's sun-tan flip state is not Normal.
 */
using UnityEngine;

public class BeachMatStation : Station
{
	public BeachMatStation()
	{
	}

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_stationType = StationType.BeachMat;
	}

	/// <summary>
	/// Returning false means a character cannot queue here ahead of its service.
	/// </summary>
	public override bool CanWaitAtStationBeforePerformingService(Character character)
	{
		return false;
	}

	public override void ShowMicroGame(BaseMicroGame baseMicroGame, Customer customer)
	{
		if (customer.GameModeCustomer != null)
		{
			GameModeDestinationBeachCustomer gameModeCustomer = (GameModeDestinationBeachCustomer)customer.GameModeCustomer;
			if (baseMicroGame is MicroGameGestureWindow)
			{
				// if the sun tan flip state is not normal (not 0) then assume it needs to be mirrored around left-right
				float scalex = 1;
				// Any flip state other than Normal mirrors the controls, e.g. a default x scale of
				// 2 becomes -2. Because the scale is rebuilt from DefaultLocalScale each time,
				// showing the game again never flips the controls back.
				if (gameModeCustomer.SunTanFlipState != GameModeDestinationBeachCustomer.SunTanFlipStates.Normal)
				{
					scalex = -1;
				}

				MicroGameGestureWindow microGameGestureWindow = (MicroGameGestureWindow)baseMicroGame;
				foreach (GestureControl gestureControl in microGameGestureWindow.m_gestureControls)
				{
					Vector3 originalscale = gestureControl.DefaultLocalScale;
					// The z scale is forced to 1 rather than taken from the default.
					gestureControl.gameObject.transform.localScale = new Vector3(scalex * originalscale.x, originalscale.y, 1);
				}
			}
		}

		base.ShowMicroGame(baseMicroGame, customer);
	}
	#endregion
}
