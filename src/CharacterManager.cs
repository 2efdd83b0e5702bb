/*
 * Keeps the scene's single character manager, which pre-warms object pools for every configured
 * customer and pedestrian prefab, creates the player, and then spawns customers and pedestrians
 * from those pools on randomized timers. Each population has a SpawnData record holding its timer,
 * a running total and per-template counts; GetNextCharacterToSpawn reads these to make a weighted
 * pick, and SpawnCharacter updates them after each spawn. Customers spawn only while
 * SpawnCustomers is true, fewer than m_maxCustomers are active and a waiting station is free;
 * pedestrians need only a non-empty spawn list and a free slot. Characters enter the active lists
 * through AddCharacter and leave them, going back to the pool, through RemoveCharacter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CharacterManager is a singleton BeInstanceInfo class that holds information
/// about all characters that can be instanciated.
/// </summary>
public class CharacterManager: Base
{
	[Serializable]
	public class CharacterSpawnInfo
	{
		public Character m_character;
		/// <summary>
		/// Weight for the weighted pick, also compared against the template's observed share of
		/// spawns expressed as a percentage, so a value of 40 is checked against roughly 40 out of
		/// every 100 spawns.
		/// </summary>
		public float m_probability;
		
		~CharacterSpawnInfo()
		{
			m_character = null;
		}
	}

	/// <summary>
	/// Customer spawning pauses while this many customers are active; m_maxPedestrians caps
	/// pedestrians the same way.
	/// </summary>
	public int m_maxCustomers = 10;
	public CharacterSpawnInfo[] m_customerSpawnInfo;
	public CharacterSpawnInfo m_playerSpawnInfo;
	public int m_maxPedestrians = 3;
	public CharacterSpawnInfo[] m_pedestrianSpawnInfo;
	/// <summary>
	/// After each spawn attempt the population's timer is reset to a random number of seconds
	/// between its min and max; with both at 3 the interval is a fixed 3 seconds.
	/// </summary>
	public float m_minCustomerSpawnTime = 3;
	public float m_maxCustomerSpawnTime = 3;
	public float m_minPedestrianSpawnTime = 3;
	public float m_maxPedestrianSpawnTime = 3;

	private static CharacterManager m_instance = null;
	
	/// <summary>
	/// Every registered character, including the player, which is added here directly and never to
	/// the customer or pedestrian lists.
	/// </summary>
	private List<Character> m_activeCharacters;
	private List<Customer> m_activeCustomers;
	private List<Pedestrian> m_activePedestrians;

	private List<Employee> m_activeEmployees;	// Don't use this one, for display use only
	
	private Player m_player; 

	/// <summary>
	/// False until set through SpawnCustomers, so no customer appears before that; pedestrian
	/// spawning ignores it.
	/// </summary>
	private bool m_spawnCustomers;

	/// <summary>
	/// Advances by 2 per second in Update and is read by other code through WarningScalePhase.
	/// </summary>
	private float m_warningScalePhase;
	/// <summary>
	/// Recomputed every frame from the phase and read through BalloonArrowLocalPosition.
	/// </summary>
	private Vector3 m_balloonArrowLocalPosition;

	/// <summary>
	/// Spawn state for one population; the manager keeps one instance for customers and one for
	/// pedestrians.
	/// </summary>
	public class SpawnData
	{
		/// <summary>
		/// Hash codes of the current run of identical templates, so Count is how many times in a
		/// row the same template has just spawned.
		/// </summary>
		public List<int> m_previousSpawnStack;
		/// <summary>
		/// Spawn count per template, keyed by the template's hash code.
		/// </summary>
		public Dictionary<int, int> m_spawnedOfTypeDictionary;
		public CharacterSpawnInfo[] m_spawnInfo;
		public int m_numSpawned;
		public float m_spawnTimer;

		public SpawnData(CharacterSpawnInfo[] spawnInfo)
		{
			m_previousSpawnStack = new List<int>();
			m_spawnedOfTypeDictionary = new Dictionary<int, int>();
			m_spawnInfo = spawnInfo;
			m_numSpawned = 0;
			// A zero timer lets the first spawn happen on the first Update in which the other
			// conditions hold.
			m_spawnTimer = 0;
		}
		~SpawnData()
		{
			m_previousSpawnStack = null;
			m_spawnedOfTypeDictionary = null;
			m_spawnInfo = null;
		}
	}
	private SpawnData m_customerSpawnData;
	private SpawnData m_pedestrianSpawnData;

	/// <summary>
	/// The CharacterManager instance.
	/// </summary>
	public static CharacterManager Instance
	{
		// Looks up a scene instance on first use and creates a new GameObject only when none
		// exists; later calls return the cached reference.
		get
		{	
			// Singleton with a component isn't so easy.
			if (m_instance == null)
			{
				// First of all, search for an instance in the scene.
				m_instance = FindObjectOfType(typeof(CharacterManager)) as CharacterManager;
				if (m_instance == null)
				{
				  // The instance hasn't been created. Let's create it and initialize it!
					GameObject gameObject = new GameObject("CharacterManager");

					m_instance = gameObject.AddComponent<CharacterManager>();
				}
			}
			return m_instance;
		}
	}
	
	/// <summary>
	/// After this, HasInstance returns false, and a later Instance call would search the scene
	/// again.
	/// </summary>
	private void OnApplicationQuit() 
	{	
		// release reference on exit
		m_instance = null; 
	}

	/// <summary>
    /// Any awakening stuff should be in here, as this is called at constructor time.
    /// </summary>
	public override void Awake()
	{
		base.Awake();

		// Create a list of active customers
		m_activeCharacters = new List<Character>();
		m_activeCustomers = new List<Customer>();
		m_activePedestrians = new List<Pedestrian>();

		foreach(CharacterSpawnInfo spawnInfo in m_customerSpawnInfo)
		{	
			// precreate pools for the customers
			List<Character> pregrabList = new List<Character>();
			
			// Each template is instantiated five times and all five are released only after the
			// loop, so the pool holds ready instances before the first spawn.
			for(int i = 0; i < 5; i++)
			{
				GameObject go = ObjectPoolManager.Instance.CreatePooled(spawnInfo.m_character.gameObject);
				Character character = go.GetComponent<Character>();
				if(character != null)
				{
					pregrabList.Add(character);
				}
				// pregrab microgame portraits (for customers)
				if(character is Customer)
				{
					Customer customer = character as Customer;
					// The portrait is created and released at once, only so that an instance
					// already exists in the pool.
					GameObject portraitObject = ObjectPoolManager.Instance.CreatePooled(customer.m_microGamePortraitPrefab);
					MicroGamePortrait portrait = portraitObject.GetComponent<MicroGamePortrait>();
					ObjectPoolManager.Instance.DestroyPooled(portrait.gameObject);
				}
			}
			
			foreach(Character character in pregrabList)
			{
				ObjectPoolManager.Instance.DestroyPooled(character.gameObject);
			}
		}

		foreach(CharacterSpawnInfo spawnInfo in m_pedestrianSpawnInfo)
		{	
			// precreate pools for the pedestrians
			List<Character> pregrabList = new List<Character>();
			
			for(int i = 0; i < 5; i++)
			{
				GameObject go = ObjectPoolManager.Instance.CreatePooled(spawnInfo.m_character.gameObject);
				Character character = go.GetComponent<Character>();
				if(character != null)
				{
					pregrabList.Add(character);
				}
			}
			
			foreach(Character character in pregrabList)
			{
				ObjectPoolManager.Instance.DestroyPooled(character.gameObject);
			}
		}

		// Initialize spawn data
		m_customerSpawnData = new SpawnData(m_customerSpawnInfo);
		m_pedestrianSpawnData = new SpawnData(m_pedestrianSpawnInfo);

		m_warningScalePhase = 0.0f;

		// Spawn the player
		Character player = GameObject.Instantiate(m_playerSpawnInfo.m_character) as Character;
		player.transform.parent = this.transform;
		m_activeCharacters.Add(player);
		player.SpawnedIn();
		m_player = player as Player;
	}
	
	/// <summary>
    /// Clean up any references, so things can be cleanly removed from the scene.
    /// OnDestroy is called when the scene closes, or if it's removed.
    /// </summary>
	public override void OnDestroy()
	{		
		// Call the parent first
		base.OnDestroy();		
		
		m_customerSpawnInfo = null;
		m_playerSpawnInfo = null;
		m_pedestrianSpawnInfo = null;

		m_activeCharacters = null;	
		m_activeCustomers = null;
		m_activePedestrians = null;
		m_activeEmployees = null;
		m_player = null;

		m_customerSpawnData = null;
		m_pedestrianSpawnData = null;
	}
	
	/// <summary>
    /// Start is always called after any Awake functions.
    /// </summary>
	public override void Start ()
	{
		base.Start ();
	}

	void Update()
	{
		// The sine below multiplies the phase by 3.5, so the arrow offset completes one cycle
		// about every 0.9 seconds.
		m_warningScalePhase += Time.deltaTime * 2.0f;

		float warningArrowSparkleFactor = Mathf.Sin(m_warningScalePhase * 3.5f) * 2.0f;

		// x swings between 24 and 28 around 26, while y and z stay fixed.
		m_balloonArrowLocalPosition = new Vector3(26.0f + warningArrowSparkleFactor, 2.0f, 5.0f);

		// Handle spawning of customers
		m_customerSpawnData.m_spawnTimer -= Time.deltaTime;
		// The timer keeps running below zero while spawning is off or the cap is reached, so a
		// spawn is attempted on the first frame in which all conditions hold again.
		if(m_customerSpawnData.m_spawnTimer <= 0 && m_spawnCustomers && (m_activeCustomers.Count < m_maxCustomers))
		{
			// The timer is reset before the station check, so when no waiting station is free this
			// attempt is dropped and the next one comes after a full new interval.
			m_customerSpawnData.m_spawnTimer = UnityEngine.Random.Range(m_minCustomerSpawnTime, m_maxCustomerSpawnTime);
			Station stationAvailable = StationManager.Instance.FindAvailableStationOfType(Station.StationType.Waiting, Character.CharacterType.Customer);
			if(stationAvailable)
			{			
				Character template = GetNextCharacterToSpawn(m_customerSpawnData);
				if(template != null)
				{
					Character character = SpawnCharacter(m_customerSpawnData, template);
					if(character != null)
					{
						character.SpawnedIn();
					}
				}
			}
		}

		// Handle spawning of peds
		if(m_pedestrianSpawnInfo.Length > 0)
		{
			// Pedestrian timing mirrors the customer timing but needs no station and no
			// SpawnCustomers flag.
			m_pedestrianSpawnData.m_spawnTimer -= Time.deltaTime;
			if(m_pedestrianSpawnData.m_spawnTimer <= 0 && (m_activePedestrians.Count < m_maxPedestrians))
			{		
				m_pedestrianSpawnData.m_spawnTimer = UnityEngine.Random.Range(m_minPedestrianSpawnTime, m_maxPedestrianSpawnTime);
				Character template = GetNextCharacterToSpawn(m_pedestrianSpawnData);
				if(template != null)
				{
					Character character = SpawnCharacter(m_pedestrianSpawnData, template);
					if(character != null)
					{
						character.SpawnedIn();
					}
				}
			}
		}	
	}

	/// <summary>
	/// Every character goes into m_activeCharacters, and also into the customer or pedestrian list
	/// according to its type.
	/// </summary>
	public void AddCharacter(Character character)
	{
		m_activeCharacters.Add(character);
		if(character is Customer)
		{
			m_activeCustomers.Add(character as Customer);
		}
		if(character is Pedestrian)
		{
			m_activePedestrians.Add(character as Pedestrian);
		}
	}

	/// <summary>
	/// Removes the character from whichever lists contain it, skipping lists it is not in, and then
	/// returns its GameObject to the pool even if it was never registered.
	/// </summary>
	public void RemoveCharacter(Character character)
	{
		int index = m_activeCharacters.IndexOf(character);
		
		if(index != -1)
		{
			m_activeCharacters.RemoveAt(index);
		}	
			
		if(character is Customer)
		{
			index = m_activeCustomers.IndexOf(character as Customer);
			if(index != -1)
			{
				m_activeCustomers.RemoveAt(index);
			}
		}

		if(character is Pedestrian)
		{
			index = m_activePedestrians.IndexOf(character as Pedestrian);
			if(index != -1)
			{
				m_activePedestrians.RemoveAt(index);
			}
		}

		// Destroy the haracter
		ObjectPoolManager.Instance.DestroyPooled(character.gameObject);
	}

	// For adding in newly spawned employees
	public Character SpawnCharacter(GameObject template, string name)
	{
		// Takes an instance from the pool, renames it, parents it under the manager and registers
		// it; the cached ActiveEmployees list is not touched here.
		Character newObject = ObjectPoolManager.Instance.CreatePooled(template).GetComponent<Character>();
	
		newObject.name = name;
		newObject.transform.parent = this.transform;
		AddCharacter(newObject);
		return newObject;
	}

	public Character SpawnCharacter(SpawnData spawnData, Character template)
	{
		// The suffix is the population's running total rather than a per-template count: the
		// fourth spawn of this population, from a template named Guest, is named Guest(3).
		Character character = SpawnCharacter(template.gameObject, template.name + "(" + spawnData.m_numSpawned + ")");
		if(character != null)
		{	
			// Tracks the run of identical templates: a repeat of the first entry extends the run
			// and any other template restarts it. Example: A then A gives Count 2, and then B
			// resets it to [B].
			if(spawnData.m_previousSpawnStack.Count > 0)
			{
				// Make sure that we don't have more than 2 spawned customers in a row by checking hash code
				if(spawnData.m_previousSpawnStack[0] == template.GetHashCode())
				{
					spawnData.m_previousSpawnStack.Add(template.GetHashCode());
				}
				else
				{
					spawnData.m_previousSpawnStack.Clear();
					spawnData.m_previousSpawnStack.Add(template.GetHashCode());
				}
			}
			else
			{
				spawnData.m_previousSpawnStack.Add(template.GetHashCode());
			}	

			// Increments this template's count, starting at 1 when it has none; Remove followed by
			// Add replaces the old entry, because Add alone throws on an existing key.
			int value = 1;
			if(spawnData.m_spawnedOfTypeDictionary.TryGetValue(template.GetHashCode(), out value))
			{
				value++;
			}
			else
			{
				value = 1;
			}

			spawnData.m_spawnedOfTypeDictionary.Remove(template.GetHashCode());
			spawnData.m_spawnedOfTypeDictionary.Add(template.GetHashCode(), value);

			spawnData.m_numSpawned++;
		}
	
		return character;
	}

	/// <summary>
	/// Returns a template chosen by weight, or null when the list is empty; it does not record the
	/// pick, which SpawnCharacter does afterwards.
	/// </summary>
	public Character GetNextCharacterToSpawn(SpawnData spawnData)
	{
		int idx = 0;
		int avoidHashCode = 0;
		float totalProbability = 0;
		
		Character template = null;
		
		// Avoid spawning customers if we've spawned 2 in a row
		if(spawnData.m_previousSpawnStack.Count >= 2)
		{	
			// After two identical spawns in a row, that template is excluded from this pick if the
			// list has other entries; the run is cleared either way, so the exclusion lasts for
			// one pick only.
			if(spawnData.m_spawnInfo.Length > 1)	// Make sure there's more than just this customer to spawn
			{
				avoidHashCode = spawnData.m_previousSpawnStack[0];	
			}
			spawnData.m_previousSpawnStack.Clear();
		}
		
		totalProbability = 0;
		// Sums the weights of the eligible entries to give the range for the random draw; for
		// weights 50, 30 and 20 with the 30 excluded, the range is 0 to 70.
		for(idx = 0; idx < spawnData.m_spawnInfo.Length; idx++)
		{
			if(spawnData.m_spawnInfo[idx].m_character.GetHashCode() != avoidHashCode)
			{
				totalProbability += spawnData.m_spawnInfo[idx].m_probability;
			}
		}

		int numTries = 0;
		while(spawnData.m_spawnInfo.Length > 0)
		{
			// Subtracting weights in array order finds the entry the draw lands in: with weights
			// 50 and 20 and a draw of 60, the first leaves 10 and the second takes it to -10, so
			// the second is picked.
			float choice = UnityEngine.Random.Range(0.0f, totalProbability);		
			for(idx = 0; idx < spawnData.m_spawnInfo.Length; idx++)
			{	
				if(spawnData.m_spawnInfo[idx].m_character.GetHashCode() != avoidHashCode)
				{	
					choice -= spawnData.m_spawnInfo[idx].m_probability;
					if(choice <= 0.0f)
					{
						int numSpawnedOfType = 0;
						spawnData.m_spawnedOfTypeDictionary.TryGetValue(spawnData.m_spawnInfo[idx].m_character.GetHashCode(), out numSpawnedOfType);

						float actualProbability = 0;
						if(spawnData.m_numSpawned > 0)
						{
							// Observed share as a percentage of all spawns in this population; it
							// stays 0 before the first spawn, so the first pick passes the check
							// below for any non-negative weight.
							actualProbability = (numSpawnedOfType / (float)spawnData.m_numSpawned) * 100.0f;
						}
						
						// A pick is refused while 90 percent of its observed share exceeds its
						// weight: 6 of 10 spawns at weight 40 gives 60, and 54 > 40, so it is
						// refused. A refused entry does not end the scan; choice is already at or
						// below zero, so the next eligible entry in the array is checked the same
						// way. After more than 10 draws the share check is dropped.
						if((actualProbability * 0.9f) <= spawnData.m_spawnInfo[idx].m_probability || numTries > 10)	// Add a bit of slop so we don't have to be exact
						{
							template = spawnData.m_spawnInfo[idx].m_character;
						}
					}
				}
				if(template)
				{
					break;
				}
			}
			
			if(template)
			{
				break;
			}

			// Each full scan with no accepted entry counts as one try, and a fresh draw follows.
			numTries++;
		}

		return template;
	}

	public static Player Player
	{
		// These static accessors go through Instance, so reading them can find or create the
		// manager.
		get { return Instance.m_player; }
	}
	
	public static bool SpawnCustomers
	{
		get { return Instance.m_spawnCustomers; }
		set { Instance.m_spawnCustomers = value; }
	}

	public static int NumActiveCustomers
	{
		get { return Instance.m_activeCustomers.Count; }
	}

	public static List<Customer> ActiveCustomers
	{
		get { return Instance.m_activeCustomers; }
	}

	public static List<Employee> ActiveEmployees
	{
		get 
		{ 
			// Filled once from the scene's Employee objects on first access and then returned as
			// cached; SpawnCharacter and RemoveCharacter never change it.
			CharacterManager instance = Instance;

			// Build the employee list if it hasn't been built yet.
			if(instance.m_activeEmployees == null)
			{
				instance.m_activeEmployees = new List<Employee>();

				Employee[] employees = FindObjectsOfType(typeof(Employee)) as Employee[];

				if(employees != null)
				{
					foreach(Employee employee in employees)
					{
						instance.m_activeEmployees.Add(employee);
					}
				}
			}

			return instance.m_activeEmployees; 
		}
	}
	
	public static List<Character> ActiveCharacters
	{
		get { return Instance.m_activeCharacters; }
	}

	/// <summary>
	/// Reports whether a manager is cached without finding or creating one, unlike the other static
	/// accessors.
	/// </summary>
	public static bool HasInstance()
	{
		return m_instance != null;
	}

	public static float WarningScalePhase
	{
		get { return Instance.m_warningScalePhase; }
	}

	public static Vector3 BalloonArrowLocalPosition
	{
		get { return Instance.m_balloonArrowLocalPosition; }
	}

	/// <summary>
	/// Instance member, so it reads this object's data without the singleton lookup.
	/// </summary>
	public SpawnData CustomerSpawnData
	{
		get { return m_customerSpawnData; }
	}
}
