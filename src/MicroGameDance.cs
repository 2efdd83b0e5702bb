using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The dance micro-game of the dance stage. It plays a song: the song asset holds a line per
/// action, its time in seconds and which action ("1.5 Left"); lines starting with # are notes.
/// Each action falls toward its button and must be tapped on its beat. A right tap raises every
/// dancing customer's satisfaction, a wrong or stray tap and a missed beat lower it. The song loops
/// until the day is over; then no new actions start.
/// </summary>
public class MicroGameDance : MicroGame
{
	public enum ActionType
	{
		Left,
		Up,
		Down,
		Right,
	}

	/// <summary>
	/// One button per ActionType, in its order.
	/// </summary>
	public UIButton[] m_actionButtons;
	/// <summary>
	/// Template of the falling action: animation 0 has a frame per ActionType, animation 1 the
	/// results (0 right, 1 wrong).
	/// </summary>
	public PackedSprite m_actionSprite;

	/// <summary>
	/// An action shows this many seconds before its beat.
	/// </summary>
	public float m_actionLeadTime = 2.0f;
	/// <summary>
	/// A tap this many seconds before or after the beat hits it.
	/// </summary>
	public float m_hitWindow = 0.25f;
	/// <summary>
	/// A finished action shows its result this long.
	/// </summary>
	public float m_finishedTime = 0.5f;
	public float m_actionFallDistance = 300.0f;

	private class SongAction
	{
		public float m_time;
		public ActionType m_type;
	}

	private class PlayingAction
	{
		public float m_beatTime;
		public ActionType m_type;
		public PackedSprite m_sprite;
		public float m_finishedTimer;
	}

	private List<SongAction> m_song;
	private float m_songLength;
	private int m_nextAction;
	private float m_loopStartTime;
	private float m_playTime;
	private bool m_playing;

	private float m_correctActionSatisfactionGain;
	private float m_incorrectActionSatisfactionLoss;

	private AudioSource m_songSource;

	private List<PlayingAction> m_activeActions;
	private List<PlayingAction> m_finishedActions;

