/*
 * Spawns a list of effect prefabs as a shared timer passes each entry's delay, then destroys its
 * own game object. Awake resets the timer and every Spawned flag. Each Update advances the timer,
 * instantiates due entries as siblings of this object and counts entries still waiting. Once none
 * wait the group removes itself, so an empty array ends on the first Update.
 */
using UnityEngine;

public class EffectGroup : Base
{
	[System.Serializable]
	public class Effect
	{
		public GameObject m_gameObject;
		public Vector3 m_position;
		public Quaternion m_rotation;
		public float m_delay;
		private bool m_spawned;

		//*********************************************************
		public bool Spawned { get { return m_spawned; } set { m_spawned = value; } }

		//*********************************************************
		public Effect()
		{
		}

		//*********************************************************
		~Effect()
		{
			m_gameObject = null;
		}
	}

	//***********************************************************
	public Effect[] m_effects;
	private float m_timer;
	
	//*********************************************************
	public EffectGroup() : base()
	{
	}

	//*********************************************************
    public override void Awake()
	{
		base.Awake();
		
		m_timer = 0.0f;
	
		foreach(Effect effect in m_effects)
		{
			effect.Spawned = false;
		}
	}

	//*********************************************************
    public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_effects = null;
	}

	//*********************************************************
    public void Update()
	{
		int numEffectsLeft = 0;
		
		m_timer += Time.deltaTime;
		
		foreach(Effect effect in m_effects)
		{
			if(!effect.Spawned && m_timer >= effect.m_delay)
			{
				effect.Spawned = true;
				GameObject newEffect = GameObject.Instantiate(effect.m_gameObject) as GameObject;
				newEffect.transform.parent = transform.parent;
				// The offset is added in the parent's space without being turned by the group's
				// rotation.
				newEffect.transform.localPosition = effect.m_position + transform.localPosition;
				newEffect.transform.localRotation = effect.m_rotation * transform.localRotation;
			
				//if theres a particle animator, start it so that it cleans itself up
				ParticleAnimator particleAnimator = (ParticleAnimator)newEffect.GetComponent(typeof(ParticleAnimator));
				if(particleAnimator != null)
				{
					// Autodestruct makes a legacy particle effect remove itself when its particles
					// are gone; effects without a ParticleAnimator are left in place.
					particleAnimator.autodestruct = true;
				}
			}
			else if(!effect.Spawned)
			{
				++numEffectsLeft;
			}
		}
		
		// Entries spawned this frame are not counted. With delays 0 and 0.5, the first frame
		// counts one waiting entry; the frame the timer reaches 0.5 counts none and destroys the
		// group.
		if(numEffectsLeft <= 0)
		{
			//destroy ourself since we're done
			Object.Destroy(gameObject);
		}
	}
}
