/*
 * Draws how full a plane is: one plane sprite frame chosen by seat capacity, plus a row of seat
 * sprites that each stand for two seats. The owner writes CurrentNumFullSeats, which clamps the
 * value to Global.GetMaxPlaneSeats(), may play sounds, shows the ready-to-depart label once the
 * plane is full and redraws the rows through SetupSeatRows. Sounds stay off until
 * EnableAudio(true) is called, because Awake clears the flag.
 */
using System;
using UnityEngine;

[Serializable]
public class FlightSeatingPlan : Base
{
	public override void Awake()
	{
		base.Awake();
		this.m_audioEnabled = false;
		this.m_currentNumFullSeats = 0;
		this.m_newNumFullSeats = 0;
		this.m_maxSeats = Global.GetMaxPlaneSeats();
		// Picks a still plane frame by capacity: up to 8 seats uses frame 0, 9 or 10 uses frame 1,
		// and more uses frame 2. The CurrentNumFullSeats setter repeats this choice because the
		// capacity may have changed since Awake.
		if (this.m_maxSeats <= 8)
		{
			this.m_planeSprite.PlayAnim(0, 0);
			this.m_planeSprite.PauseAnim();
		}
		else if (this.m_maxSeats <= 10)
		{
			this.m_planeSprite.PlayAnim(0, 1);
			this.m_planeSprite.PauseAnim();
		}
		else
		{
			this.m_planeSprite.PlayAnim(0, 2);
			this.m_planeSprite.PauseAnim();
		}
		this.SetupSeatRows();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		this.m_planeFillAudioClip = null;
		this.m_seatTallyAudioClip = null;
		this.m_destinationLabel = null;
		this.m_readyToDepartLabel = null;
		this.m_planeSprite = null;
		this.m_seatsRowSprite = null;
	}

	public void Show(bool value)
	{
		if (value)
		{
			base.gameObject.SetActiveRecursively(true);
			// The label is switched off first, so the check below finds it inactive whenever the
			// plane is full. The label and the fill sound are therefore both redone on every
			// Show(true) of a full plane.
			this.m_readyToDepartLabel.gameObject.SetActiveRecursively(false);
			this.SetupSeatRows();
			if (this.m_currentNumFullSeats >= Global.GetMaxPlaneSeats() && !this.m_readyToDepartLabel.gameObject.active)
			{
				if (this.m_audioEnabled)
				{
					AudioManager.Instance.Play(this.m_planeFillAudioClip, base.transform);
				}
				this.m_readyToDepartLabel.gameObject.SetActiveRecursively(true);
			}
		}
		else
		{
			base.gameObject.SetActiveRecursively(false);
		}
	}

	public void EnableAudio(bool value)
	{
		this.m_audioEnabled = value;
	}

	public void SetFlightDestination(Global.FlightDestinationType flightDestinationType)
	{
		this.m_destinationLabel.Text = Global.GetFlightDestinationNameString(flightDestinationType);
	}

	public int CurrentNumFullSeats
	{
		get
		{
			return this.m_currentNumFullSeats;
		}
		set
		{
			this.m_maxSeats = Global.GetMaxPlaneSeats();
			if (this.m_maxSeats <= 8)
			{
				this.m_planeSprite.PlayAnim(0, 0);
				this.m_planeSprite.PauseAnim();
			}
			else if (this.m_maxSeats <= 10)
			{
				this.m_planeSprite.PlayAnim(0, 1);
				this.m_planeSprite.PauseAnim();
			}
			else
			{
				this.m_planeSprite.PlayAnim(0, 2);
				this.m_planeSprite.PauseAnim();
			}
			// The tally sound plays only when the count rises, not when it stays the same or
			// falls.
			if (value > this.m_currentNumFullSeats && this.m_audioEnabled)
			{
				AudioManager.Instance.Play(this.m_seatTallyAudioClip, base.transform);
			}
			this.m_currentNumFullSeats = value;
			if (this.m_currentNumFullSeats >= Global.GetMaxPlaneSeats())
			{
				this.m_currentNumFullSeats = Global.GetMaxPlaneSeats();
				// The fill sound and the label are applied only when the label is not already
				// active, so repeated sets at full capacity stay silent.
				if (!this.m_readyToDepartLabel.gameObject.active)
				{
					if (this.m_audioEnabled)
					{
						AudioManager.Instance.Play(this.m_planeFillAudioClip, base.transform);
					}
					this.m_readyToDepartLabel.gameObject.SetActiveRecursively(true);
				}
			}
			this.SetupSeatRows();
		}
	}

	private void SetupSeatRows()
	{
		// Each row holds two seats and consumes 2 from the count. With 5 full seats and 4 rows,
		// the rows see 5, 3, 1 and -1: frame 1 (two seats), frame 1, frame 0 (one seat), and then
		// the last row is hidden.
		int seatsLeftToShow = this.m_currentNumFullSeats;
		foreach (PackedSprite packedSprite in this.m_seatsRowSprite)
		{
			if (seatsLeftToShow > 0)
			{
				if (!packedSprite.gameObject.active)
				{
					packedSprite.gameObject.SetActiveRecursively(true);
				}
				if (seatsLeftToShow == 1)
				{
					packedSprite.PlayAnim(0, 0);
				}
				else
				{
					packedSprite.PlayAnim(0, 1);
				}
				packedSprite.PauseAnim();
			}
			else if (packedSprite.gameObject.active)
			{
				packedSprite.gameObject.SetActiveRecursively(false);
			}
			seatsLeftToShow -= 2;
		}
	}

	public int NewNumFullSeats
	{
		get
		{
			return this.m_newNumFullSeats;
		}
		set
		{
			// Unlike CurrentNumFullSeats, this value is only clamped to capacity and stored, and
			// nothing is redrawn.
			this.m_newNumFullSeats = value;
			if (this.m_newNumFullSeats > Global.GetMaxPlaneSeats())
			{
				this.m_newNumFullSeats = Global.GetMaxPlaneSeats();
			}
		}
	}

	public AudioClip m_planeFillAudioClip;

	public AudioClip m_seatTallyAudioClip;

	public BMTextMesh m_destinationLabel;

	public BMTextMesh m_readyToDepartLabel;

	public PackedSprite m_planeSprite;

	public PackedSprite[] m_seatsRowSprite;

	private int m_currentNumFullSeats;

	private int m_newNumFullSeats;

	private bool m_audioEnabled;

	private int m_maxSeats;
}
