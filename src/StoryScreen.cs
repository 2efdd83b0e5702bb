using UnityEngine;

public class StoryScreen : Screen
{	
	private StoryRoot m_storyRoot;
	
	public StoryScreen()
	: base()
	{
	}
	
	public override void Awake()
	{
		base.Awake();
		
		AudioClip musicTrack = null;
		
		// override the music track with the story music track if there is one
		if(musicTrack == null && StoryRoot != null)
		{
			musicTrack = StoryRoot.GetMusicTrack();
		}
		
		if(musicTrack != null)
		{
			AudioManager.Instance.ChangeMusicTrack(musicTrack,true);
		}
		
		// add our own which we want destroyed on the next level load
		m_nodesToDestroyOnShutdown.Add("StoryRoot");
		m_nodesToDestroyOnShutdown.Add("InterfaceManager");
		m_nodesToDestroyOnShutdown.Add("ObjectPoolManager");
		m_nodesToDestroyOnShutdown.Add("ParticleSystemManager");
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_storyRoot = null;
	}
	
	// Use this for initialization
	public override void Start()
	{
		base.Start();	
	}
	
	public override void Shutdown()
	{
		base.Shutdown();
	}

	// Update is called once per frame
	public void Update()
	{
	}	
	
	public StoryRoot StoryRoot
	{
		get
		{
			if(m_storyRoot == null)
			{
				// The lookup is cached after the first search finds one; while it is still null,
				// every access searches again.
				m_storyRoot = FindObjectOfType(typeof(StoryRoot)) as StoryRoot;
			}
			return m_storyRoot;
		}
	}
}
