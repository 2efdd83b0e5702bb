using UnityEngine;

/// <summary>
/// Root of the Frontend scene: the title screen and the dialogs it opens.
/// </summary>
public class FrontendRoot : Base
{
	// music
	public AudioClip[] m_musicTracks;
	
	// scripts
	public FrontendTitleScreen m_frontendTitleScreen;
	
	// child windows
	public InGameOptionsDialogPC m_optionsDialogPC;
	public Window m_profileSelectDialog;
	public YesNoDialog m_quitDialog;
	public FrontendCreditsDialog m_creditsDialog;
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_musicTracks = null;
		m_frontendTitleScreen = null;
		m_optionsDialogPC = null;
		m_profileSelectDialog = null;
		m_quitDialog = null;
		m_creditsDialog = null;
	}
	
	/// <summary>
	/// Returns null when no tracks are set; the caller then keeps the current music.
	/// </summary>
	public AudioClip GetMusicTrack()
	{
		if (m_musicTracks == null || m_musicTracks.Length <= 0)
		{
			return null;
		}
		
		return m_musicTracks[Random.Range(0, m_musicTracks.Length)];
	}
}
