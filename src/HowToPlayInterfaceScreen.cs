/*
 * Drives the how-to-play pages in one of two modes, picked once in Awake from the platform type.
 * On non-iOS platforms, tab buttons pick a TabGroup and arrow buttons step through its pages. Each
 * step slides the old page out to the left and the new one in from the right. On the two iOS
 * platform types, the first page of every group sits in a horizontal row that the mouse or touch
 * drags, and the row snaps to the nearest group on release. Update dispatches to the active mode;
 * m_currentPageNumber holds the page index in tab mode but the group index in swipe mode.
 */
using System;
using UnityEngine;

public class HowToPlayInterfaceScreen : Base
{
    /// <summary>
    /// One tab: its button and the ordered pages it steps through; swipe mode uses only m_pages[0]
    /// and that page's parent, which acts as the group's column.
    /// </summary>
    [Serializable]
    public class TabGroup
    {
        public UIButton m_tabButton = null;
        public GameObject[] m_pages = null;

        ~TabGroup()
        {
            m_pages = null;
        }
    }
    
    public AudioClip m_pageFlipAudioClip = null;
    public UIButton m_backButton = null;
    public UIButton m_leftArrowButton = null;
    public UIButton m_rightArrowButton = null;
    public UIButton m_tutorialButton = null;
    public TabGroup[] m_tabGroups = null;
    public PackedSprite m_pageSprite = null;
    public UIButton m_iphoneTutorialButton = null;
    public GameObject m_scrollContainer = null;
    /// <summary>
    /// Horizontal distance between group columns in swipe mode, and also the unit for turning a
    /// scroll offset into a group index.
    /// </summary>
    public float m_pageSpacing = 150.0f;
    
    private TabGroup m_currentTabGroup = null;
    private GameObject m_currentPage = null;
    private int m_currentPageNumber = 0;
    private bool m_iphoneSwipePagesEnabled = false;
    