	#region Base
	public override void Awake()
	{
		base.Awake();

		m_song = new List<SongAction>();
		m_activeActions = new List<PlayingAction>();
		m_finishedActions = new List<PlayingAction>();
		m_playing = false;

		foreach (UIButton actionButton in m_actionButtons)
		{
			actionButton.SetInputDelegate(ButtonInputDelegate);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_actionButtons = null;
		m_actionSprite = null;
		m_song = null;
		m_songSource = null;
		m_activeActions = null;
		m_finishedActions = null;
	}

	public override void ShowMicroGame(Station station, Customer customer)
	{
		base.ShowMicroGame(station, customer);

		m_actionSprite.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// The dance has no station: the customers' satisfaction is its result, so closing only
	/// stops the song and closes the window.
	/// </summary>
	public override void CloseMicroGame()
	{
		StopSong();
		m_state = State.Closed;
		CloseWindow();
	}

	public override void Update()
	{
		base.Update();

		if (!m_playing)
		{
			return;
		}

		m_playTime += Time.deltaTime;

		StartDueActions();

		for (int i = m_activeActions.Count - 1; i >= 0; --i)
		{
			PlayingAction action = m_activeActions[i];
			if (m_playTime > action.m_beatTime + m_hitWindow)
			{
				// Missed beat
				FinishAction(action, false);
			}
			else
			{
				Vector3 buttonPosition = m_actionButtons[(int)action.m_type].transform.localPosition;
				float fall = (action.m_beatTime - m_playTime) / m_actionLeadTime;
				action.m_sprite.transform.localPosition = new Vector3(buttonPosition.x, buttonPosition.y + fall * m_actionFallDistance, buttonPosition.z);
			}
		}

		for (int i = m_finishedActions.Count - 1; i >= 0; --i)
		{
			PlayingAction action = m_finishedActions[i];
			action.m_finishedTimer -= Time.deltaTime;
			if (action.m_finishedTimer <= 0.0f)
			{
				m_finishedActions.RemoveAt(i);
				ObjectPoolManager.Instance.DestroyPooled(action.m_sprite.gameObject);
			}
		}
	}
	#endregion

	public void PlaySong(TextAsset songInfo, AudioClip audioClip, float correctActionSatisfactionGain, float incorrectActionSatisfactionLoss)
	{
		m_correctActionSatisfactionGain = correctActionSatisfactionGain;
		m_incorrectActionSatisfactionLoss = incorrectActionSatisfactionLoss;

		m_song.Clear();
		foreach (string line in songInfo.text.Split('\n'))
		{
			string trimmed = line.Trim();
			if (trimmed.Length == 0 || trimmed.StartsWith("#"))
			{
				continue;
			}
			string[] parts = trimmed.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			SongAction songAction = new SongAction();
			songAction.m_time = float.Parse(parts[0], CultureInfo.InvariantCulture);
			songAction.m_type = (ActionType)Enum.Parse(typeof(ActionType), parts[1]);
			m_song.Add(songAction);
		}
		m_song.Sort((a, b) => a.m_time.CompareTo(b.m_time));
		// The song repeats after its last beat and one more lead time.
		m_songLength = (m_song.Count > 0 ? m_song[m_song.Count - 1].m_time : 0.0f) + m_actionLeadTime;

		m_playTime = 0.0f;
		m_loopStartTime = 0.0f;
		m_nextAction = 0;
		m_playing = true;

		m_songSource = AudioManager.Instance.PlayLooping(audioClip, transform, 1.0f, 1.0f);
	}

	public void StopSong()
	{
		m_playing = false;

		if (m_songSource != null)
		{
			m_songSource.Stop();
			m_songSource = null;
		}

		foreach (PlayingAction action in m_activeActions)
		{
			ObjectPoolManager.Instance.DestroyPooled(action.m_sprite.gameObject);
		}
		foreach (PlayingAction action in m_finishedActions)
		{
			ObjectPoolManager.Instance.DestroyPooled(action.m_sprite.gameObject);
		}
		m_activeActions.Clear();
		m_finishedActions.Clear();
	}

	/// <summary>
	/// Actions on their way to their beat, not yet tapped or missed.
	/// </summary>
	public int NumActiveActions
	{
		get { return m_activeActions.Count; }
	}

	/// <summary>
	/// Actions tapped or missed that still show their result.
	/// </summary>
	public int NumFinishedActions
	{
		get { return m_finishedActions.Count; }
	}

	private void StartDueActions()
	{
		while (!DayManager.EndOfDay && m_song.Count > 0)
		{
			if (m_nextAction >= m_song.Count)
			{
				m_nextAction = 0;
				m_loopStartTime += m_songLength;
			}

			SongAction songAction = m_song[m_nextAction];
			float beatTime = m_loopStartTime + songAction.m_time;
			if (beatTime - m_actionLeadTime > m_playTime)
			{
				break;
			}

			PlayingAction action = new PlayingAction();
			action.m_beatTime = beatTime;
			action.m_type = songAction.m_type;
			action.m_sprite = GetSprite();
			action.m_sprite.PlayAnim(0, (int)action.m_type);
			action.m_sprite.PauseAnim();
			m_activeActions.Add(action);

			++m_nextAction;
		}
	}

	private void ButtonInputDelegate(ref POINTER_INFO pointerInfo)
	{
		if (pointerInfo.evt != POINTER_INFO.INPUT_EVENT.TAP || !m_playing)
		{
			return;
		}

		for (int i = 0; i < m_actionButtons.Length; ++i)
		{
			if (pointerInfo.targetObj == m_actionButtons[i])
			{
				ActionTapped((ActionType)i);
			}
		}
	}

	/// <summary>
	/// The earliest action within the hit window takes the tap; a tap with none there is stray.
	/// </summary>
	private void ActionTapped(ActionType actionType)
	{
		foreach (PlayingAction action in m_activeActions)
		{
			if (Mathf.Abs(action.m_beatTime - m_playTime) <= m_hitWindow)
			{
				FinishAction(action, action.m_type == actionType);
				return;
			}
		}

		ChangeSatisfaction(-m_incorrectActionSatisfactionLoss);
	}

	private void FinishAction(PlayingAction action, bool correct)
	{
		m_activeActions.Remove(action);
		action.m_finishedTimer = m_finishedTime;
		m_finishedActions.Add(action);

		action.m_sprite.PlayAnim(1, correct ? 0 : 1);
		action.m_sprite.PauseAnim();

		ChangeSatisfaction(correct ? m_correctActionSatisfactionGain : -m_incorrectActionSatisfactionLoss);
	}

	/// <summary>
	/// Every customer dancing at a station feels the step.
	/// </summary>
	private void ChangeSatisfaction(float amount)
	{
		foreach (Customer customer in CharacterManager.ActiveCustomers)
		{
			GameModeDestinationDanceCustomer danceCustomer = customer.GameModeCustomer as GameModeDestinationDanceCustomer;
			if (danceCustomer != null && customer.CurrentStation != null && danceCustomer.SatisfactionController != null)
			{
				SatisfactionController satisfactionController = danceCustomer.SatisfactionController;
				satisfactionController.Satisfaction = Mathf.Clamp01(satisfactionController.Satisfaction + amount);
			}
		}
	}

	/// <summary>
	/// A copy of the action template from the pool (DestroyPooled gives it back), shown in this
	/// window.
	/// </summary>
	private PackedSprite GetSprite()
	{
		GameObject spriteObject = ObjectPoolManager.Instance.CreatePooled(m_actionSprite.gameObject);
		spriteObject.transform.parent = transform;
		spriteObject.transform.localScale = Vector3.one;
		spriteObject.SetActiveRecursively(true);
		return spriteObject.GetComponent<PackedSprite>();
	}
}
