using UnityEngine;

/// <summary>
/// Service ranks of a location and the three progress bars (appeal, satisfaction, excitement) that
/// must all be full for the next rank. Appeal comes from the current location in the profile;
/// satisfaction and excitement are gathered here as they are earned.
/// </summary>
public static class RankManager
{
	/// <summary>
	/// In order; a location starts at Rank1 and Worst is the last, which takes no rank-up.
	/// </summary>
	public enum ServiceRank
	{
		Rank1,
		Rank2,
		Rank3,
		Worst,
	}

	#region Constants
	/// <summary>
	/// What each bar needs to be full at each rank (index: current rank).
	/// </summary>
	static readonly int[] APPEAL_NEEDED = new int[] { 100, 250, 500, 1000 };
	static readonly int[] SATISFACTION_NEEDED = new int[] { 100, 250, 500, 1000 };
	static readonly int[] EXCITEMENT_NEEDED = new int[] { 100, 250, 500, 1000 };
	#endregion

	static int s_satisfaction = 0;
	static int s_excitement = 0;

	#region Static Methods
	public static void AddSatisfaction(int value)
	{
		s_satisfaction += value;
	}

	public static void AddExcitement(int value)
	{
		s_excitement += value;
	}

	/// <summary>
	/// Clears the gathered satisfaction and excitement, as after a rank-up.
	/// </summary>
	public static void ResetProgress()
	{
		s_satisfaction = 0;
		s_excitement = 0;
	}

	public static float GetAppealProgress()
	{
		ProfileManager.PlayerProfile.LocationData locationData = ProfileManager.Instance.CurrentPlayerProfile.GetLocationData(Game.CurrentLocation);
		return Progress(locationData.m_appeal, APPEAL_NEEDED);
	}

	public static float GetSatisfactionProgress()
	{
		return Progress(s_satisfaction, SATISFACTION_NEEDED);
	}

	public static float GetExcitementProgress()
	{
		return Progress(s_excitement, EXCITEMENT_NEEDED);
	}

	static float Progress(int value, int[] needed)
	{
		ServiceRank rank = ProfileManager.Instance.CurrentPlayerProfile.GetServiceRank(Game.CurrentLocation);
		return Mathf.Clamp01(value / (float)needed[(int)rank]);
	}
	#endregion
}