    public override void Awake()
    {
        base.Awake();
        
        m_currentTabGroup = null;
        m_currentPage = null;
        // -1 matches no group, so in swipe mode the first UpdateScrolling sees a change to group 0
        // and sets the page sprite.
        m_currentPageNumber = -1;
        
        m_backButton.SetInputDelegate(ButtonInputDelegate);
        m_leftArrowButton.SetInputDelegate(ButtonInputDelegate);
        m_rightArrowButton.SetInputDelegate(ButtonInputDelegate);
        m_tutorialButton.SetInputDelegate(ButtonInputDelegate);
        m_iphoneTutorialButton.SetInputDelegate(ButtonInputDelegate);
        // Captured before any scrolling so UpdateScrolling can place the container at this rest
        // position plus the scroll offset.
        m_defaultScrollContainerPos = m_scrollContainer.transform.localPosition;
        
        // Every page starts hidden; each mode then activates only what it shows.
        foreach (TabGroup tabGroup in m_tabGroups)
        {
            tabGroup.m_tabButton.SetInputDelegate(ButtonInputDelegate);
            
            foreach (GameObject page in tabGroup.m_pages)
            {
                page.SetActiveRecursively(false);
            }
        }

        InterfaceManager.Instance.AddGameObject(gameObject);
        InterfaceManager.Instance.PushFocus(gameObject);
        
        // Arrows start disabled, fully transparent and inactive, so the first ShowPage can fade in
        // only the ones that apply; EnableButton skips any button whose enabled flag already
        // matches.
        m_leftArrowButton.controlIsEnabled = false;
        m_leftArrowButton.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
        m_leftArrowButton.gameObject.SetActiveRecursively(false);
        m_rightArrowButton.controlIsEnabled = false;
        m_rightArrowButton.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
        m_rightArrowButton.gameObject.SetActiveRecursively(false);
        
        m_iphoneSwipePagesEnabled = false;
        Platform.PlatformType platformType = Platform.GetPlatformType();
        // Only the two iOS platform types get swipe paging; every other type uses tabs and arrows.
        if (platformType == Platform.PlatformType.iOS_480x320 ||
            platformType == Platform.PlatformType.iOS_960x640)
        {
            m_iphoneSwipePagesEnabled = true;
        }
        
        if (m_iphoneSwipePagesEnabled == false)
        {
            // The page indicator sprite and the second tutorial button belong to swipe mode.
            m_pageSprite.gameObject.SetActiveRecursively(false);
            m_iphoneTutorialButton.gameObject.SetActiveRecursively(false);
        }
        
        if (m_iphoneSwipePagesEnabled == false)
        {
            // Tab mode opens on the first group's first page, and that ShowPage call also sets the
            // first arrow states.
            SetCurrentTabGroup(m_tabGroups[0]);
            ShowPage(0);
        }
        else
        {
            // Each group's first-page parent becomes a column at x = index * m_pageSpacing; with
            // spacing 150 and three groups that gives 0, 150 and 300.
            float xPos = 0.0f;
            foreach (TabGroup tabGroup in m_tabGroups)
            {
                tabGroup.m_pages[0].transform.parent.transform.localPosition = new Vector3(xPos, 0.0f, 0.0f);
                tabGroup.m_pages[0].gameObject.SetActiveRecursively(true);
                xPos += m_pageSpacing;
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
	
        m_pageFlipAudioClip = null;
        m_backButton = null;
        m_leftArrowButton = null;
        m_rightArrowButton = null;
        m_tutorialButton = null;
        m_tabGroups = null;
        m_iphoneTutorialButton = null;
        m_currentTabGroup = null;
        m_currentPage = null;
    }

    public override void Start()
    {
        base.Start();
    }
    
    public void Update()
    {
        if (m_iphoneSwipePagesEnabled == false)
        {
            UpdateNormal();
        }
        else
        {
            UpdateSwipeEnabled();
        }
    }
    
    private void UpdateNormal()
    {
        if (m_currentTabGroup != null)
        {
            // Reapplied every frame so the selected tab keeps the down state and stays disabled.
            m_currentTabGroup.m_tabButton.controlIsEnabled = false;
            m_currentTabGroup.m_tabButton.SetState(UIButton.BUTTON_STATE.BUTTON_STATE_DOWN);
        }
    }
    
    private void UpdateSwipeEnabled()
    {
        // m_leftMouseDown turns raw button events into one press and one release per drag; mouse
        // movement and scrolling still update every frame, whether or not the button is held.
        if (m_leftMouseDown == false &&
            Input.GetMouseButtonDown(0))
        {
            m_leftMouseDown = true;
            MousePressed(0);
        }
        else if (m_leftMouseDown == true &&
                 Input.GetMouseButtonUp(0))
        {
            m_leftMouseDown = false;
            MouseReleased(0);
        }
        
        MouseMoved();
        
        UpdateScrolling();
    }

    private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
    {
        // Only taps are acted on; other pointer events are ignored.
        if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (pointerInfo.targetObj == m_backButton)
            {
                AudioManager.Instance.PlayDefaultButtonClick();
                        
                ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.Frontend);
            }
            else if (pointerInfo.targetObj == m_tutorialButton ||
                     pointerInfo.targetObj == m_iphoneTutorialButton)
            {
                AudioManager.Instance.PlayDefaultButtonClick();
                
                // The cast needs the current screen to be a HowToPlayScreen, whose root holds the
                // dialog that asks whether to play the tutorial.
                Game.LoadedTutorialFromHowToPlay = true;
                Game.CurrentLocation = Global.LocationType.Location1;
                ((HowToPlayScreen) ScreenManager.Instance.CurrentScreen).HowToPlayRoot.m_playTutorialYesNoDialog.ShowWindow(true);
            }
            else if (pointerInfo.targetObj == m_leftArrowButton)
            {
                // The flip sound plays even on the first page, where the move itself is skipped.
                AudioManager.Instance.Play(m_pageFlipAudioClip, transform);
                
                if (m_currentPageNumber > 0)
                {
                    ShowPage(m_currentPageNumber-1);
                }
            }
            else if (pointerInfo.targetObj == m_rightArrowButton)
            {
                AudioManager.Instance.Play(m_pageFlipAudioClip, transform);
                
                // Relies on m_currentTabGroup having been set by SetCurrentTabGroup.
                if (m_currentPageNumber < m_currentTabGroup.m_pages.Length-1)
                {
                    ShowPage(m_currentPageNumber+1);
                }
            }
            else
            {
                // Any other target is matched against the tab buttons, and the matching group
                // opens at its first page.
                foreach (TabGroup tabGroup in m_tabGroups)
                {
                    if (pointerInfo.targetObj == tabGroup.m_tabButton)
                    {
                        AudioManager.Instance.Play(m_pageFlipAudioClip, transform);
                        
                        SetCurrentTabGroup(tabGroup);
                        ShowPage(0);
                        break;
                    }
                }
            }
        }
    }
    
