/*
 * Keeps a counter of food plates stocked with no player input. While Idle with fewer plates than
 * m_foodLocations slots, it works for m_makingFoodDuration and then spawns a pooled plate into the
 * next free slot. m_availableFoodPlates holds the plates in slot order, so its count is always the
 * next free slot index. When a plate reports a pickup, it is removed from the list and later
 * plates slide forward one slot, which then lets Update start making another.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FoodMakerStation : Station
{
	public override void Awake()
	{
		base.Awake();
		this.m_availableFoodPlates = new List<FoodPlateStation>();
		this.m_foodState = FoodMakerStation.FoodState.Idle;
		this.m_stationType = Station.StationType.FoodMaker;
		// The idle fidget timer is drawn from 3 to 6 seconds.
		this.m_idleTimer = UnityEngine.Random.Range(3f, 6f);
		this.m_sprite.PlayAnim("stand_idle");
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		this.m_foodLocations = null;
		this.m_foodTypeToSpawn = null;
		this.m_foodPrefabToDispense = null;
		this.m_dispenceFoodAudioClip = null;
		this.m_availableFoodPlates = null;
	}

	public override void Update()
	{
		base.Update();
		switch (this.m_foodState)
		{
		case FoodMakerStation.FoodState.Idle:
		{
			this.m_idleTimer -= Time.deltaTime;
			if (this.m_idleTimer <= 0f)
			{
				this.m_idleTimer = UnityEngine.Random.Range(3f, 6f);
				// The integer Range excludes 100, so values 0 to 49, which is half the cases, play
				// the first action.
				if (UnityEngine.Random.Range(0, 100) < 50)
				{
					this.m_sprite.PlayAnim("stand_action_01");
				}
				else
				{
					this.m_sprite.PlayAnim("stand_action_02");
				}
			}
			// Restocking is checked on every Idle frame, so the fidget animation can be replaced
			// by "work" on the same frame.
			if (this.m_availableFoodPlates.Count < this.m_foodLocations.Length)
			{
				this.StartMakingFood();
				return;
			}
			return;
		}
		case FoodMakerStation.FoodState.MakingFood:
			this.m_makingFoodTimer -= Time.deltaTime;
			if (this.m_makingFoodTimer <= 0f)
			{
				this.StartDispensingFood();
				return;
			}
			return;
		default:
			return;
		}
	}

	public void MouseEnter()
	{
	}

	public void MouseExit()
	{
	}

	public override bool CanPerformActionAtEmptyStation(Character character)
	{
		// The player can never operate this station directly, and the empty action overrides below
		// do nothing.
		return false;
	}

	public override void StartPerformingActionAtEmptyStation()
	{
	}

	public override void FinishPerformingActionAtEmptyStation()
	{
	}

	public override bool IsFinishedPerformingActionAtEmptyStation()
	{
		return true;
	}

	public void StartMakingFood()
	{
		this.m_foodState = FoodMakerStation.FoodState.MakingFood;
		FoodPlateStation.FoodType foodType = this.m_foodTypeToSpawn[0];
		// Picks the first configured type not already on the counter; if all types are present it
		// makes the first type again.
		for (int i = 0; i < this.m_foodTypeToSpawn.Length; i++)
		{
			bool alreadyOnCounter = false;
			foreach (FoodPlateStation foodPlate in this.m_availableFoodPlates)
			{
				if (this.m_foodTypeToSpawn[i] == foodPlate.FoodPlateType)
				{
					alreadyOnCounter = true;
					break;
				}
			}
			if (!alreadyOnCounter)
			{
				foodType = this.m_foodTypeToSpawn[i];
				break;
			}
		}
		this.m_sprite.PlayAnim("work");
		this.m_foodTypeBeingMade = foodType;
		this.m_makingFoodTimer = this.m_makingFoodDuration;
	}

	public void StartDispensingFood()
	{
		this.m_foodState = FoodMakerStation.FoodState.DispensingFood;
		// The slot is the current plate count. With 3 slots and 2 plates on the counter, the new
		// plate goes to slot 2.
		this.SpawnFood(this.m_foodPrefabToDispense, this.m_foodTypeBeingMade, this.m_foodLocations[this.m_availableFoodPlates.Count].m_position);
		this.m_foodTypeBeingMade = FoodPlateStation.FoodType.None;
	}

	private void SpawnFood(GameObject templateGameObject, FoodPlateStation.FoodType foodType, Vector3 moveToPosition)
	{
		GameObject spawnedGO = ObjectPoolManager.Instance.CreatePooled(templateGameObject.gameObject);
		spawnedGO.transform.parent = base.transform.parent.transform;
		spawnedGO.transform.position = this.m_foodSpawnFromLocation + base.transform.position;
		Vector3 position = base.transform.position;
		Vector3 localScale = base.transform.localScale;
		iTween.MoveTo(spawnedGO, iTween.Hash(new object[]
		{
			"x",
			position.x + moveToPosition.x * localScale.x,
			"y",
			position.y + moveToPosition.y * localScale.y,
			"z",
			position.z + moveToPosition.z * localScale.z,
			"time",
			0.5f,
			"easetype",
			iTween.EaseType.easeOutCubic
		}));
		if (this.m_dispenceFoodAudioClip != null)
		{
			AudioManager.Instance.Play(this.m_dispenceFoodAudioClip, base.transform);
		}
		FoodPlateStation foodPlateStation = spawnedGO.GetComponent<FoodPlateStation>();
		// Only plates that carry a FoodPlateStation are tracked and counted toward filling the
		// slots. Passing this GameObject to SpawnedIn routes the plate's pickup message back to
		// PlayerPickedUpFoodPlate.
		if (foodPlateStation != null)
		{
			spawnedGO.transform.localScale = foodPlateStation.DefaultLocalScale;
			foodPlateStation.FoodPlateType = foodType;
			foodPlateStation.SpawnedIn(base.gameObject);
			this.m_availableFoodPlates.Add(foodPlateStation);
			foodPlateStation.m_playerLocations[0].m_position = this.m_foodPlatePlayerOffset;
		}
		this.m_sprite.PlayAnim("stand_idle");
		// Returns to Idle within the same call, so DispensingFood never persists across frames.
		this.m_foodState = FoodMakerStation.FoodState.Idle;
	}

	public void PlayerPickedUpFoodPlate(FoodPlateStation plate)
	{
		int plateIndex = -1;
		for (int i = 0; i < this.m_availableFoodPlates.Count; i++)
		{
			if (this.m_availableFoodPlates[i] == plate)
			{
				plateIndex = i;
				break;
			}
		}
		// A plate that is not in the list is ignored.
		if (plateIndex != -1)
		{
			this.m_availableFoodPlates.RemoveAt(plateIndex);
			Vector3 position = base.transform.position;
			Vector3 localScale = base.transform.localScale;
			// Slides every plate after the removed one forward into the slot with its new index.
			// With plates in slots 0, 1 and 2, picking up slot 1 leaves the list [p0, p2], and p2
			// tweens to slot 1.
			for (int j = plateIndex; j < this.m_availableFoodPlates.Count; j++)
			{
				Vector3 slotPosition = this.m_foodLocations[j].m_position;
				iTween.MoveTo(this.m_availableFoodPlates[j].gameObject, iTween.Hash(new object[]
				{
					"x",
					position.x + slotPosition.x * localScale.x,
					"y",
					position.y + slotPosition.y * localScale.y,
					"z",
					position.z + slotPosition.z * localScale.z,
					"time",
					0.5f,
					"easetype",
					iTween.EaseType.easeOutCubic
				}));
			}
		}
	}

	private void OnDrawGizmos()
	{
		if (this.m_foodLocations != null)
		{
			foreach (Station.Location location in this.m_foodLocations)
			{
				Gizmos.color = Color.cyan;
				Gizmos.DrawSphere(base.transform.TransformPoint(location.m_position), 5f);
				Gizmos.DrawLine(base.transform.position, base.transform.TransformPoint(location.m_position));
			}
		}
	}

	public Station.Location[] m_foodLocations;

	public FoodPlateStation.FoodType[] m_foodTypeToSpawn;

	public Vector3 m_foodSpawnFromLocation;

	public Vector3 m_foodPlatePlayerOffset;

	public GameObject m_foodPrefabToDispense;

	public AudioClip m_dispenceFoodAudioClip;

	public float m_makingFoodDuration = 2f;

	private FoodMakerStation.FoodState m_foodState;

	private List<FoodPlateStation> m_availableFoodPlates;

	private FoodPlateStation.FoodType m_foodTypeBeingMade;

	private float m_makingFoodTimer;

	private float m_idleTimer;

	private enum FoodState
	{
		Idle,
		MakingFood,
		DispensingFood
	}
}
