using UnityEngine;

/// <summary>
/// Scene singleton that starts particle systems and effect groups from templates and removes them
/// again.
/// </summary>
public class ParticleSystemManager : Base
{
	#region Singleton
	static ParticleSystemManager m_instance = null;
	public static ParticleSystemManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(ParticleSystemManager)) as ParticleSystemManager;
				if (m_instance == null)
				{
					GameObject gameObject = new GameObject("ParticleSystemManager");
					m_instance = gameObject.AddComponent<ParticleSystemManager>();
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
	/// Places a copy of the template at a local position under the parent.
	/// </summary>
	public GameObject StartSystem(GameObject template, Vector3 position, Quaternion rotation, Transform parent)
	{
		GameObject particleSystem = (GameObject)Instantiate(template);
		particleSystem.transform.parent = parent;
		particleSystem.transform.localPosition = position;
		particleSystem.transform.localRotation = rotation;
		particleSystem.active = true;
		return particleSystem;
	}

	/// <summary>
	/// As StartSystem, shown after the delay and removed after delay plus duration; the render
	/// queue orders its materials.
	/// </summary>
	public GameObject StartSystem(GameObject template, Vector3 position, Quaternion rotation, Transform parent, float delay, float duration, int renderQueue)
	{
		GameObject particleSystem = StartSystem(template, position, rotation, parent);
		Base particleBase = particleSystem.GetComponent<Base>();
		if (particleBase != null)
		{
			particleBase.SetMaterialRenderQueueOrder(renderQueue);
		}

		particleSystem.active = false;
		StartCoroutine(RunForDuration(particleSystem, delay, duration));
		return particleSystem;
	}

	System.Collections.IEnumerator RunForDuration(GameObject particleSystem, float delay, float duration)
	{
		yield return new WaitForSeconds(delay);

		if (particleSystem != null)
		{
			particleSystem.active = true;
		}

		yield return new WaitForSeconds(duration);

		StopSystem(particleSystem);
	}

	public void StopSystem(GameObject particleSystem)
	{
		if (particleSystem != null)
		{
			Destroy(particleSystem);
		}
	}

	/// <summary>
	/// Starts a copy of the effect group under the parent; the group spawns its effects and then
	/// removes itself.
	/// </summary>
	public void Play(EffectGroup effectGroup, Vector3 position, Quaternion rotation, Transform parent)
	{
		StartSystem(effectGroup.gameObject, position, rotation, parent);
	}
}
