/*
 * Represents one food plate that a maker station spawns. SpawnedIn records the source and puts the
 * plate OnTable, showing a still frame for its food type. Only the Player can walk to an OnTable
 * plate, and finishing the action makes the Player pick it up. A successful pickup sets the plate
 * to BeingCarried and sends PlayerPickedUpFoodPlate to the source GameObject. BecomeUsed switches
 * the plate to the Used look and state, and ObjectPoolReset clears the state when the pool reuses
 * the object.
 */
using UnityEngine;

public class FoodPlateStation : Station
{
	public override void Awake()
	{
		base.Awake();
		this.m_stationType = Station.StationType.FoodPlate;
		this.m_foodType = FoodPlateStation.FoodType.None;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		this.m_spawnedFromGameObject = null;
		this.m_pickupPlateAudioClip = null;
	}

	public void ObjectPoolReset()
	{
		// Only the plate state is cleared here, and the food type and source remain until the next
		// SpawnedIn.
		this.m_foodPlateState = FoodPlateStation.FoodPlateState.None;
	}

	public FoodPlateStation.FoodType FoodPlateType
	{
		get
		{
			return this.m_foodType;
		}
		set
		{
			this.m_foodType = value;
		}
	}

	public void SpawnedIn(GameObject spawnedFromGameObject)
	{
		this.m_spawnedFromGameObject = spawnedFromGameObject;
		if (this.m_checkbox != null)
		{
			this.m_checkbox.m_sprite.gameObject.SetActiveRecursively(false);
		}
		// FoodPlateType must already be set, because its enum value indexes m_animName directly.
		// For example, Chicken = 7 selects "foodplate_chicken". The frame is paused at 0, so each
		// type shows one still image.
		this.m_currentAnimIndex = this.m_sprite.GetStateIndex(FoodPlateStation.m_animName[(int)this.m_foodType]);
		this.m_sprite.PlayAnim(this.m_currentAnimIndex, 0);
		this.m_sprite.PauseAnim();
		this.IsHighlightable = true;
		this.m_foodPlateState = FoodPlateStation.FoodPlateState.OnTable;
	}

	public void BecomeUsed()
	{
		if (this.m_checkbox != null)
		{
			this.m_checkbox.m_sprite.gameObject.SetActiveRecursively(false);
		}
		// Used has its own entry in m_animName, at index 10, so used plates reuse the same lookup.
		this.m_foodType = FoodPlateStation.FoodType.Used;
		this.m_currentAnimIndex = this.m_sprite.GetStateIndex(FoodPlateStation.m_animName[(int)this.m_foodType]);
		this.m_sprite.PlayAnim(this.m_currentAnimIndex, 0);
		this.m_sprite.PauseAnim();
		this.IsHighlightable = false;
		this.m_foodPlateState = FoodPlateStation.FoodPlateState.Used;
	}

	public override bool CanPerformActionAtEmptyStation(Character character)
	{
		return this.m_foodPlateState == FoodPlateStation.FoodPlateState.OnTable;
	}

	public override bool CanPerformServiceOnCustomerAtStation(Character character)
	{
		return false;
	}

	public override bool CanWaitAtStationBeforePerformingService(Character character)
	{
		return false;
	}

	public override bool CanCharacterMoveToThisStation(Character character)
	{
		// Customers and other non-Player characters can never move here, and the Player can do so
		// only while the plate is OnTable.
		return this.m_foodPlateState == FoodPlateStation.FoodPlateState.OnTable && character is Player;
	}

	public override void StartPerformingActionAtEmptyStation()
	{
		if (this.m_pickupPlateAudioClip != null)
		{
			AudioManager.Instance.Play(this.m_pickupPlateAudioClip, base.transform);
		}
	}

