using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Holds the player profiles and the game-wide settings (full screen, volumes). They live in
/// one file, PathForDocumentsFile(), under Application.persistentDataPath: read when the manager
/// wakes, written by WriteProfiles.
/// </summary>
public class ProfileManager : Base
{
	#region Singleton
	static ProfileManager m_instance = null;
	public static ProfileManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(ProfileManager)) as ProfileManager;
				if (m_instance == null)
				{
					GameObject gameObject = new GameObject("ProfileManager");
					m_instance = gameObject.AddComponent<ProfileManager>();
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
	
	#region Nested Types
	/// <summary>
	/// One player's progress: name, difficulty, stories and tutorials seen, unlocks, and the data
	/// of each location and of each flight destination flown to from it.
	/// </summary>
	public class PlayerProfile
	{
		/// <summary>
		/// Progress at one location (agency).
		/// </summary>
		public class LocationData
		{
			public int m_money;
			public RankManager.ServiceRank m_serviceRank;
			public int m_stageNumber;
			public int m_appeal;
			public int m_satisfaction;
			public int m_excitement;
			public int m_endlessModeHighScore;
			public Dictionary<Global.FlightDestinationType, FlightData> m_flightData = new Dictionary<Global.FlightDestinationType, FlightData>();
		}
		
		/// <summary>
		/// Progress on one flight destination from a location.
		/// </summary>
		public class FlightData
		{
			public int m_numPassengers;
			public int m_stageNumber;
		}
		
		public string m_name = string.Empty;
		public Global.DifficultyType m_difficulty = Global.DifficultyType.Casual;
		public bool m_hasSeenIntroStory;
		public bool m_shoppingUnlocked;
		public bool m_destinationTravelUnlocked;
		public int m_microGameDateCalender;
		public List<Global.TutorialType> m_tutorialsSeen = new List<Global.TutorialType>();
		public List<TrophyManager.TrophyType> m_unlockedTrophies = new List<TrophyManager.TrophyType>();
		public Dictionary<Global.LocationType, LocationData> m_locationData = new Dictionary<Global.LocationType, LocationData>();
		
		public PlayerProfile()
		{
		}
		
		public PlayerProfile(string name)
		{
			m_name = name;
		}
		
		[JsonIgnore]
		public string Name
		{
			get { return m_name; }
		}
		
		[JsonIgnore]
		public Global.DifficultyType Difficulty
		{
			get { return m_difficulty; }
			set { m_difficulty = value; }
		}
		
		[JsonIgnore]
		public bool HasSeenIntroStory
		{
			get { return m_hasSeenIntroStory; }
			set { m_hasSeenIntroStory = value; }
		}
		
		[JsonIgnore]
		public bool ShoppingUnlocked
		{
			get { return m_shoppingUnlocked; }
			set { m_shoppingUnlocked = value; }
		}
		
		[JsonIgnore]
		public bool DestinationTravelUnlocked
		{
			get { return m_destinationTravelUnlocked; }
			set { m_destinationTravelUnlocked = value; }
		}
		
		public bool GetHasSeenTutorial(Global.TutorialType tutorialType)
		{
			return m_tutorialsSeen.Contains(tutorialType);
		}
		
		public void SetHasSeenTutorial(Global.TutorialType tutorialType, bool hasSeen)
		{
			m_tutorialsSeen.Remove(tutorialType);
			if (hasSeen)
			{
				m_tutorialsSeen.Add(tutorialType);
			}
		}
		
		/// <summary>
		/// The location's data, made on first use.
		/// </summary>
		public LocationData GetLocationData(Global.LocationType location)
		{
			LocationData locationData;
			if (!m_locationData.TryGetValue(location, out locationData))
			{
				locationData = new LocationData();
				m_locationData.Add(location, locationData);
			}
			return locationData;
		}
		
		/// <summary>
		/// The flight data of a destination from a location, or null if nobody flew there yet.
		/// </summary>
		public FlightData GetFlightData(Global.LocationType location, Global.FlightDestinationType flightDestination)
		{
			FlightData flightData;
			GetLocationData(location).m_flightData.TryGetValue(flightDestination, out flightData);
			return flightData;
		}
		
		public void AddFlightData(Global.LocationType location, Global.FlightDestinationType flightDestination, FlightData flightData)
		{
			GetLocationData(location).m_flightData[flightDestination] = flightData;
		}
		
		public RankManager.ServiceRank GetServiceRank(Global.LocationType location)
		{
			return GetLocationData(location).m_serviceRank;
		}
		
		public int GetLocationStageNumber(Global.LocationType location)
		{
			return GetLocationData(location).m_stageNumber;
		}
		
		public int GetFlightDestinationStageNumber(Global.LocationType location, Global.FlightDestinationType flightDestination)
		{
			FlightData flightData = GetFlightData(location, flightDestination);
			return flightData != null ? flightData.m_stageNumber : 0;
		}
	}
	
	/// <summary>
	/// What the profiles file holds.
	/// </summary>
	class ProfilesFile
	{
		public bool m_fullScreen;
		public float m_musicVolume = 1.0f;
		public float m_soundEffectVolume = 1.0f;
		public int m_currentProfileIndex = -1;
		public List<PlayerProfile> m_profiles = new List<PlayerProfile>();
	}
	#endregion
	
	#region Member Variables
	const string PROFILES_FILE_NAME = "Profiles.json";
	const string DEFAULT_PROFILE_NAME = "Player";
	
	static readonly JsonSerializerOptions s_jsonOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
	
	ProfilesFile m_data;
	#endregion
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		DontDestroyOnLoad(gameObject);
		
		ReadProfiles();
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_data = null;
		m_instance = null;
	}
	#endregion
	
	#region File
	/// <summary>
	/// The path of the profiles file, under Application.persistentDataPath.
	/// </summary>
	public static string PathForDocumentsFile()
	{
		return System.IO.Path.Combine(Application.persistentDataPath, PROFILES_FILE_NAME);
	}
	
	/// <summary>
	/// Reads the profiles file. Without one (first start) there is a single profile named
	/// "Player", selected.
	/// </summary>
	public void ReadProfiles()
	{
		string filepath = PathForDocumentsFile();
		m_data = null;
		if (File.Exists(filepath))
		{
			m_data = JsonSerializer.Deserialize<ProfilesFile>(File.ReadAllText(filepath), s_jsonOptions);
		}
		
		if (m_data == null)
		{
			m_data = new ProfilesFile();
			CreatePlayerProfile(DEFAULT_PROFILE_NAME);
		}
	}
	
	public void WriteProfiles()
	{
		string filepath = PathForDocumentsFile();
		Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filepath));
		File.WriteAllText(filepath, JsonSerializer.Serialize(m_data, s_jsonOptions));
	}
	#endregion
	
	#region Profiles
	public List<PlayerProfile> PlayerProfiles
	{
		get { return m_data.m_profiles; }
	}
	
	/// <summary>
	/// The selected profile, or null when there is none.
	/// </summary>
	public PlayerProfile CurrentPlayerProfile
	{
		get
		{
			int index = m_data.m_currentProfileIndex;
			if (index < 0 || index >= m_data.m_profiles.Count)
			{
				return null;
			}
			return m_data.m_profiles[index];
		}
	}
	
	/// <summary>
	/// Adds a new profile with the given name and makes it the current one.
	/// </summary>
	public PlayerProfile CreatePlayerProfile(string name)
	{
		PlayerProfile profile = new PlayerProfile(name);
		m_data.m_profiles.Add(profile);
		SelectPlayerProfile(profile);
		return profile;
	}
	
	public void SelectPlayerProfile(PlayerProfile profile)
	{
		m_data.m_currentProfileIndex = m_data.m_profiles.IndexOf(profile);
	}
	#endregion
	
	#region Settings
	public bool FullScreen
	{
		get { return m_data.m_fullScreen; }
		set { m_data.m_fullScreen = value; }
	}
	
	public float MusicVolume
	{
		get { return m_data.m_musicVolume; }
		set { m_data.m_musicVolume = value; }
	}
	
	public float SoundEffectVolume
	{
		get { return m_data.m_soundEffectVolume; }
		set { m_data.m_soundEffectVolume = value; }
	}
	#endregion
}
