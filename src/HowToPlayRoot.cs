/*
 * Holds the how-to-play music tracks and the tutorial yes/no dialog.
 */
using System;
using UnityEngine;

public class HowToPlayRoot : Base
{
    public AudioClip[] m_musicTracks = null;
    public YesNoDialog m_playTutorialYesNoDialog = null;
       
    public override void OnDestroy()
    {
        base.OnDestroy();
    
        m_musicTracks = null;
        m_playTutorialYesNoDialog = null;
    }

    public AudioClip GetMusicTrack()
    {
        // Returns null for a missing or empty list; otherwise Random.Range's exclusive upper bound
        // gives every track an equal chance.
        if (m_musicTracks == null || m_musicTracks.Length <= 0)
        {
            return null;
        }
        
        return m_musicTracks[UnityEngine.Random.Range(0, m_musicTracks.Length)];
    }
}
