using UnityEngine;

public class CameraSubPixelOffset : Base
{
	public CameraSubPixelOffset()
	{
	}

	#region Base
	public override void Awake()
	{
		base.Awake();

		// Need to add some offset to the camera to combat a bug in Unity3d that shifts the rendered objects
		// that are closer to the camera when peeking
		switch (Application.platform)
		{
			// Mac platforms, and any platform not listed, keep the scene position.
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
				break;

			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.WindowsWebPlayer:
			case RuntimePlatform.WindowsEditor:
				// Half a unit left and down, added to the scene-set position on each Awake.
				transform.localPosition += new Vector3(-0.5f, -0.5f, 0);
				break;
		}
	}
	#endregion
}
