using UnityEngine;

/// <summary>
/// The day's clock. Switching the countdown on starts a new day of DayDuration seconds of game
/// time; the day ends when they have passed.
/// </summary>
public static class DayManager
{
	public const float DEFAULT_DAY_DURATION = 180.0f;

	static bool s_clockCountdownEnabled = false;
	static float s_dayStartTime = 0.0f;
	static float s_dayDuration = DEFAULT_DAY_DURATION;

	#region Properties
	public static bool ClockCountdownEnabled
	{
		get { return s_clockCountdownEnabled; }
		set
		{
			s_clockCountdownEnabled = value;
			if (value)
			{
				s_dayStartTime = Time.time;
			}
		}
	}

	/// <summary>
	/// Seconds of game time in a day (the stage's length of day).
	/// </summary>
	public static float DayDuration
	{
		get { return s_dayDuration; }
		set { s_dayDuration = value; }
	}

	/// <summary>
	/// Seconds left in the day; the whole day while the clock is off.
	/// </summary>
	public static float TimeRemaining
	{
		get
		{
			if (!s_clockCountdownEnabled)
			{
				return s_dayDuration;
			}
			return Mathf.Max(0.0f, s_dayDuration - (Time.time - s_dayStartTime));
		}
	}

	/// <summary>
	/// 1 at the start of the day, 0 at its end.
	/// </summary>
	public static float TimeRemainingFactor
	{
		get { return TimeRemaining / s_dayDuration; }
	}

	public static bool EndOfDay
	{
		get { return s_clockCountdownEnabled && TimeRemaining <= 0.0f; }
	}
	#endregion
}
