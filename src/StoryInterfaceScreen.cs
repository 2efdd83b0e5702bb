/*
 * Runs the story as a series of speech balloons shown one at a time. Awake hides every balloon,
 * routes the skip and continue buttons to one input handler, takes interface focus and shows the
 * first balloon. Each continue tap moves to the next balloon; on the last one it shrinks the
 * balloon away and changes screen according to whether the intro or outro story is playing. The
 * skip button opens the story's confirmation dialog and is hidden once the last balloon appears.
 */
using UnityEngine;

public class StoryInterfaceScreen : Base
{	
	// buttons
	public UIButton m_skipButton;
	
	// balloons
	[System.Serializable]
	public class Balloon
	{
		public UIButton m_continueButton;
		public BMTextMesh m_label;
		public GameObject m_gameObject;
		
		public Balloon()
		{
		}
		
		~Balloon()
		{
			m_continueButton = null;
			m_label = null;
			m_gameObject = null;
		}
	};
	public Balloon[] m_balloons;
	private Balloon m_currentBalloon;
	/// <summary>
	/// Index into m_balloons of the balloon on show, -1 until Awake shows the first.
	/// </summary>
	private int m_currentBalloonNumber;
	
	public StoryInterfaceScreen()
	{		
	}
	
	public override void Awake()
	{
		base.Awake();
		
		m_currentBalloon = null;
		m_currentBalloonNumber = -1;
		
		if(m_skipButton != null)
			m_skipButton.SetInputDelegate(ButtonInputDelegate);
		
		foreach(Balloon balloon in m_balloons)
		{
			if(balloon.m_continueButton != null)
				balloon.m_continueButton.SetInputDelegate(ButtonInputDelegate);
			
			balloon.m_gameObject.gameObject.SetActiveRecursively(false);
		}
		
		InterfaceManager.Instance.AddGameObject(gameObject);
		InterfaceManager.Instance.PushFocus(gameObject);
		
		// m_balloons needs at least one entry, since the first balloon is indexed directly.
		ShowBalloon(0);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_skipButton = null;
		m_balloons = null;
		m_currentBalloon = null;
	}
	
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
	}
	
	private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if(pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(pointerInfo.targetObj == m_skipButton)
			{
				AudioManager.Instance.PlayDefaultButtonClick();
				
				// The cast requires the active screen to be a StoryScreen.
				StoryScreen storyScreen = (StoryScreen)ScreenManager.Instance.CurrentScreen;
				storyScreen.StoryRoot.m_skipStoryYesNoDialog.ShowWindow(true);
			}
			else
			{
				foreach(Balloon balloon in m_balloons)
				{
					// A tap on any balloon's continue button advances from the current balloon
					// number, not from that balloon's own index.
					if(pointerInfo.targetObj == balloon.m_continueButton)
					{
						AudioManager.Instance.PlayDefaultButtonClick();
						
						// if its the last balloon shown then exit the screen
						if(m_currentBalloonNumber >= m_balloons.Length-1)
						{
							iTween.Stop(m_currentBalloon.m_gameObject.gameObject);
							// Shrinks the finished balloon to nothing over half a second, ignoring
							// the time scale, before the screen change.
							iTween.ScaleTo(m_currentBalloon.m_gameObject.gameObject,	iTween.Hash("x", 0.0f, "y", 0.0f, "z", 0.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuint, "ignoretimescale", true));
							
							if(Game.CurrentStoryType == Global.StoryType.Intro)
							{
								ProfileManager.PlayerProfile currentProfile = ProfileManager.Instance.CurrentPlayerProfile;
								
								// if coming from the front end story screen then save out flag
								currentProfile.HasSeenIntroStory = true;
								// Writes all profiles so the intro stays marked as seen, then
								// moves on to the agency map.
								ProfileManager.Instance.WriteProfiles();
								
								ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.AgencyMap, false);
							}
							else if(Game.CurrentStoryType == Global.StoryType.Outro)
							{
								ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Frontend, false);
							}
						}
						else // show next balloon
						{
							ShowBalloon(m_currentBalloonNumber+1);
						}
						
						break;
					}
				}
			}
		}
	}
	
	private void ShowBalloon(int balloonNumber)
	{	
		// hide the current balloon
		if(m_currentBalloon != null)
		{
			m_currentBalloon.m_gameObject.gameObject.SetActiveRecursively(false);
			m_currentBalloon = null;
		}
		
		// set the new balloon
		m_currentBalloonNumber = balloonNumber;
		m_currentBalloon = m_balloons[m_currentBalloonNumber];
		m_currentBalloon.m_gameObject.gameObject.SetActiveRecursively(true);
		
		Vector3 localScale = Vector3.one;
		// A Platform component, when present, supplies the scale to restore; otherwise the balloon
		// returns to unit scale, undoing any earlier shrink or punch.
		Platform platform = m_currentBalloon.m_gameObject.GetComponent<Platform>();
		if(platform != null)
		{
			localScale = platform.localScale;
		}
		
		// re-apply the scale to the balloon
		m_currentBalloon.m_gameObject.transform.localScale = localScale;
		
		// tween the current balloon
		iTween.Stop(m_currentBalloon.m_gameObject.gameObject);
		// Stopping first keeps a leftover tween from fighting this one-second punch of 0.1 on each
		// axis.
		iTween.PunchScale(m_currentBalloon.m_gameObject.gameObject,	iTween.Hash("x", 0.1f, "y", 0.1f, "z", 0.1f, "time", 1.0f,	"easetype", iTween.EaseType.easeInOutCubic));	
		
		// if theres any player name strings then replace them
		if(m_currentBalloon.m_label != null)
		{
			string text = m_currentBalloon.m_label.Text;
			if(text.Contains("<PLAYER>"))
			{
				ProfileManager.PlayerProfile currentProfile = ProfileManager.Instance.CurrentPlayerProfile;
				// The label's text is overwritten, so the token is replaced only once per label.
				text = text.Replace("<PLAYER>", currentProfile.Name);
				m_currentBalloon.m_label.Text = text;
			}
		}
		
		// hide the skip button if showing the last balloon
		if(balloonNumber >= m_balloons.Length-1 && m_skipButton != null)
		{
			m_skipButton.gameObject.SetActiveRecursively(false);
		}
	}
}
