/*
 * Screen for how-to-play. On wake it starts a music track from the HowToPlayRoot found in the
 * scene, then lists the named root objects to destroy at shutdown.
 */
using UnityEngine;

public class HowToPlayScreen : Screen
{
    private HowToPlayRoot m_howToPlayRoot = null;

    public override void Awake()
    {
        base.Awake();
        
        AudioClip musicTrack = null;
        
        if (musicTrack == null && HowToPlayRoot != null)
        {
            musicTrack = HowToPlayRoot.GetMusicTrack();
        }
        
        if (musicTrack != null)
        {
            AudioManager.Instance.ChangeMusicTrack(musicTrack, true);
        }
		
		m_nodesToDestroyOnShutdown.Add("HowToPlayRoot");
		m_nodesToDestroyOnShutdown.Add("TrophyRoot");
		m_nodesToDestroyOnShutdown.Add("TrophyLocationRoot");
		m_nodesToDestroyOnShutdown.Add("InterfaceManager");
		m_nodesToDestroyOnShutdown.Add("ObjectPoolManager");
		m_nodesToDestroyOnShutdown.Add("ParticleSystemManager");
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        m_howToPlayRoot = null;
    }

    public override void Start()
    {
        base.Start();
    }
    
    public override void Shutdown()
    {
        base.Shutdown();
    }
	
	public void Update()
	{
        
	}
    
    public HowToPlayRoot HowToPlayRoot
    {
        get
        {
            // Looked up in the scene on first use and cached; while none exists it stays null and
            // is searched for again on each access.
            if (m_howToPlayRoot == null)
            {
                m_howToPlayRoot = FindObjectOfType(typeof(HowToPlayRoot)) as HowToPlayRoot;
            }
            return m_howToPlayRoot;
        }
    }
}
