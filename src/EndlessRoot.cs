/*
 * Holds public references to the endless mode's top interface bar and tally screen; OnDestroy only
 * forwards to the base.
 */
using UnityEngine;

public class EndlessRoot : Base 
{
	//*************************************************************
	public EndlessTopInterfaceBar m_endlessTopInterfaceBar;
	public EndlessTallyScreen m_endlessTallyScreen;

	//*********************************************************
	public EndlessRoot() : base()
	{
	}
	
	//*********************************************************
    public override void OnDestroy()                                                                                  
    {
        base.OnDestroy();   
    }
}
