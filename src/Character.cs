using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A person on the stage: a brain state machine decides what to do, a motion state machine plays
/// how it moves, and a steering controller walks it along routes through the scene's Path.
/// </summary>
public class Character : Prop
{
	public enum CharacterType
	{
		None = -1,
		Customer,
		Employee,
		Pedestrian,
	}

	public enum DirectionType
	{
		None = -1,
		Front,
		Back,
		Left,
		Right,
	}

	/// <summary>
	/// Stand1.. and Sit1.. are consecutive ranges: idle actions are picked as Stand1 + n and
	/// Sit1 + n.
	/// </summary>
	public enum MotionType
	{
		None = -1,
		StandIdle,
		Stand1,
		Stand2,
		Stand3,
		Stand4,
		SitStart,
		SitIdle,
		Sit1,
		Sit2,
		Sit3,
		Sit4,
		Walk,
		Lie,
		Cheer,
		DraggedStart,
		WorkStart,
		WorkIdle,
		WorkEnd,
		Eat,
	}

	#region Inspector
	public float m_walkSpeed = 150.0f;
	public float m_minStandActionTime = 3.0f;
	public float m_maxStandActionTime = 6.0f;
	public int m_numStandActions = 0;
	public float m_minSitActionTime = 3.0f;
	public float m_maxSitActionTime = 6.0f;
	public int m_numSitActions = 0;
	public GameObject m_frontObject;
	public GameObject m_backObject;
	public GameObject m_leftObject;
	public GameObject m_rightObject;
	#endregion

	#region Constants
	const float CLOSE_ENOUGH_DISTANCE = 2.0f;
	const float PREDICTION_TIME = 0.2f;
	#endregion

	protected CharacterType m_characterType = CharacterType.None;
	protected BrainController m_brainController;
	protected MotionController m_motionController;
	protected SteeringController m_steeringController;
	protected Path m_path;

	SteeringBehaviour_FollowRoute.Info m_followRouteInfo;
	// Where the last MoveTo leads (at first, where the character stands).
	Vector3 m_moveToPosition;
	DirectionType m_currentDirection = DirectionType.None;
	MotionType m_currentMotionType = MotionType.None;
	bool m_idleActionsEnabled = true;
	List<GameObject> m_itemsBeingCarried = new List<GameObject>();

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_brainController = new BrainController(this);
		m_motionController = new MotionController(this);
		m_steeringController = new SteeringController(this);
		m_followRouteInfo = new SteeringBehaviour_FollowRoute.Info();
		m_followRouteInfo.m_closeEnoughDistance = CLOSE_ENOUGH_DISTANCE;
		m_followRouteInfo.m_predictionTime = PREDICTION_TIME;
		m_moveToPosition = transform.position;

