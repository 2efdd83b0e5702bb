// Stand-in for the Unity engine (plain, only what the game's scripts call): audio, animation and
// particles as data holders; nothing sounds, moves or emits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		public AudioClip() { }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			World.RegisterAsset(clip);
			return clip;
		}
	}

	/// <summary>Play/Stop/Pause set what isPlaying says.</summary>
	public sealed class AudioSource : Behaviour
	{
		bool m_playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerVolume { get; set; }
		public float time { get; set; }
		public bool isPlaying { get { return m_playing; } }

		/// <summary>Stand-in only: every clip given to PlayOneShot, in order.</summary>
		public List<AudioClip> OneShots { get; } = new List<AudioClip>();

		public void Play() { m_playing = true; }
		public void Play(ulong delay) { m_playing = true; }
		public void Stop() { m_playing = false; time = 0f; }
		public void Pause() { m_playing = false; }
		public void PlayOneShot(AudioClip clip) { OneShots.Add(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { OneShots.Add(clip); }
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	/// <summary>Records what plays: Play sets the playing clip and adds it to Played.</summary>
	public sealed class Animation : Behaviour
	{
		string m_playing;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		/// <summary>Stand-in only: the names of the clips played, in order.</summary>
		public List<string> Played { get; } = new List<string>();

		public bool isPlaying { get { return m_playing != null; } }

		public bool Play() { return Play(clip != null ? clip.name : "", PlayMode.StopSameLayer); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return Play(); }

		public bool Play(string animation, PlayMode mode)
		{
			m_playing = animation;
			Played.Add(animation);
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }

		public void Stop() { m_playing = null; }
		public void Stop(string name) { if (m_playing == name) m_playing = null; }
		public bool IsPlaying(string name) { return m_playing != null && m_playing == name; }
	}

	public sealed class ParticleAnimator : Component
	{
		public bool autodestruct { get; set; }
		public bool doesAnimateColor { get; set; }
	}
}