    private void EnableButton(UIButton button, bool value, bool snap)
    {
        // Returns early when the flag already matches, so repeated calls from ShowPage don't
        // restart a fade.
        if (value == button.controlIsEnabled)
        {
            return;
        }

        if (value == true)
        {
            button.controlIsEnabled = true;
            button.gameObject.SetActiveRecursively(true);
            
            // snap sets the colour at once; otherwise iTween fades the alpha over 0.25 s and keeps
            // the 0.5 grey.
            if (snap == true)
            {
                button.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            }
            else
            {
                
                iTween.ColorTo(button.gameObject, iTween.Hash(
                    "r", 0.5f,
                    "g", 0.5f,
                    "b", 0.5f,
                    "a", 1.0f,
                    "time", 0.25f
                ));
            }
        }
        else
        {
            // Input is cut off at once, before the fade ends. The fade-out asks for HideGameObject
            // on this object, with the button as its parameter, when the tween completes.
            button.controlIsEnabled = false;
            
            if (snap == true)
            {
                button.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
            }
            else
            {
                iTween.ColorTo(button.gameObject, iTween.Hash(
                    "r", 0.5f,
                    "g", 0.5f,
                    "b", 0.5f,
                    "a", 0.0f,
                    "time", 0.25f,
                    "oncomplete", "HideGameObject",
                    "oncompletetarget", gameObject,
                    "oncompleteparams", button.gameObject
                ));
            }
        }
    }

    private void SetCurrentTabGroup(TabGroup tabGroup)
    {
        // Restores the old tab to a normal, tappable button before pressing down the new one;
        // passing null just clears the selection.
        if (m_currentTabGroup != null)
        {
            m_currentTabGroup.m_tabButton.controlIsEnabled = true;
            m_currentTabGroup.m_tabButton.SetState(UIButton.BUTTON_STATE.BUTTON_STATE_NORMAL);
        }
            
        m_currentTabGroup = tabGroup;

        if (m_currentTabGroup != null)
        {
            m_currentTabGroup.m_tabButton.controlIsEnabled = false;
            m_currentTabGroup.m_tabButton.SetState(UIButton.BUTTON_STATE.BUTTON_STATE_DOWN);
        }
    }
    
    private void ShowPage(int pageNumber)
    {
        if (m_currentPage != null)
        {
            // The outgoing page slides to x = -Screen.width over 0.5 s, and HideGameObject is
            // requested on completion with that page as parameter. The reference is dropped right
            // away so the new page can replace it.
            Vector3 dest = new Vector3(-UnityEngine.Screen.width, 0.0f, 0.0f);
            iTween.MoveTo(m_currentPage.gameObject, iTween.Hash(
                "x", dest.x,
                "y", dest.y,
                "z", dest.z,
                "islocal", true,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeInOutCubic,
                "oncomplete", "HideGameObject",
                "oncompletetarget", gameObject,
                "oncompleteparams", m_currentPage.gameObject
            ));
            
            m_currentPage = null;
        }

        m_currentPageNumber = pageNumber;
        // pageNumber is not range-checked here; callers keep it between 0 and the group's page
        // count minus one.
        m_currentPage = m_currentTabGroup.m_pages[m_currentPageNumber];
        
        // The new page starts one screen width to the right and slides to local x 0.
        Vector3 source = new Vector3(UnityEngine.Screen.width, 0.0f, 0.0f);
        
        m_currentPage.SetActiveRecursively(true);
        m_currentPage.transform.localPosition = source;
        
        // Stops any tween still running on this page, such as a slide-out from an earlier flip, so
        // it doesn't fight the slide-in.
        iTween.Stop(m_currentPage);
        
        iTween.MoveTo(m_currentPage.gameObject, iTween.Hash(
            "x", 0.0f,
            "y", 0.0f,
            "z", 0.0f,
            "islocal", true,
            "time", 0.5f,
            "easetype", iTween.EaseType.easeInOutCubic
        ));
        
        // The left arrow is live past page 0 and the right arrow before the last page; with 3
        // pages, page 0 shows only the right arrow and page 2 only the left one.
        EnableButton(m_leftArrowButton, m_currentPageNumber > 0, false);
        EnableButton(m_rightArrowButton, m_currentPageNumber < m_currentTabGroup.m_pages.Length-1, false);
    }
    
