/*
 * Drives a speech-balloon prop made of three child sprites: the balloon, an optional arrow and a
 * warning icon. ShowBalloon with a service and a station picks a BalloonType: a request balloon
 * when the station satisfies the service, otherwise a move-to balloon with an arrow. The
 * BalloonType overload then plays the matching named animation from two parallel tables and
 * punches the scale with iTween. The last type and arrow flag are kept so ShowLastBalloon can
 * repeat them. HideBalloon shrinks the prop and deactivates it through the Hidden callback, and
 * ObjectPoolReset clears the stored state for reuse.
 */
using UnityEngine;

public class BalloonController : Prop
{
    public PackedSprite m_balloonSprite                     = null;
    public PackedSprite m_arrowSprite                       = null;
    public PackedSprite m_warningSprite                     = null;

    public enum BalloonType
    {
        /// <summary>
        /// None is -1, so the first real value is 0 and every value below Num indexes the name
        /// tables directly; ShowBalloon returns on None, so None is never used as an index.
        /// </summary>
        None = -1,

        MoveTo_BeachMat,
        MoveTo_Brochure,
        MoveTo_Destination,
        MoveTo_Picture,
        MoveTo_Planning,
        MoveTo_Tickets,
        MoveTo_Hotel,
        MoveTo_Viewfinder,
        MoveTo_Pool,
        MoveTo_Info,

        Request_Brochure,
        Request_Date,
        Request_Passport,
        Request_Flight,
        Request_FlightMeal,
        Request_Flip,
        Request_Pay,
        Request_Photo,
        Request_Tickets,
        Request_Hotel,
        Request_Activities,
        Request_Viewfinder,
        Request_Menu,
        Request_Info,
        Request_FoodPlate_Coconut,
        Request_FoodPlate_Coffee,
        Request_FoodPlate_Salad,
        Request_FoodPlate_Soup,
        Request_FoodPlate_Steak,
        Request_FoodPlate_CheeseCake,
        Request_FoodPlate_FrenchOnion,
        Request_FoodPlate_Chicken,
        Request_FoodPlate_Cheese,
        Request_FoodPlate_CremeBrulee,
        Request_FoodPlate_Bruschetta,
        Request_FoodPlate_Pizza,
        Request_FoodPlate_Spaghetti,
        Request_FoodPlate_Gelato,
        Request_FoodPlate_Latte,
        Request_SeaShell_01,
        Request_SeaShell_02,
        Request_SeaShell_03,

        /// <summary>
        /// Count of real values; sizes both name tables.
        /// </summary>
        Num
    }

    
    /// <summary>
    /// Balloon animation name for each BalloonType, in enum order. The array has an explicit size,
    /// so the compiler rejects a table whose entry count differs from Num; a new enum value needs a
    /// name here and in the arrow table at the same position.
    /// </summary>
    private static string[] m_balloonAnimName               = new string[ (int) BalloonType.Num ]
    {
        "moveto_beachmat",
        "moveto_brochure",
        "moveto_destination",
        "moveto_picture",
        "moveto_planning",
        "moveto_tickets",
        "moveto_hotel",
        "moveto_viewfinder",
        "moveto_pool",
        "moveto_info",
        "request_brochure",
        "request_date",
        "request_passport",
        "request_flight",
        "request_flightmeal",
        "request_flip",
        "request_pay",
        "request_photo",
        "request_tickets",
        "request_hotel",
        "request_activities",
        "request_viewfinder",
        "request_menu",
        "request_info",
        "request_foodplate_coconut",
        "request_foodplate_coffee",
        "request_foodplate_salad",
        "request_foodplate_soup",
        "request_foodplate_steak",
        "request_foodplate_cheesecake",
        "request_foodplate_frenchonion",
        "request_foodplate_chicken",
        "request_foodplate_cheese",
        "request_foodplate_cremebrulee",
        "request_foodplate_bruschetta",
        "request_foodplate_pizza",
        "request_foodplate_spaghetti",
        "request_foodplate_gelato",
        "request_foodplate_latte",
        "request_seashell_01",
        "request_seashell_02",
        "request_seashell_03"
    };

