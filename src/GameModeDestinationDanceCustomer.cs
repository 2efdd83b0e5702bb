/*
 * Per-customer component for the dance destination. Awake attaches a satisfaction meter built from
 * the game mode's prefab. JustArrivedAtStation shows the meter when a customer with no desired
 * service reaches a waiting station. Update then watches the meter and sends the customer out once
 * it is full, counted as served, or empty, counted as lost. The state field makes each departure
 * happen once, and ObjectPoolReset clears it so the spawn helper can reuse the component on a
 * respawned customer.
 */
using UnityEngine;

public class GameModeDestinationDanceCustomer : GameModeCustomer
{
    /// <summary>
    /// Child meter created in Awake; its Satisfaction value drives the leave checks in Update.
    /// </summary>
    private SatisfactionController m_satisfactionController;

    /// <summary>
    /// None while the customer is being judged; Leaving once a departure has been triggered, so
    /// later frames skip the checks.
    /// </summary>
    enum State
    {
        None,
        Leaving,
    }
    
    private State m_state;
    
    //-----------------------------------------------------------------
    public GameModeDestinationDanceCustomer()
    {
    }

    //-----------------------------------------------------------------
    public override void Awake()
    {
        base.Awake();
    
        // The cast requires the current game mode to be GameModeDestinationDance.
        GameModeDestinationDance gameModeDestinationDance = (GameModeDestinationDance)ScreenManager.Instance.CurrentScreen.GameMode;
        
        GameObject satisfactionControllerObject = (GameObject)Object.Instantiate( gameModeDestinationDance.m_satisfactionControllerPrefab );
        satisfactionControllerObject.transform.parent = transform;
        // The meter is parented to the customer and offset 20 units up and 20 forward in local
        // space, so it follows him around.
        satisfactionControllerObject.transform.localPosition = new Vector3( 0.0f, 20.0f, 20.0f );
        
        m_satisfactionController = satisfactionControllerObject.GetComponent< SatisfactionController >();

        m_state = State.None;
    }

    //-----------------------------------------------------------------
    public override void OnDestroy()
    {
        base.OnDestroy();
        
        m_satisfactionController = null;
    }

    //-----------------------------------------------------------------
    public void Update()
    {
        if( m_state != State.Leaving )
        {
            // Customers still walking in have no current station and are not judged.
            if(m_customer.CurrentStation != null )
            {
                // The full check runs before the empty one. For example, a value of 1.0 counts as
                // served, 0.0 counts as lost, and 0.5 does nothing.
                if( m_satisfactionController.Satisfaction >= 1.0f )
                {
                    m_state = State.Leaving;
                
                    // The served branch passes an extra 0.0f to LeaveAgency, which the lost branch
                    // omits.
                    m_customer.BrainController.ForceChangeState( "LeaveAgency", m_customer.CurrentStation, 0.0f );
                    m_satisfactionController.Hide();
                
                    // The full meter is credited through GainSatisfaction before the served count
                    // is added to the top bar.
                    m_satisfactionController.GainSatisfaction( 1, m_customer );
                    
                    DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
                    destinationRoot.m_destinationTopInterfaceBar.AddCustomerServed();
                }
                else if( m_satisfactionController.Satisfaction <= 0.0f )
                {
                    m_state = State.Leaving;
                
                    m_customer.BrainController.ForceChangeState( "LeaveAgency", m_customer.CurrentStation );
                    m_satisfactionController.Hide();
                    
                    DestinationRoot destinationRoot = ((DestinationScreen)ScreenManager.Instance.CurrentScreen).DestinationRoot;
                    // The lost customer's game object is passed to the top bar along with the
                    // count.
                    destinationRoot.m_destinationTopInterfaceBar.AddCustomerLost( m_customer.gameObject );
                }
            }
        }
    }
    
    //-----------------------------------------------------------------
    public void ObjectPoolReset()
    {
        // Guarded because the meter reference is cleared in OnDestroy.
        if( m_satisfactionController != null )
        {
            m_satisfactionController.ObjectPoolReset();
        }
    
        // Returning to None lets a reused customer be judged again.
        m_state = State.None;
    }
    
    //-----------------------------------------------------------------
    public override void JustArrivedAtStation( Station station )
    {
        // As soon as our customer gets into the gameplay area, we want to hide his waiting priority and agency states
        if( m_customer.DesiredService == ServicesManager.ServiceType.None && station.Type == Station.StationType.Waiting )
        {
            // The balloon is hidden only if this customer has one.
            if( m_customer.BalloonController != null )
            {
                m_customer.BalloonController.HideBalloon();
            }
            
            m_customer.WaitingToMoveToAnotherStation = false;
            m_customer.WaitingForServiceAtStation = false;
            
            // Shown only on arrival, so the meter stays hidden while the customer walks in.
            if( m_satisfactionController != null )
            {
                m_satisfactionController.Show();
            }
        }
    }

    //-----------------------------------------------------------------
    public override void JustCompletedServiceAtStation( ServicesManager.ServiceType serviceType, Customer customer )
    {
    }
    
    //-----------------------------------------------------------------
    public SatisfactionController SatisfactionController
    {
        // SpawnInCustomer uses this property to set the meter's owner and starting value.
        get{ return m_satisfactionController;}
        set{ m_satisfactionController = value;}
    }
}
