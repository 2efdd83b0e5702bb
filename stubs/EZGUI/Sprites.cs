// Stand-in for SpriteManager 2 (the sprite half of EZ GUI): SpriteRoot, AutoSpriteBase, PackedSprite,
// UVAnimation and SpriteAnimationPump. Only the members the game's scripts call, doing the small real
// work: a sprite keeps its size and colour, and plays, pauses and steps through named animations.
//
// Stand-in only: a sprite has no atlas. What an atlas would give it, its animations, a scene (a test)
// gives it by filling the public `animations` array, for example
//     sprite.animations = new UVAnimation[] { new UVAnimation("work", 4, 10f, true) };
// (name, frame count, frames per second, loop). `CurrentFrame` and `IsAnimating()` tell where it is.
// Animations advance in the sprite's own Update on unscaled time, from the frame after PlayAnim, as
// SpriteManager 2's pump does, and only while the SpriteAnimationPump runs (it runs unless
// StopAnimationPump was called).
using System;
using UnityEngine;

/// <summary>
/// The base of every sprite: size and colour.
/// </summary>
public class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;
	public Color color = Color.white;

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	/// <summary>
	/// Copies the sprite settings of another sprite onto this one.
	/// </summary>
	public virtual void Copy(SpriteRoot s)
	{
		width = s.width;
		height = s.height;
		color = s.color;
	}
}

/// <summary>
/// One named animation of a sprite: its frame count, frame rate and whether it loops.
/// </summary>
[Serializable]
public class UVAnimation
{
	public string name;
	public int frameCount;
	public float framerate = 15f;
	public bool loop;

	public UVAnimation(string name, int frameCount, float framerate, bool loop)
	{
		this.name = name;
		this.frameCount = frameCount;
		this.framerate = framerate;
		this.loop = loop;
	}

	public int GetFrameCount()
	{
		return frameCount;
	}
}

/// <summary>
/// A sprite that plays named animations.
/// </summary>
public class AutoSpriteBase : SpriteRoot
{
	public UVAnimation[] animations = new UVAnimation[0];

	private UVAnimation m_curAnim = null;
	private int m_curFrame = 0;
	private bool m_animating = false;
	private float m_frameTimer = 0f;
	private int m_playFrame = -1;

	#region Animation

	/// <summary>
	/// Plays the animation at index from the given frame (clamped to the animation's frames).
	/// </summary>
	public void PlayAnim(int index, int frame)
	{
		if (index < 0 || index >= animations.Length)
		{
			Debug.LogError("ERROR: Animation index " + index + " is out of bounds!");
			return;
		}
		Play(animations[index], frame);
	}

	/// <summary>
	/// Plays the named animation from the given frame; an unknown name does nothing.
	/// </summary>
	public void PlayAnim(string name, int frame)
	{
		int index = GetStateIndex(name);
		if (index >= 0)
		{
			Play(animations[index], frame);
		}
	}

	public void PlayAnim(string name)
	{
		PlayAnim(name, 0);
	}

	/// <summary>
	/// Stops the animation where it is; the current frame stays shown.
	/// </summary>
	public void PauseAnim()
	{
		m_animating = false;
	}

	public UVAnimation GetCurAnim()
	{
		return m_curAnim;
	}

	/// <summary>
	/// The index of the named animation, -1 if there is none.
	/// </summary>
	public int GetStateIndex(string stateName)
	{
		for (int i = 0; i < animations.Length; ++i)
		{
			if (animations[i] != null && animations[i].name == stateName)
			{
				return i;
			}
		}
		return -1;
	}

	public bool IsAnimating()
	{
		return m_animating;
	}

	/// <summary>
	/// Stand-in only: the frame of the current animation being shown.
	/// </summary>
	public int CurrentFrame
	{
		get { return m_curFrame; }
	}

	private void Play(UVAnimation anim, int frame)
	{
		m_curAnim = anim;
		m_curFrame = Math.Max(0, Math.Min(frame, anim.frameCount - 1));
		m_animating = anim.frameCount > 0;
		m_frameTimer = 0f;
		m_playFrame = Time.frameCount;
	}

	private void Update()
	{
		// Time starts counting in the frame after PlayAnim.
		if (!m_animating || !SpriteAnimationPump.IsPumping || m_curAnim.framerate <= 0f || Time.frameCount == m_playFrame)
		{
			return;
		}

		float frameTime = 1f / m_curAnim.framerate;
		m_frameTimer += Time.unscaledDeltaTime;
		while (m_animating && m_frameTimer >= frameTime)
		{
			m_frameTimer -= frameTime;
			if (m_curFrame + 1 < m_curAnim.frameCount)
			{
				++m_curFrame;
			}
			else if (m_curAnim.loop)
			{
				m_curFrame = 0;
			}
			else
			{
				m_animating = false;
			}
		}
	}

	#endregion
}

/// <summary>
/// A sprite whose frames come from a packed atlas (the atlas itself is not stood in for).
/// </summary>
public class PackedSprite : AutoSpriteBase
{
}

/// <summary>
/// Drives sprite animations; while stopped no sprite animation advances.
/// </summary>
public class SpriteAnimationPump : MonoBehaviour
{
	private static SpriteAnimationPump s_instance = null;
	private bool m_pumping = true;

	public static SpriteAnimationPump Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = (SpriteAnimationPump)FindObjectOfType(typeof(SpriteAnimationPump));
				if (s_instance == null)
				{
					s_instance = new GameObject("SpriteAnimationPump").AddComponent<SpriteAnimationPump>();
				}
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Whether sprites animate: true unless the pump was stopped.
	/// </summary>
	public static bool IsPumping
	{
		get { return s_instance == null || s_instance.m_pumping; }
	}

	public static void StopAnimationPump()
	{
		Instance.m_pumping = false;
	}

	public void StartAnimationPump()
	{
		m_pumping = true;
	}

	private void Awake()
	{
		s_instance = this;
	}
}
