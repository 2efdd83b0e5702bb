// Stand-in for the Unity engine (plain, only what the game's scripts call): Camera, with the
// engine's projections (screen origin bottom-left, the camera looking along its +z).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum DepthTextureMode
	{
		None = 0
	}

	public sealed class Camera : Behaviour
	{
		public float depth { get; set; }
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public int cullingMask { get; set; } = -1;
		public DepthTextureMode depthTextureMode { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;

		/// <summary>Normalized viewport rectangle on the screen.</summary>
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect
		{
			get
			{
				Rect r = rect;
				float x0 = Mathf.Clamp01(r.x), y0 = Mathf.Clamp01(r.y), x1 = Mathf.Clamp01(r.xMax), y1 = Mathf.Clamp01(r.yMax);
				return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
			}
		}

		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}

		#region Projection
		/// <summary>A world point in camera space (x right, y up, z forward; scale ignored).</summary>
		Vector3 ToCameraSpace(Vector3 position)
		{
			return Quaternion.Inverse(transform.rotation) * (position - transform.position);
		}

		Vector3 FromCameraSpace(Vector3 local)
		{
			return transform.position + transform.rotation * local;
		}

		float TanHalfFov { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }

		/// <summary>Viewport point (0..1 across the camera's rect; z = distance in front of the camera).</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = ToCameraSpace(position);
			float halfH = orthographic ? orthographicSize : v.z * TanHalfFov;
			float halfW = halfH * aspect;
			if (halfH == 0f)
				return new Vector3(0.5f, 0.5f, v.z);
			return new Vector3(v.x / halfW * 0.5f + 0.5f, v.y / halfH * 0.5f + 0.5f, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = orthographic ? orthographicSize : position.z * TanHalfFov;
			float halfW = halfH * aspect;
			return FromCameraSpace(new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		/// <summary>Screen point (pixels, z = distance in front of the camera) to world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic)
				return new Ray(near, transform.rotation * Vector3.forward);
			return new Ray(near, near - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
		#endregion
	}
}
