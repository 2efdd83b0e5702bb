/*
 * Drives one sightseeing customer's requests and its satisfaction bar. Arriving at a station or
 * finishing a service puts the customer in Satisfied with a random timer. When the timer runs out,
 * ChooseNewRequest picks a service that the station and the open-request caps allow, then moves
 * the customer to Waiting with a balloon. Each frame Update checks the bar: full sends the
 * customer out as served, and empty sends it out as lost. The state, counters and bar belong to
 * one customer and are cleared when a pooled customer is reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModeDestinationSightSeeingCustomer : GameModeCustomer
{
    /// <summary>
    /// Filled in by the InGame state at spawn from the game mode's values; they stay zero until
    /// then.
    /// </summary>
    public float m_minCustomerDecisionTime;
    public float m_maxCustomerDecisionTime;
    public float m_serviceSatisfactionBoost;

    /// <summary>
    /// Created in Awake as a child of this customer; it is shown once the customer reaches a
    /// station.
    /// </summary>
    private SatisfactionController m_satisfactionController;

    /// <summary>
    /// None before the first station, Satisfied while the decision timer runs, Waiting while a
    /// request is open, and Leaving once the customer has been sent out, which stops Update's
    /// satisfaction checks.
    /// </summary>
    private enum State
    {
        None,
        Satisfied,
        Waiting,
        Leaving
    }

    private State m_state;
    /// <summary>
    /// Seconds until the next request is chosen; it counts down only in Satisfied, and each path
    /// into Satisfied sets it first.
    /// </summary>
    private float m_satisfiedTimer;
    /// <summary>
    /// Counters that ChooseNewRequest uses to limit repeats: a picture or info is offered only
    /// while its count is zero, and sights only up to the game mode's cap.
    /// </summary>
    private int m_numPicturesTaken;
    private int m_numSightsSeen;
    /// <summary>
    /// Cleared on each station arrival, so a picture is offered at a viewfinder only after a sight
    /// has been seen at that same station.
    /// </summary>
    private int m_numSightsSeenAtThisStation;
    private int m_numTimesInfoReceived;

    public GameModeDestinationSightSeeingCustomer() { }

    public override void Awake()
    {
        base.Awake();

        // The game mode is read from the current screen, so this component must be created while a
        // sightseeing screen is current.
        GameModeDestinationSightSeeing gameMode = (GameModeDestinationSightSeeing)ScreenManager.Instance.CurrentScreen.GameMode;

        GameObject satisfactionControllerGO = (GameObject)GameObject.Instantiate(gameMode.m_satisfactionControllerPrefab);
        satisfactionControllerGO.transform.parent = transform;
        // The bar sits 20 units up and 20 forward of the customer in local space and moves with it
        // as a child.
        satisfactionControllerGO.transform.localPosition = new Vector3(0.0f, 20.0f, 20.0f);
        m_satisfactionController = satisfactionControllerGO.GetComponent<SatisfactionController>();

        m_state = State.None;
        m_numPicturesTaken = 0;
        m_numSightsSeen = 0;
        m_numSightsSeenAtThisStation = 0;
        m_numTimesInfoReceived = 0;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        m_satisfactionController = null;
    }
	
    public void Update()
	{
        switch (m_state)
        {
            case State.Satisfied:
                m_satisfiedTimer -= Time.deltaTime;
                if (m_satisfiedTimer <= 0.0f)
                {
                    // ChooseNewRequest returns false only when there is no game mode; the frame
                    // then ends before the satisfaction checks below.
                    if (!ChooseNewRequest())
                    {
                        return;
                    }
                }
                break;
        }

        // Customers between stations are not judged; the bar is only acted on while the customer
        // stands at a station.
        if (m_state != State.Leaving && m_customer.CurrentStation != null)
        {
            if (m_satisfactionController.Satisfaction >= 1.0f)
            {
                // Leaving is set first so later frames skip this block, and the served count on
                // the top bar rises once per customer.
                m_state = State.Leaving;
                m_customer.BrainController.ForceChangeState("LeaveAgency", m_customer.CurrentStation, 0.0f);
                m_satisfactionController.Hide();

                m_satisfactionController.GainSatisfaction(1, m_customer);
                DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
                destinationRoot.m_destinationTopInterfaceBar.AddCustomerServed();
            }
            else if (m_satisfactionController.Satisfaction <= 0.0f)
            {
                // An empty bar (0 or less) sends the customer out as lost; its game object is
                // passed to the top interface bar.
                m_state = State.Leaving;
                m_customer.BrainController.ForceChangeState("LeaveAgency", m_customer.CurrentStation, null);
                m_satisfactionController.Hide();

                DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
                destinationRoot.m_destinationTopInterfaceBar.AddCustomerLost(m_customer.gameObject);
            }
        }
    }

    /// <summary>
    /// Called again each time a pooled customer is reused, so neither the customer nor its
    /// satisfaction bar carries state from its last use.
    /// </summary>
    public void ObjectPoolReset()
    {
        if (m_satisfactionController != null)
        {
            m_satisfactionController.ObjectPoolReset();
        }

        // m_satisfiedTimer is not cleared here because every path into Satisfied sets it before it
        // is read.
        m_state = State.None;
        m_numPicturesTaken = 0;
        m_numSightsSeen = 0;
        m_numSightsSeenAtThisStation = 0;
        m_numTimesInfoReceived = 0;
    }

    public override void JustArrivedAtStation(Station station)
    {
        // Cleared on every arrival so the viewfinder picture rule counts only sights seen at the
        // current station.
        m_numSightsSeenAtThisStation = 0;

        // A customer with no request at a waiting station gets a 1 to 2 second timer rather than
        // the game mode's decision range before it first asks for something.
        if (m_customer.DesiredService == ServicesManager.ServiceType.None && station.Type == Station.StationType.Waiting)
        {
            if (m_customer.BalloonController != null)
            {
                m_customer.BalloonController.HideBalloon();
            }
            m_customer.WaitingToMoveToAnotherStation = false;
            m_customer.WaitingForServiceAtStation = false;
            m_state = State.Satisfied;
            m_satisfiedTimer = UnityEngine.Random.Range(1.0f, 2.0f);
            if (m_satisfactionController != null)
            {
                m_satisfactionController.Show();
            }
        }
        else if (m_customer.DesiredService == ServicesManager.ServiceType.Picture && station.Type == Station.StationType.Photograph)
        {
            m_customer.WaitingToMoveToAnotherStation = false;
            m_customer.WaitingForServiceAtStation = true;
            m_customer.BalloonController.ShowBalloon(BalloonController.BalloonType.Request_Photo, m_customer.WaitingToMoveToAnotherStation);
            m_state = State.Waiting;
            if (m_satisfactionController != null)
            {
                m_satisfactionController.Show();
            }
        }
        else if (m_customer.DesiredService == ServicesManager.ServiceType.Sightseeing && station.Type == Station.StationType.Viewfinder)
        {
            if (m_customer.BalloonController != null)
            {
                m_customer.BalloonController.HideBalloon();
            }
            m_customer.ClearDesiredServices();
            m_customer.AddDesiredService(ServicesManager.ServiceType.None);
            if (m_satisfactionController != null)
            {
                m_satisfactionController.Show();
            }
            m_customer.WaitingToMoveToAnotherStation = false;
            m_customer.WaitingForServiceAtStation = false;
            m_state = State.Satisfied;
            m_satisfiedTimer = UnityEngine.Random.Range(m_minCustomerDecisionTime, m_maxCustomerDecisionTime);
        }
        else if (m_customer.DesiredService == ServicesManager.ServiceType.Info && station.Type == Station.StationType.Info)
        {
            m_customer.WaitingToMoveToAnotherStation = false;
            m_customer.WaitingForServiceAtStation = true;
            m_customer.BalloonController.ShowBalloon(BalloonController.BalloonType.Request_Info, m_customer.WaitingToMoveToAnotherStation);
            m_state = State.Waiting;
            if (m_satisfactionController != null)
            {
                m_satisfactionController.Show();
            }
        }
    }

    /// <summary>
    /// Each completed service adds m_serviceSatisfactionBoost to the bar and clears the request.
    /// For example, a bar at 0.5 with the default boost of 0.1 becomes 0.6. The counter for that
    /// service kind also rises so ChooseNewRequest can limit repeats.
    /// </summary>
    public override void JustCompletedServiceAtStation(ServicesManager.ServiceType serviceType, Customer customer)
    {
        if (serviceType == ServicesManager.ServiceType.Sightseeing)
        {
            m_numSightsSeen++;
            m_numSightsSeenAtThisStation++;
        }
        if (serviceType == ServicesManager.ServiceType.Picture)
        {
            m_numPicturesTaken++;
        }
        if (serviceType == ServicesManager.ServiceType.Info)
        {
            m_numTimesInfoReceived++;
        }

        m_satisfactionController.Satisfaction += m_serviceSatisfactionBoost;

        if (m_customer.BalloonController != null)
        {
            m_customer.BalloonController.HideBalloon();
        }
        m_customer.ClearDesiredServices();
        m_customer.AddDesiredService(ServicesManager.ServiceType.None);
        if (m_satisfactionController != null)
        {
            m_satisfactionController.Show();
        }
        m_customer.WaitingToMoveToAnotherStation = false;
        m_customer.WaitingForServiceAtStation = false;
        m_state = State.Satisfied;
        m_satisfiedTimer = UnityEngine.Random.Range(m_minCustomerDecisionTime, m_maxCustomerDecisionTime);
    }

    // Private functions
    private bool ChooseNewRequest()
    {
        Station station = m_customer.CurrentStation;
        if (station == null)
        {
            return true;
        }

        GameModeDestinationSightSeeing gameMode = (GameModeDestinationSightSeeing)ScreenManager.Instance.CurrentScreen.GameMode;
        if (gameMode == null)
        {
            return false;
        }

        // Counts open requests held by other customers standing at stations, so each kind stays
        // under its cap. For example, with the default info cap of 2 and two others already asking
        // for info, info is not offered.
        int sightseeingRequestsCreated = 0;
        int pictureRequestsCreated = 0;
        int infoRequestsCreated = 0;
        foreach (Customer customer in CharacterManager.ActiveCustomers)
        {
            if (customer == m_customer)
            {
                continue;
            }
            if (customer.CurrentStation == null)
            {
                continue;
            }
            if (customer.DesiredService == ServicesManager.ServiceType.None)
            {
                continue;
            }
            if (customer.DesiredService == ServicesManager.ServiceType.Picture)
            {
                pictureRequestsCreated++;
            }
            if (customer.DesiredService == ServicesManager.ServiceType.Sightseeing)
            {
                sightseeingRequestsCreated++;
            }
            if (customer.DesiredService == ServicesManager.ServiceType.Info)
            {
                infoRequestsCreated++;
            }
        }

        List<ServicesManager.ServiceType> potentialNewServices = new List<ServicesManager.ServiceType>();
        // From a photograph station the options are sightseeing or info; from a viewfinder, a
        // picture, another sight or info; from the waiting or info station, sightseeing with no
        // per-customer sight limit, plus info or a picture. Other station types offer nothing.
        if (station.Type == Station.StationType.Photograph)
        {
            if (m_numSightsSeen < gameMode.m_maxSightsSeen && ServicesManager.IsServiceAvailable(ServicesManager.ServiceType.Sightseeing) &&
                sightseeingRequestsCreated < gameMode.m_maxSightseeingRequests)
            {
                potentialNewServices.Add(ServicesManager.ServiceType.Sightseeing);
            }
            if (ServicesManager.IsServiceAvailable(ServicesManager.ServiceType.Info) && m_numTimesInfoReceived <= 0 && infoRequestsCreated < gameMode.m_maxInfoRequests)
            {
                potentialNewServices.Add(ServicesManager.ServiceType.Info);
            }
        }
        else if (station.Type == Station.StationType.Viewfinder)
        {
            if (m_numPicturesTaken <= 0 && m_numSightsSeenAtThisStation > 0 && ServicesManager.IsServiceAvailable(ServicesManager.ServiceType.Picture)
                && pictureRequestsCreated < gameMode.m_maxPictureRequests)
            {
                potentialNewServices.Add(ServicesManager.ServiceType.Picture);
            }
            if (m_numSightsSeen < gameMode.m_maxSightsSeen && ServicesManager.IsServiceAvailable(ServicesManager.ServiceType.Sightseeing)
                && sightseeingRequestsCreated < gameMode.m_maxSightseeingRequests)
            {
                potentialNewServices.Add(ServicesManager.ServiceType.Sightseeing);
            }
            if (ServicesManager.IsServiceAvailable(ServicesManager.ServiceType.Info) && m_numTimesInfoReceived <= 0 && infoRequestsCreated < gameMode.m_maxInfoRequests)
            {
                potentialNewServices.Add(ServicesManager.ServiceType.Info);
            }
        }
        else if (station.Type == Station.StationType.Waiting)
        {
            if (ServicesManager.IsServiceAvailable(ServicesManager.ServiceType.Sightseeing) && sightseeingRequestsCreated < gameMode.m_maxSightseeingRequests)
            {
                potentialNewServices.Add(ServicesManager.ServiceType.Sightseeing);
            }
            if (ServicesManager.IsServiceAvailable(ServicesManager.ServiceType.Info) && m_numTimesInfoReceived <= 0 && infoRequestsCreated < gameMode.m_maxInfoRequests)
            {
                potentialNewServices.Add(ServicesManager.ServiceType.Info);
            }
        }
        else if (station.Type == Station.StationType.Info)
        {
            if (ServicesManager.IsServiceAvailable(ServicesManager.ServiceType.Sightseeing) && sightseeingRequestsCreated < gameMode.m_maxSightseeingRequests)
            {
                potentialNewServices.Add(ServicesManager.ServiceType.Sightseeing);
            }
            if (m_numPicturesTaken <= 0 && ServicesManager.IsServiceAvailable(ServicesManager.ServiceType.Picture) && pictureRequestsCreated < gameMode.m_maxPictureRequests)
            {
                potentialNewServices.Add(ServicesManager.ServiceType.Picture);
            }
        }

        if (potentialNewServices.Count > 0)
        {
            // Integer Random.Range excludes its upper bound, so three options give indices 0 to 2,
            // each equally likely.
            int randNum = UnityEngine.Random.Range(0, potentialNewServices.Count);
            ServicesManager.ServiceType chosenService = potentialNewServices[randNum];

            m_customer.ClearDesiredServices();
            m_customer.AddDesiredService(chosenService);

            m_state = State.Waiting;
            // If this station can serve the choice, the customer waits here with a Request
            // balloon; otherwise it is flagged to move and shows a MoveTo balloon for the station
            // it needs.
            if (station.SatisfiesService(chosenService))
            {
                m_customer.WaitingForServiceAtStation = true;
                m_customer.WaitingToMoveToAnotherStation = false;
            }
            else
            {
                m_customer.WaitingForServiceAtStation = false;
                m_customer.WaitingToMoveToAnotherStation = true;
            }

            BalloonController.BalloonType balloonType = BalloonController.BalloonType.None;
            if (m_customer.WaitingToMoveToAnotherStation)
            {
                switch (chosenService)
                {
                    case ServicesManager.ServiceType.Picture:
                        balloonType = BalloonController.BalloonType.MoveTo_Picture;
                        break;
                    case ServicesManager.ServiceType.Sightseeing:
                        balloonType = BalloonController.BalloonType.MoveTo_Viewfinder;
                        break;
                    case ServicesManager.ServiceType.Info:
                        balloonType = BalloonController.BalloonType.MoveTo_Info;
                        break;
                }
            }
            else
            {
                switch (chosenService)
                {
                    case ServicesManager.ServiceType.Picture:
                        balloonType = BalloonController.BalloonType.Request_Photo;
                        break;
                    case ServicesManager.ServiceType.Sightseeing:
                        balloonType = BalloonController.BalloonType.Request_Viewfinder;
                        break;
                    case ServicesManager.ServiceType.Info:
                        balloonType = BalloonController.BalloonType.Request_Info;
                        break;
                }
            }
            m_customer.BalloonController.ShowBalloon(balloonType, m_customer.WaitingToMoveToAnotherStation);
        }
        else
        {
            // With nothing to offer, the customer stays Satisfied and tries again after a new
            // random delay.
            m_satisfiedTimer = UnityEngine.Random.Range(m_minCustomerDecisionTime, m_maxCustomerDecisionTime);
        }

        return true;
    }

    // Properties
    public SatisfactionController SatisfactionController
    {
        get
        {
            return m_satisfactionController;
        }
        set
        {
            m_satisfactionController = value;
        }
    }
}
