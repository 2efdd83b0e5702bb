/*
 * Debugging helper, kept across scene loads, that records every loaded Unity object into a
 * snapshot keyed by hash code. It logs the objects that appear in a later snapshot but not in an
 * earlier one. Callers keep snapshots in the CurrentSnapShot and PreviousSnapShot slots, which
 * this class only stores.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemoryManager : Base
{
	static MemoryManager m_instance = null; 
	public static MemoryManager Instance 
	{ 
		get 
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(MemoryManager)) as MemoryManager;
				if (m_instance == null)
				{
					GameObject gameObject = new GameObject("MemoryManager");
					m_instance = gameObject.AddComponent<MemoryManager>();
				}
			}
			return m_instance; 
			} 
	}
	
	void OnApplicationQuit() 
	{
		m_instance = null;
	}
	
	public override void Awake()
	{
		base.Awake();
		
		DontDestroyOnLoad(gameObject);
	}
	
	MemoryManager.SnapShot m_currentSnapShot;
	MemoryManager.SnapShot m_previousSnapShot;
	
	public class AllocInfo
	{
		public string m_allocString;
	}
	
	public class SnapShot
	{
		public SortedDictionary<int,AllocInfo> m_allocations;
		
		public SnapShot()
		{
			m_allocations = new SortedDictionary<int, AllocInfo>();
		}
	}

	public SnapShot TakeSnapShot()
	{
		// FindObjectsOfTypeAll also returns assets and inactive or hidden objects, not just active
		// scene objects.
		Object[] objects = Resources.FindObjectsOfTypeAll(typeof(Object));

		SnapShot snapShot = new SnapShot();
		foreach(Object loadedObject in objects)
		{
			AllocInfo info = new AllocInfo();
			info.m_allocString = loadedObject.ToString() + "    (" + loadedObject.name + ")";
			
			// Add throws if two objects report the same hash code; the sorted keys order the log
			// by hash.
			snapShot.m_allocations.Add(loadedObject.GetHashCode(), info);
		}
		
		return snapShot;
	}
	
	public void CompareSnapShots(SnapShot first, SnapShot second)
	{
		Debug.Log("START =====================================================================");
		int added = 0;
		
		// Only additions are reported; objects present in first but gone from second are not
		// listed.
		foreach (KeyValuePair<int, AllocInfo> pair in second.m_allocations)
		{
			if (first.m_allocations.ContainsKey(pair.Key) == false)
			{
				Debug.Log("+++ " + pair.Value.m_allocString.ToString());
				added++;
			}
		}
		Debug.Log("Added: " + added);
		Debug.Log("END =====================================================================");
	}
	
	public SnapShot CurrentSnapShot
	{
		get
		{
			return m_currentSnapShot;
		}
		set
		{
			m_currentSnapShot = value;
		}
	}
	public SnapShot PreviousSnapShot
	{
		get
		{
			return m_previousSnapShot;
		}
		set
		{
			m_previousSnapShot = value;
		}
	}
}