    /// <summary>
    /// Swipe state: the current offset of the row, the mouse position and offset where the press
    /// began, the offset being eased toward, and the group where the press started.
    /// </summary>
    private Vector3 m_containerScrollOffset = new Vector3();
    private Vector3 m_touchPressedInScrollWindowPosition = new Vector3();
    private Vector3 m_touchPressedInScrollWindowOffset = new Vector3();
    private Vector3 m_containerScrollTargetOffset = new Vector3();
    private Vector3 m_defaultScrollContainerPos = new Vector3();
    private bool m_touchPressedInScrollWindow = false;
    private int m_touchBeganPage = 0;
    /// <summary>
    /// Velocity carried between frames by Vector3.SmoothDamp.
    /// </summary>
    private Vector3 m_containerScrollVelocity = new Vector3();
    private bool m_leftMouseDown = false;

    private void MousePressed(int button)
    {
        // Presses over a UI control or while input is blocked don't start a drag, so buttons stay
        // tappable in swipe mode.
        if (UIManager.instance.MouseOverUIControl == true)
        {
            return;
        }
            
        if (UIManager.instance.blockInput == true)
        {
            return;
        }
            
        if (button == 0)
        {
            m_touchPressedInScrollWindowPosition = Input.mousePosition;
            m_touchPressedInScrollWindowOffset = m_containerScrollOffset;
            m_touchPressedInScrollWindow = true;
            
            // Rounds the target to the nearest group. With spacing 150 and target x -200, (200 +
            // 75) / 150 = 1.83, which truncates to group 1, so the target snaps to -150.
            float offset = (m_pageSpacing * 0.5f);
            int newPage = (int)(((-m_containerScrollTargetOffset.x) + offset)/m_pageSpacing);
            if (newPage < 0)
            {
                newPage = 0;
            }
            if (newPage > m_tabGroups.Length-1)
            {
                newPage = m_tabGroups.Length-1;
            }
            
            m_containerScrollTargetOffset.x = -(newPage*m_pageSpacing);
            // Remembered so the release moves at most one group from where the drag began.
            m_touchBeganPage = newPage;
        }
    }

    private void MouseReleased(int button)
    {
        if (button == 0 && m_touchPressedInScrollWindow == true)
        {
            m_touchPressedInScrollWindow = false;
            
            int newPage = m_touchBeganPage;
            // A drag of more than 20 units from the offset at press moves one group: rightward
            // drags (target x increased) go back, leftward ones go forward. Shorter drags snap
            // back to the start group.
            if (Vector3.Distance(m_touchPressedInScrollWindowOffset, m_containerScrollTargetOffset) > 20)
            {
                //Move By 1
                if (m_touchPressedInScrollWindowOffset.x < m_containerScrollTargetOffset.x)
                {
                    newPage = m_touchBeganPage-1;
                }
                else
                {
                    newPage = m_touchBeganPage+1;
                }
            }
            
            if (newPage < 0)
            {
                newPage = 0;
            }
            if (newPage > m_tabGroups.Length-1)
            {
                newPage = m_tabGroups.Length-1;
            }
            
            m_containerScrollTargetOffset.x = -(newPage*m_pageSpacing);
            
            // The flip sound plays only when the group actually changes after clamping.
            if (newPage != m_touchBeganPage)
            {
                AudioManager.Instance.Play(m_pageFlipAudioClip, transform);
            }
        }
    }

