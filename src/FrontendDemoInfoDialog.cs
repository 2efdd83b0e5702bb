/*
 * Shows a dialog that closes itself when its close button is tapped.
 */
using UnityEngine;

public class FrontendDemoInfoDialog : Window
{
	public override void Awake()
	{
		base.Awake();
		this.m_closeButton.SetInputDelegate(new EZInputDelegate(this.ButtonInputDelegate));
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		this.m_closeButton = null;
	}

	private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		// Reacts only to a tap that targets the close button, and other pointer events are
		// ignored.
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == this.m_closeButton)
		{
			this.CloseWindow();
		}
	}

	public UIButton m_closeButton;
}
