using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the music track and the sound effects. Each sound effect gets its own AudioSource on a
/// new object at the emitter; one-shots are removed after the clip's length, looping ones by the
/// caller.
/// Pause and Resume hold and restart everything that plays.
/// </summary>
public class AudioManager : Base
{
	#region Singleton
	static AudioManager m_instance = null;
	public static AudioManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
				if (m_instance == null)
				{
					GameObject gameObject = new GameObject("AudioManager");
					m_instance = gameObject.AddComponent<AudioManager>();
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
	
	#region Member Variables
	public AudioClip m_defaultButtonClickAudioClip;
	
	AudioSource m_musicSource;
	List<AudioSource> m_effectSources = new List<AudioSource>();
	List<AudioSource> m_pausedSources = new List<AudioSource>();
	
	float m_musicVolume = 1.0f;
	float m_soundEffectVolume = 1.0f;
	bool m_isPaused;
	#endregion
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		DontDestroyOnLoad(gameObject);
		
		m_musicSource = gameObject.AddComponent<AudioSource>();
		m_musicSource.loop = true;
		m_musicSource.volume = m_musicVolume;
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_defaultButtonClickAudioClip = null;
		m_musicSource = null;
		m_effectSources = null;
		m_pausedSources = null;
		m_instance = null;
	}
	#endregion
	
	#region Music
	/// <summary>
	/// Plays musicTrack in a loop. The same track already playing keeps going unless forceReset,
	/// which starts it again from the top.
	/// </summary>
	public void ChangeMusicTrack(AudioClip musicTrack, bool forceReset)
	{
		bool playing = m_musicSource.isPlaying || m_pausedSources.Contains(m_musicSource);
		if (m_musicSource.clip == musicTrack && playing && !forceReset)
		{
			return;
		}
		
		m_musicSource.Stop();
		m_pausedSources.Remove(m_musicSource);
		m_musicSource.clip = musicTrack;
		if (musicTrack != null)
		{
			if (m_isPaused)
			{
				m_pausedSources.Add(m_musicSource);
			}
			else
			{
				m_musicSource.Play();
			}
		}
	}
	#endregion
	
	#region Sound Effects
	/// <summary>
	/// Plays clip once at the emitter's position.
	/// </summary>
	public void Play(AudioClip clip, Transform emitter)
	{
		if (clip == null)
		{
			return;
		}
		
		AudioSource source = CreateSource(clip, emitter, 1.0f, 1.0f, false);
		Destroy(source.gameObject, clip.length);
	}
	
	/// <summary>
	/// Plays clip in a loop at the emitter's position; the caller stops it and destroys its object.
	/// </summary>
	public AudioSource PlayLooping(AudioClip clip, Transform emitter, float volume, float pitch)
	{
		return CreateSource(clip, emitter, volume, pitch, true);
	}
	
	public void PlayDefaultButtonClick()
	{
		Play(m_defaultButtonClickAudioClip, transform);
	}
	
	/// <summary>
	/// The new source is kept for Pause; sounds whose objects were destroyed are dropped then.
	/// </summary>
	AudioSource CreateSource(AudioClip clip, Transform emitter, float volume, float pitch, bool loop)
	{
		GameObject sourceObject = new GameObject(clip != null ? "Audio " + clip.name : "Audio");
		if (emitter != null)
		{
			sourceObject.transform.position = emitter.position;
		}
		
		AudioSource source = sourceObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = loop;
		source.volume = volume * m_soundEffectVolume;
		source.pitch = pitch;
		if (m_isPaused)
		{
			m_pausedSources.Add(source);
		}
		else
		{
			source.Play();
		}
		m_effectSources.RemoveAll(effectSource => effectSource == null);
		m_effectSources.Add(source);
		return source;
	}
	#endregion
	
	#region Pause
	/// <summary>
	/// Pauses the music and every sound that plays.
	/// </summary>
	public void Pause()
	{
		if (m_isPaused)
		{
			return;
		}
		m_isPaused = true;
		
		PauseSource(m_musicSource);
		foreach (AudioSource source in m_effectSources)
		{
			PauseSource(source);
		}
	}
	
	/// <summary>
	/// Plays on what Pause held.
	/// </summary>
	public void Resume()
	{
		if (!m_isPaused)
		{
			return;
		}
		m_isPaused = false;
		
		foreach (AudioSource source in m_pausedSources)
		{
			if (source != null)
			{
				source.Play();
			}
		}
		m_pausedSources.Clear();
	}
	
	void PauseSource(AudioSource source)
	{
		if (source != null && source.isPlaying)
		{
			source.Pause();
			m_pausedSources.Add(source);
		}
	}
	#endregion
	
	#region Volumes
	public float MusicVolume
	{
		get { return m_musicVolume; }
		set
		{
			m_musicVolume = value;
			m_musicSource.volume = value;
		}
	}
	
	public float SoundEffectVolume
	{
		get { return m_soundEffectVolume; }
		set { m_soundEffectVolume = value; }
	}
	#endregion
}
