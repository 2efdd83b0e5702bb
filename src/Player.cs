using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The employee the player directs. Clicks queue tasks (serve at a station, wait at a station for
/// a customer on the way, work at an empty station); the player takes the next task whenever it is
/// idle and ready to accept tasks. It can carry items picked up at stations.
/// </summary>
public class Player : Employee
{
	/// <summary>
	/// A queued task: the brain state to go to and its station.
	/// </summary>
	class Task
	{
		public string m_brainStateName;
		public Station m_station;

		public Task(string brainStateName, Station station)
		{
			m_brainStateName = brainStateName;
			m_station = station;
		}
	}

	public int m_maxItemsCarried = 2;

	Queue<Task> m_taskQueue = new Queue<Task>();
	bool m_readyToAcceptTasks = false;
	int m_customerMaxPatienceStreak = 0;

	#region Base
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_taskQueue = null;
	}

	public override void Update()
	{
		base.Update();

		if (m_readyToAcceptTasks && m_taskQueue.Count > 0 && m_brainController.CurrentState == m_brainStateIdle)
		{
			Task task = m_taskQueue.Dequeue();
			m_brainController.ChangeState(task.m_brainStateName, task.m_station, null);
		}
	}
	#endregion

	#region Tasks
	public void ClearTaskQueue()
	{
		m_taskQueue.Clear();
	}

	public void PerformServiceOnCustomerAtStation(Station station)
	{
		QueueTask("PerformServiceOnCustomerAtStation", station);
	}

	public void WaitAtStationBeforePerformingService(Station station)
	{
		QueueTask("WaitAtStationBeforePerformingService", station);
	}

	public void MoveToEmptyStation(Station station)
	{
		QueueTask("PerformActionAtEmptyStation", station);
	}

	void QueueTask(string brainStateName, Station station)
	{
		if (m_readyToAcceptTasks)
		{
			m_taskQueue.Enqueue(new Task(brainStateName, station));
		}
	}
	#endregion

	#region Items
	/// <summary>
	/// Carries the item while the player's hands are not full.
	/// </summary>
	public bool PickUpItem(GameObject item)
	{
		List<GameObject> items = GetItemsBeingCarried();
		if (items.Count >= m_maxItemsCarried)
		{
			return false;
		}
		items.Add(item);
		item.transform.parent = transform;
		return true;
	}

	public void DropItem(GameObject item)
	{
		GetItemsBeingCarried().Remove(item);
	}
	#endregion

	#region Properties
	public int CustomerMaxPatienceStreak
	{
		get { return m_customerMaxPatienceStreak; }
		set { m_customerMaxPatienceStreak = value; }
	}

	public bool ReadyToAcceptTasks
	{
		get { return m_readyToAcceptTasks; }
		set { m_readyToAcceptTasks = value; }
	}
	#endregion
}