	public override void FinishPerformingActionAtEmptyStation()
	{
		Player player = CharacterManager.Player;
		// The state changes and the source is notified only if the Player actually takes the item.
		// DontRequireReceiver means a source without a PlayerPickedUpFoodPlate handler does not
		// raise an error.
		if (player.PickUpItem(base.gameObject))
		{
			this.m_foodPlateState = FoodPlateStation.FoodPlateState.BeingCarried;
			this.IsHighlightable = false;
			this.m_spawnedFromGameObject.SendMessage("PlayerPickedUpFoodPlate", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	public override bool IsFinishedPerformingActionAtEmptyStation()
	{
		return true;
	}

	public void MouseEnter()
	{
		this.Highlight(true);
	}

	public void MouseExit()
	{
		this.Highlight(false);
	}

	public static BalloonController.BalloonType GetBalloonTypeFromFoodType(FoodPlateStation.FoodType foodType)
	{
		switch (foodType)
		{
		case FoodPlateStation.FoodType.Salad:
			return BalloonController.BalloonType.Request_FoodPlate_Salad;
		case FoodPlateStation.FoodType.Soup:
			return BalloonController.BalloonType.Request_FoodPlate_Soup;
		case FoodPlateStation.FoodType.Steak:
			return BalloonController.BalloonType.Request_FoodPlate_Steak;
		case FoodPlateStation.FoodType.CheeseCake:
			return BalloonController.BalloonType.Request_FoodPlate_CheeseCake;
		case FoodPlateStation.FoodType.Coffee:
			return BalloonController.BalloonType.Request_FoodPlate_Coffee;
		case FoodPlateStation.FoodType.Coconut:
			return BalloonController.BalloonType.Request_FoodPlate_Coconut;
		case FoodPlateStation.FoodType.FrenchOnion:
			return BalloonController.BalloonType.Request_FoodPlate_FrenchOnion;
		case FoodPlateStation.FoodType.Cheese:
			return BalloonController.BalloonType.Request_FoodPlate_Cheese;
		case FoodPlateStation.FoodType.CremeBrulee:
			return BalloonController.BalloonType.Request_FoodPlate_CremeBrulee;
		case FoodPlateStation.FoodType.Chicken:
			return BalloonController.BalloonType.Request_FoodPlate_Chicken;
		case FoodPlateStation.FoodType.Bruschetta:
			return BalloonController.BalloonType.Request_FoodPlate_Bruschetta;
		case FoodPlateStation.FoodType.Pizza:
			return BalloonController.BalloonType.Request_FoodPlate_Pizza;
		case FoodPlateStation.FoodType.Spaghetti:
			return BalloonController.BalloonType.Request_FoodPlate_Spaghetti;
		case FoodPlateStation.FoodType.Gelato:
			return BalloonController.BalloonType.Request_FoodPlate_Gelato;
		case FoodPlateStation.FoodType.Latte:
			return BalloonController.BalloonType.Request_FoodPlate_Latte;
		// Used, None and Num have no request balloon and map to BalloonType.None.
		default:
			return BalloonController.BalloonType.None;
		}
	}

	/// <summary>
	/// The position of each entry must match the FoodType values from Salad (0) to Latte (15). None
	/// (-1) and Num have no entry.
	/// </summary>
	private static string[] m_animName = new string[]
	{
		"foodplate_salad",
		"foodplate_soup",
		"foodplate_steak",
		"foodplate_cheesecake",
		"foodplate_coffee",
		"foodplate_coconut",
		"foodplate_frenchonion",
		"foodplate_chicken",
		"foodplate_cheese",
		"foodplate_cremebrulee",
		"foodplate_used",
		"foodplate_bruschetta",
		"foodplate_pizza",
		"foodplate_spaghetti",
		"foodplate_gelato",
		"foodplate_latte"
	};

	public AudioClip m_pickupPlateAudioClip;

	private FoodPlateStation.FoodType m_foodType;

	private FoodPlateStation.FoodPlateState m_foodPlateState;

	private GameObject m_spawnedFromGameObject;

	public Station m_checkbox;

	private int m_currentAnimIndex;

	public enum FoodType
	{
		None = -1,
		Salad,
		Soup,
		Steak,
		CheeseCake,
		Coffee,
		Coconut,
		FrenchOnion,
		Chicken,
		Cheese,
		CremeBrulee,
		Used,
		Bruschetta,
		Pizza,
		Spaghetti,
		Gelato,
		Latte,
		Num
	}

	public enum FoodPlateState
	{
		None = -1,
		OnTable,
		BeingCarried,
		Used
	}
}
