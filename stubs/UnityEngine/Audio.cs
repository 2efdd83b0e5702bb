// Stand-in for the Unity engine (plain, only what the game's scripts call): audio, animation and
// particles as data holders; nothing sounds, moves or emits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
	}

	/// <summary>Play/Stop/Pause set what isPlaying says.</summary>
	public sealed class AudioSource : Behaviour
	{
		bool m_playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get { return m_playing; } }

		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
		public void Pause() { m_playing = false; }
	}

	/// <summary>Records what plays: Play adds the clip's name to Played.</summary>
	public sealed class Animation : Behaviour
	{
		/// <summary>Stand-in only: the names of the clips played, in order.</summary>
		public List<string> Played { get; } = new List<string>();

		public bool Play(string animation)
		{
			Played.Add(animation);
			return true;
		}
	}

	public sealed class ParticleAnimator : Component
	{
		public bool autodestruct { get; set; }
	}
}
