/*
 * Holds the story scene's music tracks, interface screen and skip dialog. GetMusicTrack returns
 * null for an empty list, otherwise a uniformly chosen track, since integer Random.Range excludes
 * its upper bound.
 */
using UnityEngine;

public class StoryRoot : Base
{
	// music
	public AudioClip[] m_musicTracks;
	
	// scripts
	public StoryInterfaceScreen m_storyInterfaceScreen;
	
	// child windows
	public YesNoDialog m_skipStoryYesNoDialog;
	
	public StoryRoot()
	{
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_musicTracks = null;
		m_storyInterfaceScreen = null;
		m_skipStoryYesNoDialog = null;
	}
	
	public AudioClip GetMusicTrack()
	{
		if(m_musicTracks == null || m_musicTracks.Length <= 0)
		{
			return null;
		}
		
		// pick a random track
		return m_musicTracks[Random.Range(0, m_musicTracks.Length)];
	}
	
}