    /// <summary>
    /// Arrow animation for each BalloonType; only brochure, destination, planning, tickets and
    /// hotel have their own arrow, and all others use the generic one.
    /// </summary>
    private static string[] m_arrowAnimName                 = new string[ (int) BalloonType.Num ]
    {
        "arrow_generic",
        "arrow_brochure",
        "arrow_destination",
        "arrow_generic",
        "arrow_planning",
        "arrow_tickets",
        "arrow_hotel",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic",
        "arrow_generic"
    };

    /// <summary>
    /// True between a ShowBalloon and the next HideBalloon; HideBalloon does nothing while it is
    /// false.
    /// </summary>
    private bool m_showingBalloon                           = false;

    /// <summary>
    /// Set by every shown balloon so ShowLastBalloon can redisplay it; None until the first show
    /// and after a pool reset.
    /// </summary>
    private BalloonType m_lastBalloonType                   = BalloonType.None;
    private bool m_lastBalloonAnimateArrow                  = false;

    /// <summary>
    /// Places the three sprites at fixed local offsets from the balloon root, differing in x, y and
    /// depth.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        m_balloonSprite.transform.localPosition = new Vector3(0, 0, 10);
        m_arrowSprite.transform.localPosition   = new Vector3(30, 0, 5);
        m_warningSprite.transform.localPosition = new Vector3(0, 20, 20);
        m_showingBalloon = false;
    }

    /// <summary>
    /// Drops the sprite references after the base cleanup.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        m_balloonSprite                         = null;
        m_arrowSprite                           = null;
        m_warningSprite                         = null;
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Returns the prop to the pool by deactivating it with all children, the warning icon
    /// included, and forgets the last balloon so ShowLastBalloon does nothing until a new balloon
    /// is shown.
    /// </summary>
    public void ObjectPoolReset()
    {
        gameObject.SetActiveRecursively(false);
        m_showingBalloon                        = false;
        m_lastBalloonType                       = BalloonType.None;
        m_lastBalloonAnimateArrow               = false;
    }

    /// <summary>
    /// While the arrow is active it follows CharacterManager.BalloonArrowLocalPosition every frame,
    /// so a change to that value also moves an arrow already on screen.
    /// </summary>
    public void Update()
    {
        if(m_arrowSprite.gameObject.active)
            m_arrowSprite.transform.localPosition  = CharacterManager.BalloonArrowLocalPosition;
    }

    /// <summary>
    /// Returns early for ServiceType.None; a service with no case in the branch taken leaves
    /// BalloonType.None, which the overload ignores.
    /// </summary>
    public void ShowBalloon(ServicesManager.ServiceType desiredServiceType, Station currentStation)
    {
        bool animateArrow                                   = false;

	    if (desiredServiceType == ServicesManager.ServiceType.None)
	        return;

        BalloonType balloonType                             = BalloonType.None;
        // The current station can serve the request, so the balloon shows what is wanted here,
        // without an arrow.
        if (currentStation.SatisfiesService(desiredServiceType) == true)
        {
            switch (desiredServiceType)
            {
                case ServicesManager.ServiceType.Brochure:
                    balloonType                             = BalloonType.Request_Brochure;
                    break;
                case ServicesManager.ServiceType.Date:
                    balloonType                             = BalloonType.Request_Date;
                    break;
                case ServicesManager.ServiceType.Flight:
                    balloonType                             = BalloonType.Request_Flight;
                    break;
                case ServicesManager.ServiceType.FlightMeal:
                    balloonType                             = BalloonType.Request_FlightMeal;
                    break;
                case ServicesManager.ServiceType.Pay:
                    balloonType                             = BalloonType.Request_Pay;
                    break;
                case ServicesManager.ServiceType.Tickets:
                    balloonType                             = BalloonType.Request_Tickets;
                    break;
                case ServicesManager.ServiceType.Hotel:
                    balloonType                             = BalloonType.Request_Hotel;
                    break;
                case ServicesManager.ServiceType.Activities:
                    balloonType                             = BalloonType.Request_Activities;
                    break;
                case ServicesManager.ServiceType.Passport:
                    balloonType                             = BalloonType.Request_Passport;
                    break;
            }
        }
        else
        {
            // Otherwise the balloon points elsewhere, and several services share one: Date and
            // Passport show MoveTo_Planning, Flight and FlightMeal show MoveTo_Destination, and
            // Hotel and Activities show MoveTo_Hotel.
            animateArrow                                    = true;
            switch (desiredServiceType)
            {
                case ServicesManager.ServiceType.Brochure:
                    balloonType                             = BalloonType.MoveTo_Brochure;
                    break;
                case ServicesManager.ServiceType.Pay:
                    balloonType                             = BalloonType.Request_Pay;
                    break;

                case ServicesManager.ServiceType.Date:
                    balloonType                             = BalloonType.MoveTo_Planning;
                    break;
                case ServicesManager.ServiceType.Passport:
                    balloonType                             = BalloonType.MoveTo_Planning;
                    break;

                case ServicesManager.ServiceType.Flight:
                    balloonType                             = BalloonType.MoveTo_Destination;
                    break;
                case ServicesManager.ServiceType.FlightMeal:
                    balloonType                             = BalloonType.MoveTo_Destination;
                    break;

                case ServicesManager.ServiceType.Tickets:
                    balloonType                             = BalloonType.MoveTo_Tickets;
                    break;
                case ServicesManager.ServiceType.Hotel:
                    balloonType                             = BalloonType.MoveTo_Hotel;
                    break;
                case ServicesManager.ServiceType.Activities:
                    balloonType                             = BalloonType.MoveTo_Hotel;
                    break;
            }
        }

        // Pay shows the same request balloon in both branches and never has an arrow.
        if (balloonType == BalloonType.Request_Pay)
            animateArrow                                    = false;
            
        ShowBalloon(balloonType, animateArrow);
    }

    /// <summary>
    /// Stores the type and arrow flag, activates the balloon sprite and root, and shows or hides
    /// the arrow; each sprite is paused straight after its animation starts.
    /// </summary>
    public void ShowBalloon(BalloonType balloonType, bool animateArrow)
    {
        if (balloonType == BalloonType.None)
            return;

        m_lastBalloonType                               = balloonType;
        m_lastBalloonAnimateArrow                       = animateArrow;

        m_balloonSprite.gameObject.SetActiveRecursively(true);
        gameObject.active                               = true;
        if (animateArrow)
        {
            m_arrowSprite.gameObject.SetActiveRecursively(true);
            m_arrowSprite.PlayAnim(m_arrowAnimName[(int)balloonType], 0);
            m_arrowSprite.PauseAnim();
            // Positioned here as well so the arrow is already in place before the next Update
            // runs.
            m_arrowSprite.transform.localPosition       = CharacterManager.BalloonArrowLocalPosition;
        }
        else 
        {
            m_arrowSprite.gameObject.SetActiveRecursively(false);
        }
        m_balloonSprite.PlayAnim(m_balloonAnimName[(int)balloonType], 0);
        m_balloonSprite.PauseAnim();

        // Resetting the scale and stopping running tweens means a show that interrupts
        // HideBalloon's shrink starts at full size, and the cancelled shrink never reaches Hidden.
        gameObject.transform.localScale = m_defaultLocalScale;

        iTween.Stop(gameObject);

        // A one-second bounce of 1.1 on each axis around the restored scale.
        iTween.PunchScale(gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1.1f, "time", 1.0f, "easetype", iTween.EaseType.easeInOutCubic));

        m_showingBalloon                                = true;
    }

    /// <summary>
    /// After a pool reset the stored type is None, so this does nothing.
    /// </summary>
    public void ShowLastBalloon()
    {
        ShowBalloon(m_lastBalloonType, m_lastBalloonAnimateArrow);
    }

    /// <summary>
    /// Shrinks to zero over half a second; iTween then calls Hidden by name on this object, so that
    /// method must keep its name.
    /// </summary>
    public void HideBalloon()
    {
        if (m_showingBalloon)
        {
            m_showingBalloon                            = false;

            iTween.Stop(gameObject);
            iTween.ScaleTo(gameObject, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "Hidden"));
        }
    }

    /// <summary>
    /// Completion callback of the hide tween; deactivates the whole prop and its children.
    /// </summary>
    public void Hidden()
    {
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Toggles the warning icon independently of the balloon; a pool reset also turns it off.
    /// </summary>
    public void ShowWarning(bool value)
    {
        if (value)
        {
            m_warningSprite.gameObject.SetActiveRecursively(true);
        }
        else
        {
            m_warningSprite.gameObject.SetActiveRecursively(false);
        }
    }

    public PackedSprite WarningSprite
    {
        get
        {
            return m_warningSprite;
        }
    }
}
