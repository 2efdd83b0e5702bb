/*
 * Runs a station the player starts by hand. It counts down a making timer while stepping a
 * progress sprite, then spawns one pooled plate per entry in m_drinkLocations, each 0.25 s after
 * the one before. The states go Idle → MakingDrinks → DispensingDrinks → Idle. Each spawned plate
 * is given this GameObject through SpawnedIn, so a player pickup sends PlayerPickedUpFoodPlate
 * back here. Once as many pickups have arrived as plates were spawned, the station is usable and
 * highlightable again.
 */
using UnityEngine;

public class FoodDrinkMakerStation : Station
{
	public override void Awake()
	{
		base.Awake();
		this.m_numActiveDrinks = 0;
		this.m_drinkState = FoodDrinkMakerStation.DrinkState.Idle;
		this.m_stationType = Station.StationType.FoodDrinkMaker;
		this.m_isHighlightable = true;
		this.m_timerSprite.gameObject.SetActiveRecursively(false);
		// The timer sprite starts fully transparent so that the iTween fade in
		// StartPerformingActionAtEmptyStation can raise its alpha to 1.
		this.m_timerSprite.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0f);
		this.m_currentTimerFrame = 0;
		this.m_timerSprite.PlayAnim(0, this.m_currentTimerFrame);
		this.m_timerSprite.PauseAnim();
		// Stores the frame count of the current animation, which Update uses to map time remaining
		// to a progress frame.
		this.m_numTimerFrames = this.m_timerSprite.GetCurAnim().GetFrameCount();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		this.m_timerSprite = null;
		this.m_drinkPrefabToDispense = null;
		this.m_dispenceDrinkAudioClip = null;
		this.m_drinkLocations = null;
	}

	public override void Update()
	{
		base.Update();
		if (this.m_drinkState == FoodDrinkMakerStation.DrinkState.MakingDrinks)
		{
			this.m_makingDrinksTimer -= Time.deltaTime;
			// Maps elapsed fraction to a frame. With 8 frames, a 4 s duration and 3 s left, the
			// fraction is 1 - 0.75 = 0.25, giving frame 2. At 0 s left the result is 8, which the
			// next check clamps to the last frame, 7.
			int timerFrame = (int)(this.m_numTimerFrames * (1f - Mathf.Clamp01(this.m_makingDrinksTimer / this.m_makingDrinksDuration)));
			if (timerFrame > this.m_numTimerFrames - 1)
			{
				timerFrame = this.m_numTimerFrames - 1;
			}
			// The sprite is touched only when the frame changes, not on every frame.
			if (timerFrame != this.m_currentTimerFrame)
			{
				this.m_currentTimerFrame = timerFrame;
				this.m_timerSprite.PlayAnim(0, this.m_currentTimerFrame);
				this.m_timerSprite.PauseAnim();
			}
			// Dispensing begins on the frame the timer reaches zero, so this branch is no longer
			// entered afterwards.
			if (this.m_makingDrinksTimer <= 0f)
			{
				this.StartDispensingDrinks();
			}
		}
	}

	public void MouseEnter()
	{
		this.Highlight(true);
	}

	public void MouseExit()
	{
		this.Highlight(false);
	}

	public override bool CanPerformActionAtEmptyStation(Character character)
	{
		return this.m_drinkState == FoodDrinkMakerStation.DrinkState.Idle;
	}

	public override void StartPerformingActionAtEmptyStation()
	{
		// Returns early unless Idle, so a second start during making or dispensing does not
		// restart the timer.
		if (this.m_drinkState != FoodDrinkMakerStation.DrinkState.Idle)
		{
			return;
		}
		this.m_drinkState = FoodDrinkMakerStation.DrinkState.MakingDrinks;
		this.m_makingDrinksTimer = this.m_makingDrinksDuration;
		this.Highlight(false);
		this.m_isHighlightable = false;
		this.m_timerSprite.gameObject.SetActiveRecursively(true);
		iTween.ColorTo(this.m_timerSprite.gameObject, iTween.Hash(new object[]
		{
			"r",
			0.5f,
			"g",
			0.5f,
			"b",
			0.5f,
			"a",
			1f,
			"time",
			0.5f
		}));
	}

	public override void FinishPerformingActionAtEmptyStation()
	{
	}

	public override bool IsFinishedPerformingActionAtEmptyStation()
	{
		return true;
	}

	public void StartDispensingDrinks()
	{
		this.m_drinkState = FoodDrinkMakerStation.DrinkState.DispensingDrinks;
		// Fades the timer out. When the fade completes, iTween calls HideGameObject on this
		// station's GameObject and passes the timer sprite as the argument.
		iTween.ColorTo(this.m_timerSprite.gameObject, iTween.Hash(new object[]
		{
			"r",
			0.5f,
			"g",
			0.5f,
			"b",
			0.5f,
			"a",
			0f,
			"time",
			0.5f,
			"oncomplete",
			"HideGameObject",
			"oncompletetarget",
			base.gameObject,
			"oncompleteparams",
			this.m_timerSprite.gameObject
		}));
		this.Highlight(false);
		this.m_isHighlightable = false;
		float spawnDelay = 0f;
		// The number of pickups to wait for equals the number of drink locations, and each
		// location gets one spawn with a staggered delay.
		this.m_numActiveDrinks = this.m_drinkLocations.Length;
		for (int i = 0; i < this.m_numActiveDrinks; i++)
		{
			base.StartCoroutine(this.SpawnDrink(this.m_drinkPrefabToDispense, this.m_drinkLocations[i].m_position, spawnDelay));
			spawnDelay += 0.25f;
		}
	}

	public void PlayerPickedUpFoodPlate(FoodPlateStation plate)
	{
		// Pickups that arrive outside DispensingDrinks are ignored. The count is clamped at 0
		// before the station returns to Idle.
		if (this.m_drinkState != FoodDrinkMakerStation.DrinkState.DispensingDrinks)
		{
			return;
		}
		this.m_numActiveDrinks--;
		if (this.m_numActiveDrinks <= 0)
		{
			this.m_numActiveDrinks = 0;
			this.m_drinkState = FoodDrinkMakerStation.DrinkState.Idle;
			this.m_isHighlightable = true;
		}
	}

	private System.Collections.IEnumerator SpawnDrink(GameObject templateGameObject, Vector3 moveToPosition, float delay)
	{
		yield return new WaitForSeconds(delay);
		GameObject spawnedGO = ObjectPoolManager.Instance.CreatePooled(templateGameObject.gameObject);
		spawnedGO.transform.parent = base.transform.parent.transform;
		// The start offset is added to the world position without scaling. The target below scales
		// each axis of the location by the station's localScale and does not apply rotation.
		spawnedGO.transform.position = this.m_drinkSpawnFromLocation + base.transform.position;
		Vector3 parentStationPosition = base.transform.position;
		Vector3 parentStationScale = base.transform.localScale;
		iTween.MoveTo(spawnedGO, iTween.Hash(new object[]
		{
			"x",
			parentStationPosition.x + moveToPosition.x * parentStationScale.x,
			"y",
			parentStationPosition.y + moveToPosition.y * parentStationScale.y,
			"z",
			parentStationPosition.z + moveToPosition.z * parentStationScale.z,
			"time",
			0.5f,
			"easetype",
			iTween.EaseType.easeOutCubic
		}));
		FoodPlateStation foodPlateStation = spawnedGO.GetComponent<FoodPlateStation>();
		if (foodPlateStation != null)
		{
			spawnedGO.transform.localScale = foodPlateStation.DefaultLocalScale;
			foodPlateStation.FoodPlateType = this.m_foodTypeToSpawn;
			foodPlateStation.SpawnedIn(base.gameObject);
			// Overrides where the player stands to pick up this plate, using the first player
			// location.
			foodPlateStation.m_playerLocations[0].m_position = this.m_foodPlatePlayerOffset;
		}
		AudioManager.Instance.Play(this.m_dispenceDrinkAudioClip, base.transform);
		yield break;
	}

	/// <summary>
	/// Editor gizmos draw a cyan sphere and a line from the station to each drink location, with
	/// the locations transformed into world space.
	/// </summary>
	private void OnDrawGizmos()
	{
		if (this.m_drinkLocations != null)
		{
			foreach (Station.Location location in this.m_drinkLocations)
			{
				Gizmos.color = Color.cyan;
				Gizmos.DrawSphere(base.transform.TransformPoint(location.m_position), 5f);
				Gizmos.DrawLine(base.transform.position, base.transform.TransformPoint(location.m_position));
			}
		}
	}

	public PackedSprite m_timerSprite;

	public GameObject m_drinkPrefabToDispense;

	public AudioClip m_dispenceDrinkAudioClip;

	private FoodDrinkMakerStation.DrinkState m_drinkState;

	public float m_makingDrinksDuration;

	public Station.Location[] m_drinkLocations;

	public FoodPlateStation.FoodType m_foodTypeToSpawn = FoodPlateStation.FoodType.Coffee;

	public Vector3 m_drinkSpawnFromLocation;

	public Vector3 m_foodPlatePlayerOffset;

	private int m_numActiveDrinks;

	private int m_currentTimerFrame;

	private int m_numTimerFrames;

	private float m_makingDrinksTimer;

	private enum DrinkState
	{
		Idle,
		MakingDrinks,
		DispensingDrinks,
		DrinksAvailable
	}
}
