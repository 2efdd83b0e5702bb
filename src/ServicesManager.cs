using UnityEngine;

/// <summary>
/// Static service rules: what each service costs, what a customer may spend, which services the
/// stage's stations offer and which services are played as a micro-game.
/// </summary>
public static class ServicesManager
{
	public enum ServiceType
	{
		None = -1,
		Brochure,
		Date,
		Passport,
		Flight,
		FlightMeal,
		Hotel,
		Activities,
		Tickets,
		Pay,
		Dance,
		Food,
		Menu,
		Picture,
		Sightseeing,
		Info,
		Flip,
	}

	/// <summary>
	/// How the customer took a service; in the same order as Customer.EmotionType.
	/// </summary>
	public enum ServiceResultType
	{
		Dislike,
		Neutral,
		Like,
	}

	#region Constants
	public const float CUSTOMER_WALLET_MIN = 20.0f;
	public const float CUSTOMER_WALLET_MAX = 60.0f;
	#endregion

	#region Static Methods
	/// <summary>
	/// The price of a service taken with the given result: full price when liked, three quarters
	/// when neutral, half when disliked. Services outside the agency cost nothing.
	/// </summary>
	public static int GetServiceCost(ServiceType serviceType, ServiceResultType serviceResult)
	{
		int cost = 0;
		switch (serviceType)
		{
		case ServiceType.Brochure: cost = 5; break;
		case ServiceType.Date: cost = 10; break;
		case ServiceType.Passport: cost = 10; break;
		case ServiceType.Flight: cost = 20; break;
		case ServiceType.FlightMeal: cost = 5; break;
		case ServiceType.Hotel: cost = 15; break;
		case ServiceType.Activities: cost = 10; break;
		case ServiceType.Tickets: cost = 10; break;
		}

		switch (serviceResult)
		{
		case ServiceResultType.Neutral: return (cost * 3) / 4;
		case ServiceResultType.Dislike: return cost / 2;
		default: return cost;
		}
	}

	public static bool IsServiceAvailable(ServiceType serviceType)
	{
		return serviceType != ServiceType.None;
	}

	/// <summary>
	/// True when a station on the stage offers the service.
	/// </summary>
	public static bool DoesAnyStationSatisfyService(ServiceType serviceType)
	{
		foreach (Station station in StationManager.Instance.Stations)
		{
			if (station.SatisfiesService(serviceType))
			{
				return true;
			}
		}
		return false;
	}

	public static bool ServiceHasMicroGame(ServiceType serviceType)
	{
		switch (serviceType)
		{
		case ServiceType.Flight:
		case ServiceType.Date:
		case ServiceType.Hotel:
		case ServiceType.Activities:
		case ServiceType.Picture:
		case ServiceType.Sightseeing:
		case ServiceType.Dance:
		case ServiceType.Flip:
			return true;
		}
		return false;
	}

	/// <summary>
	/// A micro-game may start only while no window (another micro-game or a dialog) has focus.
	/// </summary>
	public static bool IsReadyToStartMicroGame()
	{
		return !InterfaceManager.DoesWindowAlreadyHaveFocus;
	}
	#endregion

	#region Properties
	public static float CustomerWalletMin
	{
		get { return CUSTOMER_WALLET_MIN; }
	}

	public static float CustomerWalletMax
	{
		get { return CUSTOMER_WALLET_MAX; }
	}
	#endregion
}
