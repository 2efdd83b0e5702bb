using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene singleton that reuses instances of templates: DestroyPooled deactivates an instance and
/// keeps it, CreatePooled hands a kept one back (sending it ObjectPoolReset) or makes a new one.
/// </summary>
public class ObjectPoolManager : Base
{
	#region Singleton
	static ObjectPoolManager m_instance = null;
	public static ObjectPoolManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(ObjectPoolManager)) as ObjectPoolManager;
				if (m_instance == null)
				{
					GameObject gameObject = new GameObject("ObjectPoolManager");
					m_instance = gameObject.AddComponent<ObjectPoolManager>();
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
	/// Kept (inactive) instances per template.
	/// </summary>
	Dictionary<GameObject, Stack<GameObject>> m_pools = new Dictionary<GameObject, Stack<GameObject>>();
	/// <summary>
	/// The template of every instance this pool made.
	/// </summary>
	Dictionary<GameObject, GameObject> m_templates = new Dictionary<GameObject, GameObject>();

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_pools = null;
		m_templates = null;
	}

	public GameObject CreatePooled(GameObject template)
	{
		Stack<GameObject> pool;
		if (m_pools.TryGetValue(template, out pool))
		{
			while (pool.Count > 0)
			{
				GameObject pooledObject = pool.Pop();
				if (pooledObject != null)
				{
					pooledObject.transform.parent = null;
					pooledObject.active = true;
					pooledObject.SendMessage("ObjectPoolReset", SendMessageOptions.DontRequireReceiver);
					return pooledObject;
				}
			}
		}

		GameObject newObject = (GameObject)Instantiate(template);
		newObject.name = template.name;
		m_templates[newObject] = template;
		newObject.active = true;
		return newObject;
	}

	/// <summary>
	/// Keeps an instance for reuse; an object the pool did not make is destroyed.
	/// </summary>
	public void DestroyPooled(GameObject pooledObject)
	{
		GameObject template;
		if (!m_templates.TryGetValue(pooledObject, out template))
		{
			Destroy(pooledObject);
			return;
		}

		Stack<GameObject> pool;
		if (!m_pools.TryGetValue(template, out pool))
		{
			pool = new Stack<GameObject>();
			m_pools.Add(template, pool);
		}

		pooledObject.active = false;
		pooledObject.transform.parent = transform;
		if (!pool.Contains(pooledObject))
		{
			pool.Push(pooledObject);
		}
	}
}
