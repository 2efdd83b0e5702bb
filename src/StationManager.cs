/*
 * Answers queries over the active Station components in the scene. Stations rescans the scene on
 * every access, GetStationsOfType filters that result into a new list, and each Find method walks
 * that list in scan order. Instance returns the scene's manager, creating a GameObject with one if
 * none exists, and OnApplicationQuit clears the cached reference.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene singleton that answers queries over the active stations of the stage.
/// </summary>
public class StationManager : Base
{
	#region Singleton
	static StationManager m_instance = null;
	public static StationManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(StationManager)) as StationManager;
				// No manager in the scene, so one is created and Instance never returns null.
				if (m_instance == null)
				{
					GameObject gameObject = new GameObject("StationManager");
					m_instance = gameObject.AddComponent<StationManager>();
				}
			}
			return m_instance;
		}
	}

	void OnApplicationQuit()
	{
		// A later access searches the scene again instead of keeping the old reference.
		m_instance = null;
	}
	#endregion

	public List<Station> GetStationsOfType(Station.StationType stationType)
	{
		// A new list on every call, empty when nothing matches, so callers may change it.
		List<Station> stations = new List<Station>();
		foreach (Station station in Stations)
		{
			if (station.Type == stationType)
			{
				stations.Add(station);
			}
		}
		return stations;
	}

	/// <summary>
	/// The first station of the type with room for the character type, or null.
	/// </summary>
	public Station FindAvailableStationOfType(Station.StationType stationType, Character.CharacterType characterType)
	{
		// The first match in FindObjectsOfType order wins, not the nearest.
		foreach (Station station in GetStationsOfType(stationType))
		{
			if (station.HasRoomFor(characterType))
			{
				return station;
			}
		}
		return null;
	}

	/// <summary>
	/// As FindAvailableStationOfType, but only stations nobody occupies or has reserved.
	/// </summary>
	public Station FindAvailableEmptyStationOfType(Station.StationType stationType, Character.CharacterType characterType)
	{
		foreach (Station station in GetStationsOfType(stationType))
		{
			if (station.HasRoomFor(characterType) && station.NumOccupants == 0 && station.NumReservations == 0)
			{
				return station;
			}
		}
		return null;
	}

	public Station FindClosestAvailableStationOfTypeForCharacter(Station.StationType stationType, Character character)
	{
		return FindClosestAvailableStationOfTypeForCharacter(stationType, character.Type, character.Position);
	}

	public Station FindClosestAvailableStationOfTypeForCharacter(Station.StationType stationType, Character.CharacterType characterType, Vector3 position)
	{
		Station closestStation = null;
		// Starting at float.MaxValue lets the first station with room win. The result stays null
		// when none has room.
		float closestDistanceSq = float.MaxValue;
		foreach (Station station in GetStationsOfType(stationType))
		{
			if (!station.HasRoomFor(characterType))
			{
				continue;
			}
			// Squared distances keep the order of real distances without a square root: 3 and 4
			// become 9 and 16, so 9 wins. The strict < keeps the earlier station on a tie.
			float distanceSq = (station.transform.position - position).sqrMagnitude;
			if (distanceSq < closestDistanceSq)
			{
				closestDistanceSq = distanceSq;
				closestStation = station;
			}
		}
		return closestStation;
	}

	#region Properties
	/// <summary>
	/// Every active station in the scene.
	/// </summary>
	public List<Station> Stations
	{
		get
		{
			List<Station> stations = new List<Station>();
			// Every access searches the whole scene, so each query pays for a full scan.
			foreach (Object found in FindObjectsOfType(typeof(Station)))
			{
				stations.Add((Station)found);
			}
			return stations;
		}
	}
	#endregion
}
