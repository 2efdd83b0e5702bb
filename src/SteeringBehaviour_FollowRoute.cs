using UnityEngine;

public class SteeringBehaviour_FollowRoute : SteeringBehaviour
{	
	private Info m_info;
	
	private Vector3 m_seekTarget;	  // the current point which the character is seeking towards
	
	private float m_lengthAlongRoute; // the length from the start of the route for the point nearest to the character
	
	public SteeringBehaviour_FollowRoute(Character character)
	: base(character)
	{
		m_lengthAlongRoute = 0;
	}
	
	~SteeringBehaviour_FollowRoute()
	{
		m_info = null;
	}
	
	/// <summary>
	/// Must be called before CalculateForce or any query, since they read m_info without checking
	/// it for null.
	/// </summary>
	public void Start(Info info)
	{
		m_info = info;
		m_lengthAlongRoute = 0;
		m_seekTarget = m_character.Position;
		m_isOn = true;
	}
	
	public void Stop()
	{
		// This clears the route on the shared Info object, so the caller's Info no longer holds a
		// route after arrival.
		m_info.m_route = null;
		m_lengthAlongRoute = 0;
		m_isOn = false;
	}
	
	public override bool CalculateForce(out Vector3 force)
	{	
		// zero the current force
		force = Vector3.zero;
		
		if(m_info.m_route == null)
		{
			Stop();
			return false;
		}
		
		if(m_info.m_route.Points.Count < 1)
		{
			Stop();
			return false;
		}
		
		// get the end position of the route
		Vector3 endPosition;
		GetEndPosition(out endPosition);
		
		// get the length along the route of the current position
		m_lengthAlongRoute = m_info.m_route.GetDistanceAlongRouteFromPosition(m_character.Position);
		
		// check if we are close enough
		float squaredDistanceFromEnd = GetSquaredDistanceFromEnd();
		if(squaredDistanceFromEnd < m_info.m_closeEnoughDistance * m_info.m_closeEnoughDistance)
		{
			m_seekTarget = endPosition;
			// Snaps the character exactly onto the end point so it doesn't stop short by up to the
			// close-enough distance.
			m_character.transform.position = endPosition;
			Stop();
			return false;
		}
		
		// steer towards the point this length ahead
		float predictionDistance = m_info.m_predictionTime * m_character.m_walkSpeed;
		m_info.m_route.GetPositionFromDistanceAlongRoute(m_lengthAlongRoute + predictionDistance, out m_seekTarget);
		return Seek(out force, m_seekTarget, 1);
	}
	
	public bool GetEndPosition(out Vector3 endPosition)
	{
		endPosition = Vector3.zero;
		
		if(!m_isOn)
		{
			return false;
		}
		
		if(m_info.m_route == null)
		{
			return false;
		}
		
		return m_info.m_route.GetEndPosition(out endPosition);
	}
	
	public bool GetSeekTarget(out Vector3 seekTarget)
	{
		seekTarget = Vector3.zero;
		
		if(!m_isOn)
		{
			return false;
		}
		
		if(m_info.m_route == null)
		{
			return false;
		}
		
		seekTarget = m_seekTarget;
		
		return true;
	}
	
	public float GetSquaredDistanceFromEnd()
	{
		if(!m_isOn)
		{
			return 0;
		}
		
		if(m_info.m_route == null)
		{
			return 0;
		}
		
		Vector3 endPosition;
		m_info.m_route.GetEndPosition(out endPosition);
		
		float squaredDistanceToEnd = (m_character.Position - endPosition).sqrMagnitude;
	
		// also calcuate the difference between 2 lengths 
		// the hussle is if you have large gap in lengths without many nodes eg. long straight sections you end up with large squaredDistanceToEnd values
		// because the path finding just see's 2 points when following a straight route so it pppppoooooopppppssssss from point A to B and thats it
		float diffInLengths = m_info.m_route.Length - m_lengthAlongRoute;
		diffInLengths *= diffInLengths;
	
		float distance;
		if(diffInLengths > squaredDistanceToEnd)
		{
			distance = diffInLengths;
		}
		else
		{
			distance = squaredDistanceToEnd;
		}
	
		return distance;
	}
	
	public class Info
	{	
		public Route m_route;
		public float m_closeEnoughDistance;
		public float m_predictionTime;
		
		public Info()
		{
		}
		
		~Info()
		{
			m_route = null;
		}
	}
}
