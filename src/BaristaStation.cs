/*
 * A drink counter that waits for an empty-handed character to use it while it is Idle, then waits
 * until the services manager is ready and opens the barista micro-game. When the micro-game
 * reports a result, the station dispenses one pooled drink plate per entry in m_foodLocations,
 * staggered in time. The state goes WaitingToShowMicroGame, then MakingDrinks, then
 * DispensingDrinks, and returns to Idle once PlayerPickedUpFoodPlate has been called as many times
 * as plates were dispensed. Highlighting is turned off while the micro-game is pending or running
 * and turned back on at Idle.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BaristaStation : Station
{
	public GameObject m_drinkPrefabToDispense;
	public FoodPlateStation.FoodType m_foodTypeToSpawn = FoodPlateStation.FoodType.Coffee;
	public AudioClip m_dispenceDrinkAudioClip;
	public Station.Location[] m_foodLocations;
	public Vector3 m_foodSpawnFromLocation;
	public Vector3 m_foodPlatePlayerOffset;

	private enum BaristaState
	{
		Idle,
		WaitingToShowMicroGame,
		MakingDrinks,
		DispensingDrinks,
		DrinksAvailable,
	}

	/// <summary>
	/// Drives Update, the action checks and highlighting; only Idle accepts a new action.
	/// </summary>
	private BaristaState m_baristaState;
	/// <summary>
	/// Set to the number of food locations when dispensing starts and counted down by each pickup.
	/// </summary>
	private int m_numActiveDrinks;


	#region Base
	public override void Awake()
	{
		base.Awake();

		m_numActiveDrinks = 0;
		m_baristaState = BaristaState.Idle;
		m_stationType = StationType.Barista;
		m_isHighlightable = true;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
        
		m_drinkPrefabToDispense = null;
		m_dispenceDrinkAudioClip = null;
		m_foodLocations = null;
	}

	public override void Update()
	{
		base.Update();

		switch (m_baristaState)
		{
			case BaristaState.WaitingToShowMicroGame:
			{
				// The micro-game opens only once the services manager allows it, so the station
				// can stay in WaitingToShowMicroGame across several frames. The casts require the
				// current screen to be a DestinationScreen with a DestinationTypeFoodRoot.
				if (ServicesManager.IsReadyToStartMicroGame())
				{
					m_baristaState = BaristaState.MakingDrinks;
					m_isHighlightable = false;

					DestinationTypeFoodRoot destinationTypeFoodRoot = (DestinationTypeFoodRoot)((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationTypeRoot;
					MicroGameBarista microGameBarista = destinationTypeFoodRoot.m_microGameBarista;
					microGameBarista.ShowMicroGame(this, null);
				}
			}
			break;
		}
	}
	#endregion

	#region EventHandlers
	public void MouseEnter()
	{
		Highlight(true);
	}

	public void MouseExit()
	{
		Highlight(false);
	}
	#endregion


	public override bool CanPerformActionAtEmptyStation(Character character)
	{
		if (character.GetItemsBeingCarried().Count > 0)
		{
			return false;
		}

		if (m_baristaState == BaristaState.Idle)
		{
			return true;
		}

		return false;
	}

	public override void StartPerformingActionAtEmptyStation()
	{
		// Ignores repeat starts so a second character cannot queue another micro-game while one is
		// pending or running.
		if (m_baristaState != BaristaState.Idle)
		{
			return;
		}

		m_baristaState = BaristaState.WaitingToShowMicroGame;
		Highlight(false);
	}

	public override void FinishPerformingActionAtEmptyStation()
	{
	}

	public override bool IsFinishedPerformingActionAtEmptyStation()
	{
		// Stays false while the micro-game is pending or running, so the character is held here
		// until the result arrives; once dispensing starts it is true.
		return (m_baristaState != BaristaState.WaitingToShowMicroGame && m_baristaState != BaristaState.MakingDrinks);
	}

	public override void FinishedMicroGameWithResult(Customer.EmotionType emotionType)
	{
		base.FinishedMicroGameWithResult(emotionType);

		StartDispensingDrinks();
	}

	public void StartDispensingDrinks()
	{
		m_baristaState = BaristaState.DispensingDrinks;
		float delay = 0.0f;
		// Each drink starts 0.25 s after the previous one, e.g. three locations spawn at 0, 0.25
		// and 0.5 s.
		m_numActiveDrinks = m_foodLocations.Length;
		for (int i = 0; i < m_numActiveDrinks; ++i)
		{
			StartCoroutine(SpawnDrink(m_drinkPrefabToDispense, m_foodLocations[i].m_position, delay));

			delay += 0.25f;
		}
	}

	IEnumerator SpawnDrink(GameObject templateGameObject, Vector3 moveToPosition, float delay)
	{
		yield return new WaitForSeconds(delay);

		// The plate appears at m_foodSpawnFromLocation added to the station's world position,
		// unscaled, then tweens over 0.5 s to the location scaled per axis by the station's
		// localScale but not rotated. For a station at (100,0,0) with scale 2 and location
		// (10,0,0), the target x is 120.
		GameObject go = ObjectPoolManager.Instance.CreatePooled(templateGameObject.gameObject);
		go.transform.parent = this.transform.parent.transform;
		go.transform.position = m_foodSpawnFromLocation + this.transform.position;

		Vector3 position = this.transform.position;
		Vector3 scale = this.transform.localScale;
		iTween.MoveTo(go, iTween.Hash("x", position.x + moveToPosition.x * scale.x, "y", position.y + moveToPosition.y * scale.y, "z", position.z + moveToPosition.z * scale.z, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));

		FoodPlateStation plate = go.GetComponent<FoodPlateStation>();
		if (plate != null)
		{
			// Resets the spawned object to the plate's default scale, then sets its food type and
			// tells the plate which station spawned it.
			go.transform.localScale = plate.DefaultLocalScale;
			plate.FoodPlateType = m_foodTypeToSpawn;
			plate.SpawnedIn(this.gameObject);
			// Moves the plate's first player location to the configured offset.
			plate.m_playerLocations[0].m_position = m_foodPlatePlayerOffset;
		}

		AudioManager.Instance.Play(m_dispenceDrinkAudioClip, this.transform);
	}

	public void PlayerPickedUpFoodPlate(FoodPlateStation plate)
	{
		// Clamping at zero keeps extra pickup calls from driving the count negative, and reaching
		// zero reopens the station.
		m_numActiveDrinks--;
		if (m_numActiveDrinks <= 0)
		{
			m_numActiveDrinks = 0;
			m_baristaState = BaristaState.Idle;
			m_isHighlightable = true;
		}
	}

	#region Debug
	/// <summary>
	/// Editor-only markers: a cyan sphere at each food location, with a line from the station to
	/// it.
	/// </summary>
	void OnDrawGizmos()
	{
		if (m_foodLocations != null)
		{
			foreach (Location location in m_foodLocations)
			{
				Gizmos.color = Color.cyan;
				Gizmos.DrawSphere(this.transform.TransformPoint(location.m_position), 5);

				Gizmos.DrawLine(transform.position, this.transform.TransformPoint(location.m_position));
			}
		}
	}
	#endregion
}
