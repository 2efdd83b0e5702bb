/*
 * Runs a calendar puzzle: each showing lays out the next calendar in rotation on a 7-by-5 grid,
 * using pooled sprites. Blocked entries are marked in a boolean grid, vacation spans are recorded,
 * and conflict entries become draggable objects. While the game is playing, Update raycasts to
 * track hover and turns mouse press and release into the start and stop of a drag. MouseMoved
 * moves the dragged conflict one cell per step toward the pointer, and only into cells that are on
 * the grid, not blocked and not taken by another conflict. On release a short tween snaps the
 * conflict to its cell. When the tween completes, the confirm button appears, and if no conflict
 * overlaps any vacation span the game confirms itself with a Like result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MicroGameDate : MicroGame
{
    /// <summary>
    /// Conflict entries become draggable conflicts. Blocked entries mark grid cells as impassable.
    /// Vacation entries are recorded as spans that no conflict may overlap when the game is
    /// confirmed. Blocked and Vacation entries share the item sprite pool and differ only by
    /// animation index, 0 or 1.
    /// </summary>
    public enum EntryType
    {
        Blocked,
        Conflict,
        Vacation
    }

    [Serializable]
    public class CalendarEntryInfo
    {
        /// <summary>
        /// Grid column (x) of the entry's leftmost cell. The row comes from which week array holds
        /// the entry.
        /// </summary>
        public int m_day;
        /// <summary>
        /// The span extends rightward from m_day. For Blocked entries, m_day + m_length must not
        /// exceed 7, because every covered cell is written into m_gridState.
        /// </summary>
        public int m_length;    // How many days this event spans across
        public EntryType m_type;
    }

    [Serializable]
    public class CalendarInfo
    {
        /// <summary>
        /// The five arrays map in order to grid rows 0 to 4. SetupCalendarItems walks each with
        /// foreach, so each may be empty but must not be null.
        /// </summary>
        public CalendarEntryInfo[] m_week1;
        public CalendarEntryInfo[] m_week2;
        public CalendarEntryInfo[] m_week3;
        public CalendarEntryInfo[] m_week4;
        public CalendarEntryInfo[] m_week5;

        ~CalendarInfo()
        {
            m_week1 = null;
            m_week2 = null;
            m_week3 = null;
            m_week4 = null;
            m_week5 = null;
        }
    }

    /// <summary>
    /// One cell's size. Sprite widths, collider sizes and grid positions are all multiples of it.
    /// </summary>
    private const float GRID_CELL_WIDTH_IN_PIXELS = 56.0f;

    /// <summary>
    /// Calendars are used in turn, selected by a counter stored in the player profile.
    /// </summary>
    public CalendarInfo[]   m_calendarInfo;
    public PackedSprite     m_calendarItemSprite;
    public PackedSprite     m_calendarConflictSprite;

    public AudioClip        m_pickUpConflictAudioClip;
    public AudioClip        m_dropConflictAudioClip;

    /// <summary>
    /// The pools only grow. SetupCalendarItems reuses existing entries by index and hides the
    /// surplus.
    /// </summary>
    private List<PackedSprite>          m_calendarItems;
    private List<MicroGameDateConflict> m_calendarConflicts;

    /// <summary>
    /// Conflicts placed for the current calendar. Used for the collision checks and the win test,
    /// and cleared on each setup.
    /// </summary>
    private List<MicroGameDateConflict> m_activeConflicts;
    private List<VacationItem> m_activeVacationItems;

    private GameObject  m_mouseOverGameObject;
    private bool        m_leftMouseDown;

    /// <summary>
    /// True for cells covered by a Blocked entry, indexed [day, week].
    /// </summary>
    private bool[,]     m_gridState; // [7, 5]

    private MicroGameDateConflict m_draggingConflict;
    /// <summary>
    /// Added to the pointer position while dragging, so the conflict keeps the point where it was
    /// grabbed instead of jumping its origin to the pointer.
    /// </summary>
    private Vector3 m_draggingConflictOffset;
    /// <summary>
    /// Stays Moving while the snap tween runs. StartDraggingConflict refuses new drags until
    /// ConflictFinishedMoving resets it to Static.
    /// </summary>
    private DraggingConflictState m_draggingConflictState;

    /// <summary>
    /// Local position of the dragged conflict's current cell. MoveInDirection measures the pointer
    /// against it to decide whether to step.
    /// </summary>
    private Vector3 m_draggingConflictStaticPosition;

    /// <summary>
    /// A vacation span's row, leftmost column and length, kept for the overlap test in
    /// AllConflictsCleared.
    /// </summary>
    private class VacationItem
    {
        public int  m_gridX;
        public int  m_gridY;
        public int  m_length;
    }

    public enum DraggingConflictState
    {
        Static,
        Moving,
    }

    private string m_defaultHeaderString;

    public override void Awake()
    {
        base.Awake();

        ProfileManager.PlayerProfile profile = ProfileManager.Instance.CurrentPlayerProfile;
		// The tutorial is shown in the career tutorial mode, or whenever this profile has not yet
		// seen the date tutorial.
		if ((Game.GameModeType == Global.GameModeType.CareerTutorial) || (!profile.GetHasSeenTutorial(Global.TutorialType.MicroGameDate)))
		{
			m_tutorialActive = true;
		}

        m_defaultHeaderString = TextManager.Instance.GetText("STR_HEADER_DATE_01");

        m_calendarItems = new List<PackedSprite>();
        m_calendarConflicts = new List<MicroGameDateConflict>();
        m_gridState = new bool[7, 5];
        m_activeConflicts = new List<MicroGameDateConflict>();
        m_activeVacationItems = new List<VacationItem>();

        m_confirmButton.SetInputDelegate(ButtonInputDelegate);

        m_mouseOverGameObject = null;
        m_leftMouseDown = false;

        m_draggingConflict = null;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        m_calendarInfo = null;
        m_calendarItemSprite = null;
        m_calendarConflictSprite = null;
        m_calendarItems = null;
        m_calendarConflicts = null;
        m_activeConflicts = null;
        m_activeVacationItems = null;
        m_mouseOverGameObject = null;
        m_gridState = null;
        m_draggingConflict = null;
        m_defaultHeaderString = null;
    }

    public override void ShowMicroGame(Station station, Customer customer)
    {
        base.ShowMicroGame(station, customer);
        
        m_mouseOverGameObject = null;
        m_leftMouseDown = false;

        m_draggingConflict = null;

        ProfileManager.PlayerProfile profile = ProfileManager.Instance.CurrentPlayerProfile;

        // m_calendarInfo must not be empty, or the modulo divides by zero. For example, a counter
        // of 7 with 3 calendars gives index 1. The increment then makes the next showing use the
        // following calendar.
        int calendarIndex = profile.m_microGameDateCalender % m_calendarInfo.Length;
        profile.m_microGameDateCalender++;

        SetupCalendarItems(m_calendarInfo[calendarIndex]);

        // Hidden until a conflict drop finishes; ConflictFinishedMoving shows it again.
        m_confirmButton.gameObject.SetActiveRecursively(false);

        m_headerLabel.Text = m_defaultHeaderString;

        if (m_tutorialActive)
        {
            ShowTutorialWindow(m_tutorialInfoPanels[0]);
        }
        else
        {
            m_tutorialRoot.gameObject.SetActiveRecursively(false);
        }

    }

    private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
    {
        // Only a tap on the confirm button counts; other pointer events and targets are ignored.
        if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP && pointerInfo.targetObj == m_confirmButton)
        {
            ConfirmButtonPressed();
        }
    }

    public void ConfirmButtonPressed()
    {
        AudioManager.Instance.PlayDefaultButtonClick();
        m_confirmButton.gameObject.SetActiveRecursively(false);

        // The result depends only on vacation overlap at the moment of pressing, so confirming
        // without moving anything can still succeed.
        if (AllConflictsCleared())
        {
            m_finalResult = Customer.EmotionType.Like;
            m_headerLabel.Text = TextManager.Instance.GetText("STR_HEADER_DATE_GOOD");
        }
        else
        {
            m_finalResult = Customer.EmotionType.Dislike;
            m_headerLabel.Text = TextManager.Instance.GetText("STR_HEADER_DATE_BAD");
        }

        // Marks the tutorial as seen, so Awake will not turn it on again outside the career
        // tutorial mode.
        if (m_tutorialActive && m_tutorialRoot != null)
        {
            ProfileManager.PlayerProfile profile = ProfileManager.Instance.CurrentPlayerProfile;
            profile.SetHasSeenTutorial(Global.TutorialType.MicroGameDate, true);

            m_tutorialRoot.gameObject.SetActiveRecursively(false);
            m_tutorialActive = false;
        }

        // The window is closed first, then the result effect starts with the stored emotion.
        CloseMicroGame();
        StartMicroGameEffect(m_finalResult);
    }

    /// <summary>
    /// Builds the board from one calendar. Objects are pooled: the pools only grow, and surplus
    /// entries are hidden, so both passes must walk the weeks in the same order for the item and
    /// conflict indices to line up with the counts.
    /// </summary>
    public void SetupCalendarItems(CalendarInfo calendarInfo)
    {
        // Reset the grid state
        for (int x = 0; x < m_gridState.GetLength(0); x++)
        {
            for (int y = 0; y < m_gridState.GetLength(1); y++)
            {
                m_gridState[x, y] = false;
            }
        }

        m_activeConflicts.Clear();
        m_activeVacationItems.Clear();

        // Count the number of calendar items and conflict items we need
        CalendarEntryInfo[] weekEntries = null;
        int numCalendarEntries = 0;
        int numConflictEntries = 0;
        // The loop index i is the week and becomes the grid row. The default label shares case 0,
        // but i stays within 0 to 4.
        for (int i = 0; i < 5; i++)
        {
            switch (i)
            {
            default:
            case 0:
                weekEntries = calendarInfo.m_week1;
                break;
            case 1:
                weekEntries = calendarInfo.m_week2;
                break;
            case 2:
                weekEntries = calendarInfo.m_week3;
                break;
            case 3:
                weekEntries = calendarInfo.m_week4;
                break;
            case 4:
                weekEntries = calendarInfo.m_week5;
                break;
            }

            // Only the type is counted here. A null week array would throw at this foreach.
            foreach (CalendarEntryInfo entryInfo in weekEntries)
            {
                if (entryInfo.m_type == EntryType.Conflict)
                {
                    numConflictEntries++;
                }
                else
                {
                    numCalendarEntries++;
                }
            }
        }

        // Make sure we have an object for each calendar and conflict item
        // Creates only the objects beyond the current pool size, so replaying reuses earlier
        // instances.
        for (int i = m_calendarItems.Count; i < numCalendarEntries; i++)
        {
            // A clone of the template sprite, parented to this transform so that grid positions
            // set later are relative to the game.
            GameObject newItem = (GameObject)GameObject.Instantiate(m_calendarItemSprite.gameObject);
            PackedSprite newItemSprite = newItem.GetComponent<PackedSprite>();
            newItemSprite.gameObject.transform.parent = this.transform;
            m_calendarItems.Add(newItemSprite);
        }
        for (int i = m_calendarConflicts.Count; i < numConflictEntries; i++)
        {
            GameObject newConflictItem = (GameObject)GameObject.Instantiate(m_calendarConflictSprite.gameObject);
            newConflictItem.transform.parent = this.transform;
            // The collider lets the hover raycast in Update hit the conflict. Its size is set per
            // entry in SetupCalendarConflict.
            newConflictItem.AddComponent(typeof(BoxCollider));
            MicroGameDateConflict newConflict = (MicroGameDateConflict)newConflictItem.AddComponent(typeof(MicroGameDateConflict));
            newConflict.m_sprite = newConflictItem.GetComponent<PackedSprite>();

            // Layer 15 matches the mask 32768 (1 << 15) that Update passes to Pick, so only
            // objects on this layer are hovered.
            newConflictItem.layer = 15; // Ui layer

            m_calendarConflicts.Add(newConflict);
        }

        // Setup these calendar and conflict items
        int itemIndex = 0;
        int conflictIndex = 0;
        for (int i = 0; i < 5; i++)
        {
            switch (i)
            {
            default:
            case 0:
                weekEntries = calendarInfo.m_week1;
                break;
            case 1:
                weekEntries = calendarInfo.m_week2;
                break;
            case 2:
                weekEntries = calendarInfo.m_week3;
                break;
            case 3:
                weekEntries = calendarInfo.m_week4;
                break;
            case 4:
                weekEntries = calendarInfo.m_week5;
                break;
            }

            // Same week order as the counting pass, so the two indices never exceed the pool sizes
            // just ensured.
            foreach (CalendarEntryInfo entryInfo in weekEntries)
            {
                if (entryInfo.m_type == EntryType.Conflict)
                {
                    // The week index i is passed as the grid row.
                    SetupCalendarConflict(m_calendarConflicts[conflictIndex], entryInfo.m_day, i, entryInfo.m_length);
                    conflictIndex++;
                }
                else
                {
                    SetupCalendarItem(m_calendarItems[itemIndex], entryInfo.m_day, i, entryInfo.m_length, entryInfo.m_type);
                    itemIndex++;
                }
            }
        }

        /// Hide any unused calendar or conflict items
        /// We're assuming that these objects are at the end of the list
        for (int i = itemIndex; i < m_calendarItems.Count; i++)
        {
            if (m_calendarItems[i].gameObject.active)
            {
                m_calendarItems[i].gameObject.SetActiveRecursively(false);
            }
        }
        for (int i = conflictIndex; i < m_calendarConflicts.Count; i++)
        {
            if (m_calendarConflicts[i].gameObject.active)
            {
                m_calendarConflicts[i].gameObject.SetActiveRecursively(false);
            }
        }

        // Hide the two base objects
        m_calendarItemSprite.gameObject.SetActiveRecursively(false);
        m_calendarConflictSprite.gameObject.SetActiveRecursively(false);
    }

    private void SetupCalendarItem(PackedSprite item, int day, int week, int length, EntryType entryType)
    {
        // Width covers the whole span. For example, length 3 gives 168 pixels.
        float width = MicroGameDate.GRID_CELL_WIDTH_IN_PIXELS * length;
        float height = MicroGameDate.GRID_CELL_WIDTH_IN_PIXELS;

        int animIndex = 0;
        switch (entryType)
        {
        case EntryType.Blocked:
            animIndex = 0;
            for (int i = 0; i < length; i++)
            {
                // Marks every covered cell. CanMoveToThisLocation reads these cells, so no
                // conflict can step onto them.
                m_gridState[day + i, week] = true;
            }
            break;
        case EntryType.Vacation:
            animIndex = 1;
            VacationItem vacationItem = new VacationItem();
            vacationItem.m_gridX = day;
            vacationItem.m_gridY = week;
            vacationItem.m_length = length;
            m_activeVacationItems.Add(vacationItem);
            break;
        }

        item.gameObject.transform.localPosition = GetGridPosition(day, week);

        // Frame length - 1 selects the artwork for that span length. Pausing right away holds that
        // single frame.
        item.PlayAnim(animIndex, length - 1);
        item.PauseAnim();

        item.SetSize(width, height);
        item.transform.localScale = Vector3.one;

    }

    private void SetupCalendarConflict(MicroGameDateConflict conflict, int day, int week, int length)
    {
        float width = MicroGameDate.GRID_CELL_WIDTH_IN_PIXELS * length;
        float height = MicroGameDate.GRID_CELL_WIDTH_IN_PIXELS;

        int animIndex = 0;

        // The sprite is placed at its cell's grid position before its size is set.
        conflict.m_sprite.gameObject.transform.localPosition = GetGridPosition(day, week);
        conflict.m_sprite.gameObject.transform.localScale = Vector3.one;

        conflict.m_sprite.PlayAnim(animIndex, length - 1);
        conflict.m_sprite.PauseAnim();

        conflict.m_sprite.SetSize(width, height);

        BoxCollider collider = conflict.gameObject.GetComponent<BoxCollider>();
        // The box spans the full sprite. A depth of 20 gives the pick ray thickness to hit.
        collider.size = new Vector3(width, height, 20.0f);
        // Offsetting the centre by half the width and minus half the height makes the object's
        // origin the box's top-left corner, with the box extending right and down.
        collider.center = new Vector3(width / 2.0f, -height / 2.0f, 0.0f);

        conflict.m_normalFrame = (length - 1);
        // Highlight frames sit 7 frames after the normal ones. For example, length 2 gives normal
        // frame 1 and highlight frame 8.
        conflict.m_highlightFrame = (length - 1) + 7;
        conflict.m_length = length;

        conflict.m_gridX = day;
        conflict.m_gridY = week;

        // Registering the conflict makes it an obstacle for the others and part of the win test.
        m_activeConflicts.Add(conflict);

    }

    public override void Update()
    {
        base.Update();

        if (m_state == State.PlayingGame)
        {
            // Check the pick every frame to see if we are over any of the Game Objects
            BaseGameScreen gameScreen = (BaseGameScreen)ScreenManager.Instance.CurrentScreen;
            GameObject newMouseOverGameObject = null;
            
            Vector3 mousePosition = Input.mousePosition;
            // While anything is being dragged, hover is frozen, so the grabbed conflict keeps its
            // highlight and gets no exit event mid-drag.
            if (gameScreen.DraggingObject == null)
            {
                RaycastHit[] raycastHits = gameScreen.Pick(Game.Instance.GUICamera, mousePosition, 32768);
                // Hits are ignored while the pointer is over a UI control, so conflicts under
                // buttons are not hovered. Only the first hit is used.
                if (raycastHits.Length > 0 && !UIManager.instance.MouseOverUIControl)
                {
                    newMouseOverGameObject = raycastHits[0].transform.gameObject;
                }

                // Handle the enter/exit events
                if (m_mouseOverGameObject != newMouseOverGameObject)
                {
                    // The exit event for the old object always fires before the enter event for
                    // the new one.
                    if (m_mouseOverGameObject != null)
                    {
                        MouseExitGameObject(m_mouseOverGameObject);
                        m_mouseOverGameObject = null;
                    }

                    m_mouseOverGameObject = newMouseOverGameObject;

                    if (m_mouseOverGameObject != null)
                    {
                        MouseEnterGameObject(m_mouseOverGameObject);
                    }
                }
            }

            // Called every playing frame; it acts only while a conflict is held and settled.
            MouseMoved();

            // Handle the press/release events
            if (!m_leftMouseDown && Input.GetMouseButtonDown(0))
            {
                m_leftMouseDown = true;
                MousePressed(0);
            }
            else if (m_leftMouseDown && Input.GetMouseButtonUp(0))
            {
                m_leftMouseDown = false;
                MouseReleased(0);
            }
        }
    }

    private void MouseEnterGameObject(GameObject hoveredObject)
    {
        MicroGameDateConflict conflict = hoveredObject.GetComponent<MicroGameDateConflict>();
        if (conflict != null)
        {
            // PlayAnim followed by PauseAnim holds the highlight frame. MouseExitGameObject
            // restores the normal frame the same way.
            conflict.m_sprite.PlayAnim(0, conflict.m_highlightFrame);
            conflict.m_sprite.PauseAnim();
        }
    }

    private void MouseExitGameObject(GameObject hoveredObject)
    {
        MicroGameDateConflict conflict = hoveredObject.GetComponent<MicroGameDateConflict>();
        if (conflict != null)
        {
            conflict.m_sprite.PlayAnim(0, conflict.m_normalFrame);
            conflict.m_sprite.PauseAnim();
        }
    }

    private void MousePressed(int button)
    {
        // A drag can start only on the currently hovered object, and only if that object carries a
        // conflict component.
        if (button == 0 && m_mouseOverGameObject != null)
        {
            MicroGameDateConflict conflict = m_mouseOverGameObject.GetComponent<MicroGameDateConflict>();
            if (conflict != null)
            {
                StartDraggingConflict(conflict);
            }
        }
    }

    private void MouseReleased(int button)
    {
        if (button == 0 && m_draggingConflict != null)
        {
            StopDraggingConflict();
        }
    }

    private void MouseMoved()
    {
        // Skipped while the snap tween runs (state Moving), so the tween owns the position until
        // it completes.
        if (m_draggingConflict != null && m_draggingConflictState == DraggingConflictState.Static)
        {
            Vector3 mousePosition = Game.AspectUtility.MousePositionCentered;
            // Turns the centred pointer into this object's local space: first divide by this
            // object's scale, then subtract its position.
            mousePosition.x *= 1.0f / this.transform.localScale.x;
            mousePosition.y *= 1.0f / this.transform.localScale.y;
            mousePosition.x -= this.transform.position.x;
            mousePosition.y -= this.transform.position.y;

            mousePosition += m_draggingConflictOffset;

            // Tries a step along the dominant axis. If that fails, it tries the other axis, so the
            // conflict can slide around an obstacle.
            if (!MoveInDirection(m_draggingConflictStaticPosition, mousePosition, true))
            {
                MoveInDirection(m_draggingConflictStaticPosition, mousePosition, false);
            }

            Vector3 localPosition = GetGridPosition(m_draggingConflict.m_gridX, m_draggingConflict.m_gridY);

            float minX = mousePosition.x;
            float maxX = mousePosition.x;
            float minY = mousePosition.y;
            float maxY = mousePosition.y;

            // If a neighbour cell is unavailable, the sprite is clamped at its current cell on
            // that side. It can trail the pointer only toward cells it could enter.
            if (!CanMoveToThisLocation(m_draggingConflict, m_draggingConflict.m_gridX - 1, m_draggingConflict.m_gridY))
            {
                minX = localPosition.x;
            }
            if (!CanMoveToThisLocation(m_draggingConflict, m_draggingConflict.m_gridX + 1, m_draggingConflict.m_gridY))
            {
                maxX = localPosition.x;
            }
            // Row y + 1 is lower on screen, because GetGridPosition subtracts y. A blocked row
            // below therefore sets the minimum y.
            if (!CanMoveToThisLocation(m_draggingConflict, m_draggingConflict.m_gridX, m_draggingConflict.m_gridY + 1))
            {
                minY = localPosition.y;
            }
            if (!CanMoveToThisLocation(m_draggingConflict, m_draggingConflict.m_gridX, m_draggingConflict.m_gridY - 1))
            {
                maxY = localPosition.y;
            }

            if (mousePosition.x < minX)
            {
                mousePosition.x = minX;
            }
            else if (mousePosition.x > maxX)
            {
                mousePosition.x = maxX;
            }

            if (mousePosition.y < minY)
            {
                mousePosition.y = minY;
            }
            else if (mousePosition.y > maxY)
            {
                mousePosition.y = maxY;
            }
        
            // The sprite follows the clamped pointer freely between cells. Its grid cell changes
            // only inside MoveInDirection.
            m_draggingConflict.gameObject.transform.localPosition = mousePosition;
        }
    }

    private void StartDraggingConflict(MicroGameDateConflict conflict)
    {
        // No drag can start during a snap tween or while another conflict is already held.
        if (m_draggingConflictState != DraggingConflictState.Static)
        {
            return;
        }

        if (m_draggingConflict != null)
        {
            return;
        }

        m_draggingConflict = conflict;
        BaseGameScreen gameScreen = (BaseGameScreen)ScreenManager.Instance.CurrentScreen;
        gameScreen.DraggingObject = m_draggingConflict.transform;

        Vector3 mousePosition = Game.AspectUtility.MousePositionCentered;
        mousePosition.x *= 1.0f / this.transform.localScale.x;
        mousePosition.y *= 1.0f / this.transform.localScale.y;
        mousePosition.x -= this.transform.position.x;
        mousePosition.y -= this.transform.position.y;

        m_draggingConflictOffset = m_draggingConflict.transform.localPosition - mousePosition;
        // Only the x and y offset is kept.
        m_draggingConflictOffset.z = 0.0f;

        m_draggingConflictState = DraggingConflictState.Static;
        // Taken from the conflict's current position, which is its cell position after the
        // previous snap or setup.
        m_draggingConflictStaticPosition = m_draggingConflict.transform.localPosition;

        AudioManager.Instance.Play(m_pickUpConflictAudioClip, this.transform);
    }

    private void StopDraggingConflict()
    {
        if (m_draggingConflict == null)
        {
            return;
        }

        Vector3 newLocalPosition = GetGridPosition(m_draggingConflict.m_gridX, m_draggingConflict.m_gridY);

        // Snaps to the conflict's current cell over 0.05 seconds. On completion, iTween calls
        // ConflictFinishedMoving on this object, passing the conflict.
        iTween.MoveTo(m_draggingConflict.gameObject, iTween.Hash(
            "x", newLocalPosition.x,
            "y", newLocalPosition.y,
            "z", newLocalPosition.z,
            "time", 0.05f,
            "islocal", true,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "ConflictFinishedMoving",
            "oncompletetarget", this.gameObject,
            "oncompleteparams", m_draggingConflict)
        );
        m_draggingConflictState = DraggingConflictState.Moving;

        // The held reference is cleared at once, but the Moving state still blocks new drags until
        // the tween completes.
        m_draggingConflict = null;
        BaseGameScreen gameScreen = (BaseGameScreen)ScreenManager.Instance.CurrentScreen;
        gameScreen.DraggingObject = null;

        AudioManager.Instance.Play(m_dropConflictAudioClip, this.transform);
    }

    private bool IsGridPositionValid(int x, int y)
    {
        // The grid has 7 columns (days) and 5 rows (weeks).
        if (x < 0 || x >= 7)
        {
            return false;
        }
        if (y < 0 || y >= 5)
        {
            return false;
        }
        return true;
    }

    private Vector3 GetGridPosition(int x, int y)
    {
        // Columns run right and rows run down, with the whole grid shifted 50 pixels down. For
        // example, cell (0, 0) gives (-196, 90) and cell (6, 4) gives (140, -134).
        return new Vector3((-3.5f * MicroGameDate.GRID_CELL_WIDTH_IN_PIXELS) + (x * MicroGameDate.GRID_CELL_WIDTH_IN_PIXELS), (2.5f * MicroGameDate.GRID_CELL_WIDTH_IN_PIXELS) - (y * MicroGameDate.GRID_CELL_WIDTH_IN_PIXELS) - 50.0f, 0.0f);
    }

    private bool CanMoveToThisLocation(MicroGameDateConflict conflict, int nextX, int nextY)
    {
        // The offset is applied to every cell of the span, so the entire length is tested at the
        // target.
        int dx = nextX - conflict.m_gridX;
        int dy = nextY - conflict.m_gridY;
        if (!IsGridPositionValid(nextX, nextY))
        {
            return false;
        }
        // Checks the span's last cell. For example, a length-2 conflict at column 5 moving right
        // would end at column 7, so the move is rejected. This check also keeps the m_gridState
        // lookup below in range.
        if (conflict.m_length > 1 && !IsGridPositionValid(conflict.m_gridX + dx + (conflict.m_length - 1), conflict.m_gridY + dy))
        {
            return false;
        }

        for (int i = 0; i < conflict.m_length; i++)
        {
            if (m_gridState[conflict.m_gridX + dx + i, conflict.m_gridY + dy])
            {
                return false;
            }
        }

        // Check the other active conflicts
        foreach (MicroGameDateConflict loopConflict in m_activeConflicts)
        {
            if (loopConflict == conflict)
            {
                continue;
            }

            for (int i = 0; i < conflict.m_length; i++)
            {
                int x = conflict.m_gridX + dx + i;
                int y = conflict.m_gridY + dy;
                if (loopConflict.m_gridY != y)
                {
                    continue;
                }
                if (x < loopConflict.m_gridX)
                {
                    continue;
                }
                if (x > loopConflict.m_gridX + (loopConflict.m_length - 1))
                {
                    continue;
                }
                return false;
            }
        }

        return true;
    }

    public void ConflictFinishedMoving(MicroGameDateConflict conflict)
    {
        // Reached through the tween callback. Resetting the state to Static allows new drags
        // again.
        m_draggingConflictState = DraggingConflictState.Static;

        // The first finished drop reveals the confirm button.
        if (!m_confirmButton.gameObject.active)
        {
            m_confirmButton.gameObject.SetActiveRecursively(true);
        }
        if (AllConflictsCleared())
        {
            // If a drag is in progress, its highlight is removed and it is dropped before the
            // automatic confirm. StopDraggingConflict does nothing when nothing is held.
            if (m_draggingConflict != null)
            {
                MouseExitGameObject(m_draggingConflict.gameObject);
            }
            StopDraggingConflict();
            ConfirmButtonPressed();
        }
    }

    private bool AllConflictsCleared()
    {
        // Fails as soon as any conflict shares a row with a vacation and their column ranges
        // overlap. For example, vacation columns 2 to 4 and a conflict at column 4 of length 2
        // overlap. With no vacations, the check passes.
        foreach (VacationItem vacationItem in m_activeVacationItems)
        {
            foreach (MicroGameDateConflict conflict in m_activeConflicts)
            {
                if (conflict.m_gridY != vacationItem.m_gridY)
                {
                    continue;
                }
                if (conflict.m_gridX + (conflict.m_length - 1) < vacationItem.m_gridX)
                {
                    continue;
                }
                if (conflict.m_gridX > vacationItem.m_gridX + (vacationItem.m_length - 1))
                {
                    continue;
                }

                return false;
            }
        }
        return true;
    }

    private bool MoveInDirection(Vector3 previousPosition, Vector3 newPosition, bool primary)
    {
        // Previous minus new: a positive x means the pointer is left of the cell. A negative y
        // means the pointer is above it, which is row - 1 because rows run downward.
        Vector3 deltaPosition = previousPosition - newPosition;
        
        int nextX;
        int nextY;
        
        // With primary set, the axis with the larger pointer offset is chosen; otherwise the other
        // axis is used. Ties go to the y branch on the primary call and to the x branch on the
        // secondary one.
        if ((primary && Mathf.Abs(deltaPosition.x) > Mathf.Abs(deltaPosition.y)) || (!primary && Mathf.Abs(deltaPosition.y) > Mathf.Abs(deltaPosition.x)))
        {
            if (deltaPosition.x > 0.0f)
            {
                nextX = m_draggingConflict.m_gridX - 1;
                nextY = m_draggingConflict.m_gridY;
            }
            else
            {
                nextX = m_draggingConflict.m_gridX + 1;
                nextY = m_draggingConflict.m_gridY;
            }
        }
        else
        {
            if (deltaPosition.y < 0.0f)
            {
                nextX = m_draggingConflict.m_gridX;
                nextY = m_draggingConflict.m_gridY - 1;
            }
            else
            {
                nextX = m_draggingConflict.m_gridX;
                nextY = m_draggingConflict.m_gridY + 1;
            }
        }

        if (IsGridPositionValid(nextX, nextY))
        {
            Vector3 oldGridPosition = GetGridPosition(m_draggingConflict.m_gridX, m_draggingConflict.m_gridY);
            Vector3 nextGridPosition = GetGridPosition(nextX, nextY);

            // A step happens only when the pointer is nearer the neighbour cell's position than
            // the current one, so each call moves at most one cell.
            if (Vector3.Distance(nextGridPosition, newPosition) < Vector3.Distance(oldGridPosition, newPosition))
            {
                if (CanMoveToThisLocation(m_draggingConflict, nextX, nextY))
                {
                    // Only the grid coordinates and the reference position change here. MouseMoved
                    // places the sprite, and StopDraggingConflict snaps it.
                    m_draggingConflictStaticPosition = nextGridPosition;
                    m_draggingConflict.m_gridX = nextX;
                    m_draggingConflict.m_gridY = nextY;
                    return true;
                }
            }
        }

        return false;
    }
}
