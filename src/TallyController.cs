/*
 * Animates a number from a start value to an end value over a set time, pushing each step into a
 * text mesh, formatted as a number, money or time, or into a progress bar. The constructor shows
 * the start value at once. Start begins the tally, and each Update call then advances it using
 * real time, so pausing the time scale does not stall it. Once the end value is reached the state
 * becomes Finished and IsFinished reports it.
 */
using System;
using UnityEngine;

public class TallyController
{
	public enum Format
	{	
		Integer = 0,
		Money,
		TimeSeconds,
	};
	
	private enum State
	{
		Stopped,
		Tallying,
		Finished,
	};
	
	private Format m_format;
	private State m_state;
	private float m_lastRealTime;
	private float m_deltaTime;
	
	private UnityEngine.Object m_objectToTally;
	
	private float m_fromValue;
	private float m_toValue;
	private float m_currentValue;
	private float m_timeInSeconds;
	private float m_time;
	
	// set
	private int m_intValue;
	private int m_lastIntValue;
	
	public TallyController(UnityEngine.Object objectToTally, float fromValue, float toValue, float timeInSeconds, Format format)
	{
		m_state = State.Stopped;
		m_format = format;
		m_objectToTally = objectToTally;
		m_fromValue = fromValue;
		m_toValue = toValue;
		m_timeInSeconds = timeInSeconds;
		m_currentValue = m_fromValue;
		m_time = 0;
		m_lastIntValue = -1;
		
		SetValue();
	}
	
	~TallyController()
	{
		m_objectToTally = null;
	}
	
	public void Update()
	{	
		// delta time
		m_deltaTime = Time.realtimeSinceStartup - m_lastRealTime;
		m_lastRealTime = Time.realtimeSinceStartup;
		
		switch(m_state)
		{
		case State.Tallying:
			{
				float progress;
				m_time += m_deltaTime;
				progress = m_time / m_timeInSeconds;
				
				if(progress < 0)
				{
					progress = 0;
				}
				
				if(progress > 1)
				{
					progress = 1;
				}
				
				// For example, from 0 to 100 over 2 seconds, 0.5 seconds in gives progress 0.25
				// and a value of 25.
				m_currentValue = Mathf.Lerp(m_fromValue,m_toValue,progress);
				
				if(progress >= 1)
				{	
					SetValue();
					
					m_state = State.Finished;
				}
				else
				{
					SetValue();
				}
				
				break;
			}
		}
	}
	
	public void SetValue()
	{	
		m_intValue = (int)m_currentValue;
		
		// update the text mesh
		if(m_objectToTally is BMTextMesh)
		{
			// process more
			if(m_intValue != m_lastIntValue)
			{
				// Text is rewritten only when the whole-number part changes; m_lastIntValue starts
				// at -1 so the first call normally writes. The time format also refreshes only on
				// whole-number changes, though it shows the float value.
				switch(m_format)
				{
					default:
					case Format.Integer:
						((BMTextMesh)m_objectToTally).Text = Global.ToNumberString(m_intValue);
						break;
						
					case Format.Money:
						((BMTextMesh)m_objectToTally).Text = Global.ToMoneyString(m_intValue);
						break;
						
					case Format.TimeSeconds:
						((BMTextMesh)m_objectToTally).Text = Global.ToTimeString(m_currentValue);
						break;
				}
			}
		}
		else if(m_objectToTally is ProgressBarAdvanced)
		{
			((ProgressBarAdvanced)m_objectToTally).SetValue(m_currentValue, 0, true);
		}
		
		m_lastIntValue = m_intValue;
	}
	
	public void Start()
	{	
		m_state = State.Tallying;
		// Resetting the clock here keeps the first Update from counting all the time since startup
		// as one step.
		m_lastRealTime = Time.realtimeSinceStartup;
		m_deltaTime = 0;
	}
	
	public bool IsFinished
	{
		get
		{
			return (m_state == State.Finished);
		}
	}
	
	public float GetProgress()
	{
		if(m_state == State.Stopped)
		{
			return 0;
		}
		
		if(m_state == State.Finished)
		{
			return 1.0f;
		}
		
		float progress = m_time / m_timeInSeconds;
		
		if(progress < 0)
		{
			progress = 0;
		}
		
		if(progress > 1)
		{
			progress = 1;
		}
		
		return progress;
	}
	
	public float GetTallyNumber()
	{
		return m_currentValue;
	}
}