		new CharacterMotionState_Idle("Idle", m_motionController);
		new CharacterMotionState_Walk("Walk", m_motionController);
		new CharacterMotionState_SitDown("SitDown", m_motionController);
		new CharacterMotionState_Cheer("Cheer", m_motionController);
		new CharacterMotionState_BeingDragged("BeingDragged", m_motionController);
		new CharacterMotionState_TurnBackToFront("TurnBackToFront", m_motionController);
		new CharacterMotionState_TurnFrontToBack("TurnFrontToBack", m_motionController);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_brainController = null;
		m_motionController = null;
		m_steeringController = null;
		m_followRouteInfo = null;
		m_path = null;
		m_frontObject = null;
		m_backObject = null;
		m_leftObject = null;
		m_rightObject = null;
		m_itemsBeingCarried = null;
	}

	/// <summary>
	/// Thinks, steers, then moves.
	/// </summary>
	public virtual void Update()
	{
		m_brainController.Update();
		m_steeringController.Update();
		m_motionController.Update();
	}
	#endregion

	/// <summary>
	/// Called by CharacterManager once the character is placed on the stage.
	/// </summary>
	public virtual void SpawnedIn()
	{
	}

	/// <summary>
	/// Called by the ObjectPoolManager when a pooled character is used again.
	/// </summary>
	public virtual void ObjectPoolReset()
	{
		StopMoveTo();
		m_itemsBeingCarried.Clear();
		m_idleActionsEnabled = true;
	}

	#region Input
	public override bool MousePressed(int button, Vector3 hitPositionOnObject)
	{
		return m_brainController.MousePressed(button, hitPositionOnObject);
	}

	public override void MouseReleased(int button)
	{
		m_brainController.MouseReleased(button);
	}
	#endregion

	#region Motion
	/// <summary>
	/// Shows only the object of the new direction; the motion then plays afresh on it.
	/// </summary>
	public void ChangeDirection(DirectionType direction)
	{
		if (direction == m_currentDirection)
		{
			return;
		}
		m_currentDirection = direction;
		m_currentMotionType = MotionType.None;

		SetDirectionObjectActive(m_frontObject, direction == DirectionType.Front);
		SetDirectionObjectActive(m_backObject, direction == DirectionType.Back);
		SetDirectionObjectActive(m_leftObject, direction == DirectionType.Left);
		SetDirectionObjectActive(m_rightObject, direction == DirectionType.Right);
	}

	void SetDirectionObjectActive(GameObject directionObject, bool active)
	{
		if (directionObject != null)
		{
			directionObject.SetActiveRecursively(active);
		}
	}

	/// <summary>
	/// Plays the motion, named after its type, on the current direction's sprite; the motion
	/// already playing is not restarted.
	/// </summary>
	public void ChangeMotion(MotionType motion)
	{
		if (motion == m_currentMotionType)
		{
			return;
		}
		m_currentMotionType = motion;

		PackedSprite sprite = CurrentSprite;
		if (sprite != null)
		{
			sprite.PlayAnim(motion.ToString());
		}
	}

	/// <summary>
	/// True once the motion's animation has stopped (at once without a sprite).
	/// </summary>
	public bool IsCurrentMotionFinished()
	{
		PackedSprite sprite = CurrentSprite;
		return sprite == null || !sprite.IsAnimating();
	}

	PackedSprite CurrentSprite
	{
		get
		{
			GameObject directionObject = CurrentDirectionObject;
			if (directionObject == null)
			{
				return null;
			}
			return directionObject.GetComponent<PackedSprite>();
		}
	}

	public void Move(Vector3 move)
	{
		transform.position += move;
	}
	#endregion

	#region Walking
	/// <summary>
	/// Walks to the position along the scene's Path: to the path, through its nodes, then off it to
	/// the position.
	/// </summary>
	public void MoveTo(Vector3 position)
	{
		m_moveToPosition = position;
		m_followRouteInfo.m_route = new Route(GetRoutePoints(Position, position));
		m_steeringController.FollowRoute.Start(m_followRouteInfo);
	}

	public void StopMoveTo()
	{
		if (m_steeringController.FollowRoute.IsOn)
		{
			m_steeringController.FollowRoute.Stop();
		}
	}

	/// <summary>
	/// True once no walk is under way and the character stands within reach of the last MoveTo's
	/// position.
	/// </summary>
	public bool ArrivedAtMoveToLocation()
	{
		return !m_steeringController.FollowRoute.IsOn && (Position - m_moveToPosition).magnitude <= CLOSE_ENOUGH_DISTANCE;
	}

	/// <summary>
	/// Start, onto the nearest point of the scene's Path, along its segments through the cheapest
	/// run of nodes to the point of the Path nearest the end, then off to the end. The walk goes
	/// straight when that is no longer than the way to and from the Path.
	/// </summary>
	List<Vector3> GetRoutePoints(Vector3 start, Vector3 end)
	{
		List<Vector3> points = new List<Vector3>();
		points.Add(start);

		PathSegment startSegment, endSegment;
		Vector3 startOnPath, endOnPath;
		if (m_path != null && GetClosestSegment(start, out startSegment, out startOnPath) && GetClosestSegment(end, out endSegment, out endOnPath)
			&& (end - start).magnitude > (startOnPath - start).magnitude + (end - endOnPath).magnitude)
		{
			points.Add(startOnPath);
			if (startSegment != endSegment)
			{
				List<PathNode> bestNodes = null;
				float bestCost = float.MaxValue;
				foreach (PathNode exitNode in new PathNode[] { startSegment.Node0, startSegment.Node1 })
				{
					foreach (PathNode entryNode in new PathNode[] { endSegment.Node0, endSegment.Node1 })
					{
						float cost;
						List<PathNode> nodes = FindNodes(exitNode, entryNode, out cost);
						cost += (exitNode.Position - startOnPath).magnitude + (endOnPath - entryNode.Position).magnitude;
						if (nodes != null && cost < bestCost)
						{
							bestCost = cost;
							bestNodes = nodes;
						}
					}
				}
				if (bestNodes != null)
				{
					foreach (PathNode node in bestNodes)
					{
						points.Add(node.Position);
					}
				}
			}
			points.Add(endOnPath);
		}

		points.Add(end);
		return points;
	}

	bool GetClosestSegment(Vector3 position, out PathSegment closestSegment, out Vector3 closestPosition)
	{
		closestSegment = null;
		closestPosition = position;
		float closestDistanceSq = float.MaxValue;
		foreach (PathSegment segment in m_path.Segments)
		{
			Vector3 positionOnSegment;
			float distanceAlongSegment;
			float distanceSq = m_path.GetSquaredDistanceFromPositionToSegment(position, segment.Node0.Position, segment.Node1.Position, segment, out positionOnSegment, out distanceAlongSegment);
			if (distanceSq < closestDistanceSq)
			{
				closestDistanceSq = distanceSq;
				closestSegment = segment;
				closestPosition = positionOnSegment;
			}
		}
		return closestSegment != null;
	}

	/// <summary>
	/// The cheapest run of nodes over the path's segments (either way along a segment), each step
	/// costing the segment length times the cost multiplier of the node it enters; null when the
	/// end node cannot be reached.
	/// </summary>
	List<PathNode> FindNodes(PathNode startNode, PathNode endNode, out float endCost)
	{
		Dictionary<PathNode, float> cost = new Dictionary<PathNode, float>();
		Dictionary<PathNode, PathNode> previous = new Dictionary<PathNode, PathNode>();
		List<PathNode> open = new List<PathNode>();
		cost[startNode] = 0.0f;
		open.Add(startNode);

		while (open.Count > 0)
		{
			PathNode current = open[0];
			foreach (PathNode node in open)
			{
				if (cost[node] < cost[current])
				{
					current = node;
				}
			}
			open.Remove(current);
			if (current == endNode)
			{
				break;
			}

			foreach (PathSegment segment in m_path.Segments)
			{
				PathNode next = null;
				if (segment.Node0 == current)
				{
					next = segment.Node1;
				}
				else if (segment.Node1 == current)
				{
					next = segment.Node0;
				}
				if (next == null)
				{
					continue;
				}

				float nextCost = cost[current] + segment.Length * next.m_costMultiplier;
				float knownCost;
				if (!cost.TryGetValue(next, out knownCost) || nextCost < knownCost)
				{
					cost[next] = nextCost;
					previous[next] = current;
					if (!open.Contains(next))
					{
						open.Add(next);
					}
				}
			}
		}

		if (!cost.TryGetValue(endNode, out endCost))
		{
			return null;
		}
		List<PathNode> nodes = new List<PathNode>();
		PathNode step = endNode;
		nodes.Add(step);
		while (step != startNode)
		{
			step = previous[step];
			nodes.Insert(0, step);
		}
		return nodes;
	}
	#endregion

	public List<GameObject> GetItemsBeingCarried()
	{
		return m_itemsBeingCarried;
	}

	#region Properties
	public CharacterType Type
	{
		get { return m_characterType; }
	}

	public BrainController BrainController
	{
		get { return m_brainController; }
	}

	public MotionController MotionController
	{
		get { return m_motionController; }
	}

	public SteeringController SteeringController
	{
		get { return m_steeringController; }
	}

	public Path Path
	{
		get { return m_path; }
	}

	public Vector3 Position
	{
		get { return transform.position; }
	}

	public bool IdleActionsEnabled
	{
		get { return m_idleActionsEnabled; }
		set { m_idleActionsEnabled = value; }
	}

	public MotionType CurrentMotionType
	{
		get { return m_currentMotionType; }
		set { m_currentMotionType = value; }
	}

	public GameObject CurrentDirectionObject
	{
		get
		{
			switch (m_currentDirection)
			{
			case DirectionType.Front: return m_frontObject;
			case DirectionType.Back: return m_backObject;
			case DirectionType.Left: return m_leftObject;
			case DirectionType.Right: return m_rightObject;
			}
			return null;
		}
	}

	public GameObject FrontObject
	{
		get { return m_frontObject; }
	}

	public GameObject BackObject
	{
		get { return m_backObject; }
	}

	public GameObject LeftObject
	{
		get { return m_leftObject; }
	}

	public GameObject RightObject
	{
		get { return m_rightObject; }
	}
	#endregion
}
