using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene singleton that unlocks trophies and tells which are unlocked; the unlocked trophies are
/// kept in the current player's profile.
/// </summary>
public class TrophyManager : Base
{
	public enum TrophyType
	{
		Trophy06_Location01_NYCheeseCake,
		Trophy16_Location02_BaristaBlitz,
		Trophy22_Location03_Vegetarian,
	}

	/// <summary>
	/// Game events that may unlock trophies.
	/// </summary>
	public enum UnlockType
	{
		CarreerFlightTallyFinished,
	}

	#region Singleton
	static TrophyManager m_instance = null;
	public static TrophyManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(TrophyManager)) as TrophyManager;
				if (m_instance == null)
				{
					GameObject gameObject = new GameObject("TrophyManager");
					m_instance = gameObject.AddComponent<TrophyManager>();
				}
			}
			return m_instance;
		}
	}

	void OnApplicationQuit()
	{
		m_instance = null;
	}
	#endregion

	/// <summary>
	/// The unlocked trophies are kept in the current player's profile.
	/// </summary>
	List<TrophyType> UnlockedTrophies
	{
		get { return ProfileManager.Instance.CurrentPlayerProfile.m_unlockedTrophies; }
	}

	public bool IsTrophyUnlocked(TrophyType trophyType)
	{
		return UnlockedTrophies.Contains(trophyType);
	}

	public void UnlockTrophy(TrophyType trophyType)
	{
		if (!UnlockedTrophies.Contains(trophyType))
		{
			UnlockedTrophies.Add(trophyType);
		}
	}

	/// <summary>
	/// Unlocks the trophies earned by a game event. No trophy is known for the events yet.
	/// </summary>
	public void UnlockTrophies(UnlockType unlockType)
	{
	}
}
