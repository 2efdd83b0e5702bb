using UnityEngine;

/// <summary>
/// The dialog that shows one action of a rank-up sequence on the world map: a header, two lines
/// of body text and up to two images (a frame of a named animation). OK closes it.
/// </summary>
public class WorldMapRankUpDialog : Window
{
	public BMTextMesh m_headerLabel;
	public BMTextMesh m_body1Label;
	public BMTextMesh m_body2Label;
	public PackedSprite m_imageSprite;
	public PackedSprite m_imageSprite2;
	public UIButton m_okButton;
	
	#region Initialization
	public override void Awake()
	{
		base.Awake();
		
		m_okButton.SetInputDelegate(ButtonInputDelegate);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_headerLabel = null;
		m_body1Label = null;
		m_body2Label = null;
		m_imageSprite = null;
		m_imageSprite2 = null;
		m_okButton = null;
	}
	#endregion
	
	#region Showing and Closing
	public override void ShowWindow(bool forceShowing = false)
	{
		base.ShowWindow(forceShowing);
		
		DefaultShowWindowTransition();
	}
	
	public override void CloseWindow()
	{
		base.CloseWindow();
		
		DefaultCloseWindowTransition();
	}
	
	/// <summary>
	/// Shows the dialog (modal) with the action's texts (string table keys) and images.
	/// </summary>
	public void ShowRankUpAction(GameModeWorldMap.RankUpAction action)
	{
		ShowWindow(true);
		
		m_headerLabel.Text = GetText(action.m_headerString);
		m_body1Label.Text = GetText(action.m_body1String);
		m_body2Label.Text = GetText(action.m_body2String);
		
		ShowImage(m_imageSprite, action.m_imageAnimationName, action.m_imageAnimationFrame);
		ShowImage(m_imageSprite2, action.m_imageAnimationName2, action.m_imageAnimationFrame2);
	}
	#endregion
	
	/// <summary>
	/// Keys start with "STR", as the labels' own texts do; anything else shows as it is.
	/// </summary>
	static string GetText(string text)
	{
		return text.StartsWith("STR") ? TextManager.Instance.GetText(text) : text;
	}
	
	/// <summary>
	/// A frame below 0 leaves the image out.
	/// </summary>
	static void ShowImage(PackedSprite sprite, string animationName, int frame)
	{
		if (frame < 0)
		{
			sprite.gameObject.SetActiveRecursively(false);
			return;
		}
		
		sprite.PlayAnim(animationName, frame);
		sprite.PauseAnim();
	}
	
	void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == m_okButton)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			CloseWindow();
		}
	}
}
