/*
 * Runs a credits window that scrolls a container upward. ShowWindow resets the container to
 * m_defaultYPosition and restarts the delay timer. Update then waits m_scrollDelay seconds and
 * moves the container up by m_scrollSpeed units a second, wrapping to m_startYPosition after it
 * passes m_endYPosition. Tapping the continue button closes the window.
 */
using UnityEngine;

public class FrontendCreditsDialog : Window
{
	public override void Awake()
	{
		base.Awake();
		this.m_continueButton.SetInputDelegate(new EZInputDelegate(this.ButtonInputDelegate));
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		this.m_continueButton = null;
		this.m_scrollContainer = null;
	}

	public override void ShowWindow(bool modal)
	{
		base.ShowWindow(modal);
		this.m_iosGroup.gameObject.SetActiveRecursively(false);
		this.m_scrollContainerPosition = new Vector3(0f, this.m_defaultYPosition, 0f);
		this.m_scrollContainer.transform.localPosition = this.m_scrollContainerPosition;
		this.m_scrollDelayTimer = this.m_scrollDelay;
		this.DefaultShowWindowTransition();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
		this.DefaultCloseWindowTransition();
	}

	private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == this.m_continueButton)
		{
			AudioManager.Instance.PlayDefaultButtonClick();
			this.CloseWindow();
		}
	}

	public void Update()
	{
		this.m_scrollDelayTimer -= Time.deltaTime;
		if (this.m_scrollDelayTimer <= 0f)
		{
			// The timer is held at 0, so scrolling continues on every frame after the delay. At a
			// speed of 50 and a deltaTime of 0.02, the container moves 1 unit per frame.
			this.m_scrollDelayTimer = 0f;
			this.m_scrollContainerPosition.y += this.m_scrollSpeed * Time.deltaTime;
		}
		// The wrap check also runs during the delay, so a default Y above m_endYPosition jumps to
		// m_startYPosition straight away.
		if (this.m_scrollContainerPosition.y > this.m_endYPosition)
		{
			this.m_scrollContainerPosition.y = this.m_startYPosition;
		}
		this.m_scrollContainer.transform.localPosition = this.m_scrollContainerPosition;
	}

	public UIButton m_continueButton;

	public GameObject m_scrollContainer;

	public float m_defaultYPosition;

	public float m_startYPosition;

	public float m_endYPosition;

	public float m_scrollSpeed;

	public float m_scrollDelay;

	public GameObject m_pcGroup;

	public GameObject m_iosGroup;

	private float m_scrollDelayTimer;

	private Vector3 m_scrollContainerPosition;
}
