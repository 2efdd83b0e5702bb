/*
 * A beach drink station that, when an empty-handed character uses it while Idle, waits for the
 * services manager and then opens the slush micro-game. Before opening, it hides the start-slush
 * tutorial prompt and marks that tutorial as seen on the current profile. When the micro-game
 * finishes, it tweens one pooled plate per food location out of the machine, each set to the
 * Coconut food type. Pickups count those plates down, and the station returns to Idle and becomes
 * highlightable again when the count reaches zero.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BeachDrinkMakerStation : Station
{
	public GameObject m_drinkPrefabToDispense;
	public AudioClip m_dispenceDrinkAudioClip;
	public Station.Location[] m_foodLocations;
	public Vector3 m_foodSpawnFromLocation;
	public Vector3 m_foodPlatePlayerOffset;

	private enum DrinkState
	{
		Idle,
		WaitingToShowMicroGame,
		MakingDrinks,
		DispensingDrinks,
		DrinksAvailable,
	}

	/// <summary>
	/// Only Idle accepts a new action; Update acts only in WaitingToShowMicroGame.
	/// </summary>
	private DrinkState m_drinkState;
	/// <summary>
	/// Number of dispensed plates not yet picked up.
	/// </summary>
	private int m_numActiveDrinks;


	#region Base
	public override void Awake()
	{
		base.Awake();

		m_numActiveDrinks = 0;
		m_drinkState = DrinkState.Idle;
		m_stationType = StationType.BeachDrinkMaker;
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

		switch (m_drinkState)
		{
			case DrinkState.WaitingToShowMicroGame:
			{
				if (ServicesManager.IsReadyToStartMicroGame())
				{
					m_drinkState = DrinkState.MakingDrinks;
					m_isHighlightable = false;

					// Requires the current screen to be a DestinationScreen with a beach root; the
					// cast throws otherwise.
					DestinationTypeBeachRoot destinationTypeBeachRoot = (DestinationTypeBeachRoot)((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationTypeRoot;

					// Hides the tutorial hint once the player has started a slush, so it does not
					// stay over the micro-game.
					if (destinationTypeBeachRoot.m_startSlushTutorial.gameObject.active)
					{
						destinationTypeBeachRoot.m_startSlushTutorial.gameObject.SetActiveRecursively(false);
					}

					ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
					// Marks the tutorial as seen once, so later slushes do not write the flag
					// again.
					if (!playerProfile.GetHasSeenTutorial(Global.TutorialType.DestinationBeachStartSlush))
					{
						playerProfile.SetHasSeenTutorial(Global.TutorialType.DestinationBeachStartSlush, true);
					}

					MicroGameSlush microGameSlush = destinationTypeBeachRoot.m_microGameSlush;
					microGameSlush.ShowMicroGame(this, null);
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

		if (m_drinkState == DrinkState.Idle)
		{
			return true;
		}

		return false;
	}

	public override void StartPerformingActionAtEmptyStation()
	{
		if (m_drinkState != DrinkState.Idle)
		{
			return;
		}

		m_drinkState = DrinkState.WaitingToShowMicroGame;
		Highlight(false);
	}

	public override void FinishPerformingActionAtEmptyStation()
	{
	}

	public override bool IsFinishedPerformingActionAtEmptyStation()
	{
		// Holds the character until the micro-game has returned a result.
		return (m_drinkState != DrinkState.WaitingToShowMicroGame && m_drinkState != DrinkState.MakingDrinks);
	}

	public override void FinishedMicroGameWithResult(Customer.EmotionType emotionType)
	{
		base.FinishedMicroGameWithResult(emotionType);

		StartDispensingDrinks();
	}

	public void StartDispensingDrinks()
	{
		m_drinkState = DrinkState.DispensingDrinks;
		float delay = 0.0f;
		// Staggers the plates by 0.25 s, e.g. two locations spawn at 0 and 0.25 s.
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

		// Starts at the unscaled spawn offset from the station and tweens over 0.5 s to the food
		// location scaled per axis by the station's localScale, with no rotation applied.
		GameObject go = ObjectPoolManager.Instance.CreatePooled(templateGameObject.gameObject);
		go.transform.parent = this.transform.parent.transform;
		go.transform.position = m_foodSpawnFromLocation + this.transform.position;

		Vector3 position = this.transform.position;
		Vector3 scale = this.transform.localScale;
		iTween.MoveTo(go, iTween.Hash("x", position.x + moveToPosition.x * scale.x, "y", position.y + moveToPosition.y * scale.y, "z", position.z + moveToPosition.z * scale.z, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));

		FoodPlateStation plate = go.GetComponent<FoodPlateStation>();
		if (plate != null)
		{
			go.transform.localScale = plate.DefaultLocalScale;
			// Fixed to Coconut here; this station has no field to choose the food type.
			plate.FoodPlateType = FoodPlateStation.FoodType.Coconut;
			plate.SpawnedIn(this.gameObject);
			// Moves the plate's first player location to the configured offset.
			plate.m_playerLocations[0].m_position = m_foodPlatePlayerOffset;
		}

		AudioManager.Instance.Play(m_dispenceDrinkAudioClip, this.transform);
	}

	public void PlayerPickedUpFoodPlate(FoodPlateStation plate)
	{
		m_numActiveDrinks--;
		// Clamped so extra pickup calls cannot push the count below zero; at zero the station is
		// usable again.
		if (m_numActiveDrinks <= 0)
		{
			m_numActiveDrinks = 0;
			m_drinkState = DrinkState.Idle;
			m_isHighlightable = true;
		}
	}

	#region Debug
	/// <summary>
	/// Editor-only markers at each food location, joined to the station by a line.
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
