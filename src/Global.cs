using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Game-wide enums and helpers: number, money and time formatting, plane seats, the flight
/// destinations of each location, screen resolution choice and the cheat switch.
/// </summary>
public static class Global
{
	#region Enums
	// (int)location + 1 is the continent number in scene names, so Location1 is 0.
	public enum LocationType
	{
		None = -1,
		Location1 = 0,
		Location2,
		Location3
	}
	
	public enum DestinationType
	{
		Beach,
		SightSeeing,
		Food,
		Dance
	}
	
	// The 12 real destinations are 0..11 (array slots, sprite frames and scene numbers); four
	// per location, in location order.
	public enum FlightDestinationType
	{
		None = -1,
		
		// Location1
		NewYork = 0,
		Hawaii,
		Mexico,
		Brazil,
		
		// Location2
		Italy,
		Egypt,
		Greece,
		Spain,
		
		// Location3
		Paris,
		Japan,
		Australia,
		Thailand
	}
	
	public enum GameModeType
	{
		None,
		CareerTutorial,
		Stickler,
		Endless
	}
	
	public enum StoryType
	{
		None,
		Intro,
		Outro
	}
	
	public enum DifficultyType
	{
		Beginner,
		Casual,
		Expert
	}
	
	public enum TutorialType
	{
		DestinationBeachStartSlush,
		DestinationBeach,
		DestinationGeneric,
		DestinationDance,
		DestinationFoodTakeOrder,
		MicroGameDate,
		DestinationFood,
		Career,
		WorldMap
	}
	#endregion
	
	#region Constants
	const int MAX_PLANE_SEATS = 10;
	const int NUM_FLIGHT_DESTINATIONS_PER_LOCATION = 4;
	const string CHEAT_ENVIRONMENT_VARIABLE = "GAME_CHEATS";
	#endregion
	
	#region Formatting
	/// <summary>
	/// 1234 gives "$1,234".
	/// </summary>
	public static string ToMoneyString(int amount)
	{
		if (amount < 0)
		{
			return "-$" + ToNumberString(-amount);
		}
		return "$" + ToNumberString(amount);
	}
	
	/// <summary>
	/// 1234567 gives "1,234,567".
	/// </summary>
	public static string ToNumberString(int value)
	{
		return value.ToString("N0", CultureInfo.InvariantCulture);
	}
	
	/// <summary>
	/// Whole minutes and seconds, the fraction dropped: 75.9 gives "1:15".
	/// </summary>
	public static string ToTimeString(float seconds)
	{
		int totalSeconds = (int)seconds;
		if (totalSeconds < 0)
		{
			totalSeconds = 0;
		}
		return (totalSeconds / 60).ToString() + ":" + (totalSeconds % 60).ToString("D2");
	}
	#endregion
	
	#region Flights
	public static int GetMaxPlaneSeats()
	{
		return MAX_PLANE_SEATS;
	}
	
	public static string GetFlightDestinationNameString(FlightDestinationType flightDestinationType)
	{
		return TextManager.Instance.GetText("STR_FLIGHTDESTINATION_" + flightDestinationType.ToString().ToUpper());
	}
	
	/// <summary>
	/// The flight destinations reachable from the current location: its four, in enum order.
	/// </summary>
	public static FlightDestinationType[] GetAvailableFlightDestinationTypeArray()
	{
		int location = (int)Game.CurrentLocation;
		if (location < 0)
		{
			return new FlightDestinationType[0];
		}
		
		FlightDestinationType[] flightDestinations = new FlightDestinationType[NUM_FLIGHT_DESTINATIONS_PER_LOCATION];
		for (int i = 0; i < NUM_FLIGHT_DESTINATIONS_PER_LOCATION; i++)
		{
			flightDestinations[i] = (FlightDestinationType)(location * NUM_FLIGHT_DESTINATIONS_PER_LOCATION + i);
		}
		return flightDestinations;
	}
	#endregion
	
	#region Resolutions
	/// <summary>
	/// Full screen uses the largest resolution the screen offers (the aspect is corrected by the
	/// gui camera's AspectUtility).
	/// </summary>
	public static Resolution GetBestFullScreenResolution(int width, int height)
	{
		Resolution[] resolutions = UnityEngine.Screen.resolutions;
		Resolution best = resolutions[0];
		foreach (Resolution resolution in resolutions)
		{
			if (IsBetter(resolution, best))
			{
				best = resolution;
			}
		}
		return best;
	}
	
	/// <summary>
	/// A window uses the largest resolution offered that fits in width x height; if none fits,
	/// the smallest offered.
	/// </summary>
	public static Resolution GetBestWindowedResolution(int width, int height)
	{
		Resolution[] resolutions = UnityEngine.Screen.resolutions;
		bool found = false;
		Resolution best = resolutions[0];
		Resolution smallest = resolutions[0];
		foreach (Resolution resolution in resolutions)
		{
			if (resolution.width * resolution.height < smallest.width * smallest.height)
			{
				smallest = resolution;
			}
			if (resolution.width <= width && resolution.height <= height)
			{
				if (!found || IsBetter(resolution, best))
				{
					best = resolution;
					found = true;
				}
			}
		}
		return found ? best : smallest;
	}
	
	static bool IsBetter(Resolution a, Resolution b)
	{
		int areaA = a.width * a.height;
		int areaB = b.width * b.height;
		if (areaA != areaB)
		{
			return areaA > areaB;
		}
		return a.refreshRate > b.refreshRate;
	}
	#endregion
	
	/// <summary>
	/// The cheat keys work only when the environment variable GAME_CHEATS is "1".
	/// </summary>
	public static bool CheatEnabled()
	{
		return Environment.GetEnvironmentVariable(CHEAT_ENVIRONMENT_VARIABLE) == "1";
	}
}
