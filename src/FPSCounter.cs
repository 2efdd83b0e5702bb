/*
 * Shows a running frame rate on a sibling BMTextMesh that survives scene loads. Each frame adds an
 * instantaneous rate to a running sum, and every m_updateInterval seconds the average is printed
 * and coloured.
 */
using System;
using UnityEngine;

public class FPSCounter : Base
{
	public override void Awake()
	{
		base.Awake();
		this.m_bmTextMesh = base.gameObject.GetComponent<BMTextMesh>();
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	public override void Start()
	{
		base.Start();
		this.m_timeleft = this.m_updateInterval;
	}

	public void Update()
	{
		this.m_timeleft -= Time.deltaTime;
		// Sums timeScale/deltaTime per frame and divides by the frame count. For example, at 60
		// frames a second with timeScale 1, about 30 frames each add 60, so the average is 60 and
		// the text turns green. Green is above 30, yellow is above 10, and red is anything lower.
		this.m_accum += Time.timeScale / Time.deltaTime;
		this.m_frames++;
		if (this.m_timeleft <= 0f)
		{
			float fps = this.m_accum / this.m_frames;
			if (fps > 30f)
			{
				this.m_bmTextMesh.m_color = Color.green;
			}
			else if (fps > 10f)
			{
				this.m_bmTextMesh.m_color = Color.yellow;
			}
			else
			{
				this.m_bmTextMesh.m_color = Color.red;
			}
			this.m_bmTextMesh.Text = string.Format("{0:F2} FPS", fps);
			this.m_timeleft = this.m_updateInterval;
			this.m_accum = 0f;
			this.m_frames = 0;
		}
	}

	public float m_updateInterval = 0.5f;

	private float m_accum;

	private int m_frames;

	private float m_timeleft;

	private BMTextMesh m_bmTextMesh;
}
