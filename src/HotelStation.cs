/*
 * Station subclass that sets its station type to hotel on wake.
 */
using UnityEngine;

public class HotelStation : Station
{
    public int m_numLikeHotels = 1;
 
    public override void Awake()
    {
        base.Awake();

        m_stationType = StationType.Hotel;
    }
    
}