    private void MouseMoved()
    {
        if (m_touchPressedInScrollWindow == true)
        {
            // The row follows the mouse's horizontal travel since the press, truncated to whole
            // units and kept between -(group count - 1) * spacing and 0.
            Vector3 mouseDif = Input.mousePosition - m_touchPressedInScrollWindowPosition;
         
            m_containerScrollTargetOffset.x = m_touchPressedInScrollWindowOffset.x + mouseDif.x;
            m_containerScrollTargetOffset.x = (int)m_containerScrollTargetOffset.x;
            
            if (m_containerScrollTargetOffset.x < -(m_pageSpacing * (m_tabGroups.Length-1)))
            {
                m_containerScrollTargetOffset.x = -(m_pageSpacing * (m_tabGroups.Length-1));
            }
            
            if (m_containerScrollTargetOffset.x > 0.0f)
            {
                m_containerScrollTargetOffset.x = 0.0f;
            }
        }
    }

    private void UpdateScrolling()
    {
        // Both the target and the current offset are held in the range -(group count - 1) *
        // spacing to 0.
        if (m_containerScrollTargetOffset.x < -(m_pageSpacing * (m_tabGroups.Length-1)))
        {
            m_containerScrollTargetOffset.x = -(m_pageSpacing * (m_tabGroups.Length-1));
        }
        if (m_containerScrollTargetOffset.x > 0.0f)
        {
            m_containerScrollTargetOffset.x = 0.0f;
        }
        
        // While the button is held, a 0.01 s smoothing time makes the row track the pointer almost
        // exactly; after release, 0.3 s eases it into the snapped position.
        if (m_leftMouseDown == true)
        {
            m_containerScrollOffset = Vector3.SmoothDamp(m_containerScrollOffset, m_containerScrollTargetOffset, ref m_containerScrollVelocity, 0.01f);
        }
        else
        {
            m_containerScrollOffset = Vector3.SmoothDamp(m_containerScrollOffset, m_containerScrollTargetOffset, ref m_containerScrollVelocity, 0.3f);
        }
        
        if (m_containerScrollOffset.x < -(m_pageSpacing * (m_tabGroups.Length-1)))
        {
            m_containerScrollOffset.x = -(m_pageSpacing * (m_tabGroups.Length-1));
        }
        
        if (m_containerScrollOffset.x > 0.0f)
        {
            m_containerScrollOffset.x = 0.0f;
        }

        Vector3 oldPos = m_scrollContainer.transform.localPosition;
        Vector3 newPos = m_defaultScrollContainerPos + m_containerScrollOffset;

        // Positions and column visibility change only when the container has moved.
        if (oldPos != newPos)
        {
            m_scrollContainer.transform.localPosition = newPos;
        
            for (int i = 0; i < m_tabGroups.Length; i++)
            {
                GameObject container = m_tabGroups[i].m_pages[0].transform.parent.gameObject;
            
                Vector3 columnPosition = container.transform.localPosition + newPos;
                // A column more than one spacing beyond 512 units on either side is deactivated,
                // and one coming back into range is reactivated.
                if (columnPosition.x + m_pageSpacing < -512.0f || columnPosition.x - m_pageSpacing > 512.0f)
                {
                    if (container.gameObject.active == true)
                    {
                        container.gameObject.SetActiveRecursively(false);
                    }
                }
                else
                {
                    if (container.gameObject.active == false)
                    {
                        // Only the group's first page shows, as when swipe mode starts.
                        container.gameObject.SetActiveRecursively(true);
                        for (int j = 1; j < m_tabGroups[i].m_pages.Length; j++)
                        {
                            m_tabGroups[i].m_pages[j].SetActiveRecursively(false);
                        }
                    }
                }
            }
        }
        
        // Same rounding as MousePressed but on the current offset: with spacing 150 and offset
        // -80, (80 + 75) / 150 = 1.03, which gives group 1.
        int newPageNumber = (int)(((-m_containerScrollOffset.x) + (m_pageSpacing * 0.5f))/m_pageSpacing);
        
        if (newPageNumber < 0)
        {
            newPageNumber = 0;
        }
        if (newPageNumber > m_tabGroups.Length-1)
        {
            newPageNumber = m_tabGroups.Length-1;
        }
        
        // PlayAnim with the group index followed by PauseAnim keeps the page sprite on that state
        // until the group changes.
        if (m_currentPageNumber != newPageNumber)
        {
            m_currentPageNumber = newPageNumber;
            m_pageSprite.PlayAnim(0, m_currentPageNumber);
            m_pageSprite.PauseAnim();
        }
    }
}
