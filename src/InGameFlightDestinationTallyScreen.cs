/*
 * Tallies the passengers sent to each flight destination this session. ShowWindow merges the
 * counts into the player profile, saves it, and builds one hidden seating plan per destination.
 * Update then runs a timed state machine that brings each plan up in turn and fills its seats one
 * by one from the stored count to the new one. After the last plan it unlocks a trophy and reveals
 * the continue button. AddPassengerToFlightDestination feeds the session counts during play, and
 * continue closes the window and loads the world map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InGameFlightDestinationTallyScreen : Window {
    /// <summary>
    /// Per-plan cycle: ShowTicket, ShowingPlane, TallySeats, MovePlaneToDestination, then
    /// ShowTicket for the next plan, until Finished. ShowTicket is the default value as the first
    /// member, so tallying begins as soon as Update runs.
    /// </summary>
    private enum SeatingPlanTallyState
    {
        ShowTicket,
        ShowingPlane,
        TallySeats,
        MovePlaneToDestination,
        Finished
    }

    public GameObject m_seatingPlanPrefab = null;
    public UIButton m_continueButton = null;
    public AudioClip m_ticketAudioClip = null;

    /// <summary>
    /// Session passenger counts, indexed by the integer value of Global.FlightDestinationType.
    /// </summary>
    private int[] m_flightDestinationPassengers = null;

    /// <summary>
    /// Index of the next plan to show, which is also the count already completed.
    /// </summary>
    private int m_numSeatingPlansTallied = 0;
    private FlightSeatingPlan m_currentSeatingPlan = null;
    private List<FlightSeatingPlan> m_seatingPlans = null;
    private SeatingPlanTallyState m_seatingPlanTallyState;
    /// <summary>
    /// Counted down every frame in every state; each state waits for it to reach zero.
    /// </summary>
    private float m_tallyTimer = 0.0f;

    public override void Awake()
    {
        base.Awake();

        m_seatingPlans = new List<FlightSeatingPlan>();

        m_flightDestinationPassengers = new int[12];
        for (int i = 0; i < m_flightDestinationPassengers.Length; i++)
        {
            m_flightDestinationPassengers[i] = 0;
        }

        m_continueButton.SetInputDelegate(ButtonInputDelegate);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        m_seatingPlanPrefab = null;
        m_continueButton = null;
        m_ticketAudioClip = null;
        m_flightDestinationPassengers = null;
        m_seatingPlans = null;
    }

    private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
    {
        if (pointerInfo.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (pointerInfo.targetObj == m_continueButton)
            {
                AudioManager.Instance.PlayDefaultButtonClick();

                CloseWindow();
                ScreenManager.Instance.LoadAndChangeScreen(ScreenManager.ScreenType.WorldMap);
            }
        }
    }

    /// <summary>
    /// Only destinations with new passengers get a plan. The profile is updated and written here, before the
    /// animation, so closing early still keeps the progress.
    /// </summary>
    public override void ShowWindow(bool modal)
    {
        base.ShowWindow(modal);

        ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;

        m_seatingPlans.Clear();
        m_numSeatingPlansTallied = 0;
        for (int i = 0; i < m_flightDestinationPassengers.Length; i++)
        {
            if (m_flightDestinationPassengers[i] <= 0)
            {
                continue;
            }

            GameObject seatingPlanContainer = Instantiate(m_seatingPlanPrefab) as GameObject;
            FlightSeatingPlan seatingPlan = seatingPlanContainer.GetComponent<FlightSeatingPlan>();
            // Parented to this window at its origin; the tally later sets the plan's own position
            // and rotation.
            seatingPlan.gameObject.transform.parent = transform;
            seatingPlan.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            seatingPlan.SetFlightDestination((Global.FlightDestinationType)i);
            seatingPlan.CurrentNumFullSeats = 0;
            seatingPlan.NewNumFullSeats = 0;

            // The stored count becomes the starting seats. For example, 3 stored plus 2 this
            // session gives a plan that counts up from 3 to 5, and 5 is written back.
            ProfileManager.PlayerProfile.FlightData flightData = playerProfile.GetFlightData(Game.CurrentLocation, (Global.FlightDestinationType)i);
            if (flightData != null)
            {
                seatingPlan.CurrentNumFullSeats = flightData.m_numPassengers;
            }
            seatingPlan.NewNumFullSeats = seatingPlan.CurrentNumFullSeats + m_flightDestinationPassengers[i];

            if (flightData != null)
            {
                flightData.m_numPassengers = seatingPlan.NewNumFullSeats;
            }
            else
            {
                // The first flight to this destination at this location creates its profile
                // record.
                flightData = new ProfileManager.PlayerProfile.FlightData();
                flightData.m_numPassengers = seatingPlan.NewNumFullSeats;
                playerProfile.AddFlightData(Game.CurrentLocation, (Global.FlightDestinationType)i, flightData);
            }
            
            // Any destination with new passengers unlocks shopping; filling a plane to the maximum
            // seat count unlocks destination travel.
            playerProfile.ShoppingUnlocked = true;
            
            if (seatingPlan.NewNumFullSeats >= Global.GetMaxPlaneSeats())
            {
                playerProfile.DestinationTravelUnlocked = true;
            }

            // Hidden until the ShowTicket state brings it up.
            seatingPlan.gameObject.SetActiveRecursively(false);
            m_seatingPlans.Add(seatingPlan);
        }
        ProfileManager.Instance.WriteProfiles();

        // Continue stays hidden until every plan is tallied.
        m_continueButton.gameObject.SetActiveRecursively(false);
        // The window starts 1500 units below and eases to its default position on real time.
        transform.localPosition = new Vector3(0.0f, -1500.0f, 0.0f);
        iTween.MoveTo(gameObject, iTween.Hash(
            "x", m_defaultLocalPosition.x,
            "y", m_defaultLocalPosition.y,
            "z", m_defaultLocalPosition.z,
            "time", 0.5f,
            "easetype", iTween.EaseType.easeOutExpo,
            "islocal", true,
            "ignoretimescale", true
        ));
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        DefaultCloseWindowTransition();
    }

    public void AddPassengerToFlightDestination(Global.FlightDestinationType flightDestinationType, int numToAdd)
    {
        // No bounds check: the type's integer value must be a valid index into the twelve slots.
        m_flightDestinationPassengers[(int)flightDestinationType] += numToAdd;
    }

    public int GetNumPassengersOnFlightDestination(Global.FlightDestinationType flightDestinationType)
    {
        ProfileManager.PlayerProfile playerProfile = ProfileManager.Instance.CurrentPlayerProfile;
        int passengers = 0;

        // Add passengers recorded in the profile first.
        ProfileManager.PlayerProfile.FlightData flightData = playerProfile.GetFlightData(Game.CurrentLocation, flightDestinationType);
        if (flightData != null)
        {
            passengers += flightData.m_numPassengers;
        }

        // Add current session passengers next.
        if (m_flightDestinationPassengers != null)
        {
            passengers += m_flightDestinationPassengers[(int)flightDestinationType];
        }

        return passengers;
    }

    public void Update()
    {
        m_tallyTimer -= Time.deltaTime;
        switch (m_seatingPlanTallyState)
        {
            case SeatingPlanTallyState.ShowTicket:
                {
                    // When all plans are done, including the case with none at all, the trophy
                    // unlocks, the continue button appears with a 1 s punch-scale, and the machine
                    // stops in Finished.
                    if (m_numSeatingPlansTallied >= m_seatingPlans.Count)
                    {
                        TrophyManager.Instance.UnlockTrophies(TrophyManager.UnlockType.CarreerFlightTallyFinished);

                        m_continueButton.gameObject.SetActiveRecursively(true);

                        iTween.PunchScale(m_continueButton.gameObject, iTween.Hash(
                            "x", 1.1f,
                            "y", 1.1f,
                            "z", 1.1f,
                            "time", 1.0f,
                            "easetype", iTween.EaseType.easeInOutCubic
                        ));

                        m_seatingPlanTallyState = SeatingPlanTallyState.Finished;
                    }
                    else
                    {
                        m_currentSeatingPlan = m_seatingPlans[m_numSeatingPlansTallied];
                        m_currentSeatingPlan.Show(true);
                        m_currentSeatingPlan.EnableAudio(true);

                        // Plans are spread 200 units apart and centred: with three, the width is
                        // 400 and x is -200, 0 and 200, while y varies from -60 to 0.
                        float width = ((m_seatingPlans.Count-1) * 200.0f);
                        Vector3 finalPos = new Vector3(-(width/2.0f) + (200.0f * m_numSeatingPlansTallied), UnityEngine.Random.Range(-60.0f, 0.0f), 0.0f);
                        // Tilt of 2 to 5 degrees, made negative when the integer Random.Range(0,
                        // 2) returns 1, so both directions are equally likely.
                        float randAngle = UnityEngine.Random.Range(2.0f, 5.0f);
                        if (UnityEngine.Random.Range(0, 2) == 1)
                        {
                            randAngle *= -1.0f;
                        }
                        m_currentSeatingPlan.transform.localRotation = UnityEngine.Quaternion.Euler(new Vector3(0.0f, 0.0f, randAngle));
                        // The plan starts 1000 units below its resting point and rises over 0.5 s.
                        Vector3 startPos = finalPos + new Vector3(0.0f, -1000.0f, 0.0f);
                        m_currentSeatingPlan.transform.localPosition = startPos;

                        iTween.MoveTo(m_currentSeatingPlan.gameObject, iTween.Hash(
                            "x", finalPos.x,
                            "y", finalPos.y,
                            "z", finalPos.z,
                            "time", 0.5f,
                            "easetype", iTween.EaseType.easeOutExpo,
                            "islocal", true,
                            "ignoretimescale", true
                        ));

                        m_seatingPlanTallyState = SeatingPlanTallyState.ShowingPlane;
                        // Half a second for the rise before counting starts.
                        m_tallyTimer = 0.5f;

                        AudioManager.Instance.Play(m_ticketAudioClip, transform);
                    }
                }
                break;
            case SeatingPlanTallyState.ShowingPlane:
                {
                    if (m_tallyTimer <= 0.0f)
                    {
                        m_seatingPlanTallyState = SeatingPlanTallyState.TallySeats;
                        m_tallyTimer = 0.5f;
                    }
                }
                break;
            case SeatingPlanTallyState.TallySeats:
                {
                    if (m_tallyTimer <= 0.0f)
                    {
                        if (m_currentSeatingPlan.CurrentNumFullSeats < m_currentSeatingPlan.NewNumFullSeats)
                        {
                            // One seat every 0.25 s; going from 3 to 5 takes two steps, then a 0.5
                            // s pause before the next plan.
                            m_tallyTimer = 0.25f;
                            ++m_currentSeatingPlan.CurrentNumFullSeats;
                        }
                        else
                        {
                            m_seatingPlanTallyState = SeatingPlanTallyState.MovePlaneToDestination;
                            m_tallyTimer = 0.5f;
                        }
                    }
                }
                break;
            case SeatingPlanTallyState.MovePlaneToDestination:
                {
                    if (m_tallyTimer <= 0.0f)
                    {
                        // Moving on only advances the index; ShowTicket then either shows the next
                        // plan or finishes.
                        ++m_numSeatingPlansTallied;

                        m_seatingPlanTallyState = SeatingPlanTallyState.ShowTicket;
                    }
                }
                break;
        }
    }
}
