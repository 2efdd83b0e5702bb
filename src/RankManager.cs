using UnityEngine;

/// <summary>
/// Service ranks of a location and the three progress bars (appeal, satisfaction, excitement) that
/// must all be full for the next rank. All three are kept in the current location's data of the
/// profile; satisfaction and excitement are added as the tallies bank them.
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

	#region Static Methods
	public static void AddSatisfaction(int value)
	{
		CurrentLocationData.m_satisfaction += value;
	}

	public static void AddExcitement(int value)
	{
		CurrentLocationData.m_excitement += value;
	}

	/// <summary>
	/// Clears the gathered satisfaction and excitement, as after a rank-up.
	/// </summary>
	public static void ResetProgress()
	{
		CurrentLocationData.m_satisfaction = 0;
		CurrentLocationData.m_excitement = 0;
	}

	public static float GetAppealProgress()
	{
		return Progress(CurrentLocationData.m_appeal, APPEAL_NEEDED);
	}

	public static float GetSatisfactionProgress()
	{
		return Progress(CurrentLocationData.m_satisfaction, SATISFACTION_NEEDED);
	}

	public static float GetExcitementProgress()
	{
		return Progress(CurrentLocationData.m_excitement, EXCITEMENT_NEEDED);
	}

	static float Progress(int value, int[] needed)
	{
		ServiceRank rank = ProfileManager.Instance.CurrentPlayerProfile.GetServiceRank(Game.CurrentLocation);
		return Mathf.Clamp01(value / (float)needed[(int)rank]);
	}

	static ProfileManager.PlayerProfile.LocationData CurrentLocationData
	{
		get { return ProfileManager.Instance.CurrentPlayerProfile.GetLocationData(Game.CurrentLocation); }
	}
	#endregion
}
