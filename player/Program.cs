using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does the engine's part of the boot scene (the Game object with its game camera
/// and its gui camera carrying AspectUtility), then runs frames for the seconds given on the
/// command line (default 10). Debug.Log prints the log as it goes.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = 10.0f;
		if (args.Length > 0)
		{
			seconds = float.Parse(args[0], CultureInfo.InvariantCulture);
		}
		
		BuildBootScene();
		Host.Run(seconds);
		
		// The stand-in has printed each error as it happened; the exit code tells whether any did.
		return Host.Errors.Count == 0 ? 0 : 1;
	}
	
	/// <summary>
	/// What the boot scene holds: an inactive Game object gets its component and cameras set,
	/// then becomes active, so Game.Awake sees them as the engine's scene load would. Both cameras
	/// are orthographic and sized to the 1024x768 layout: screen pixel (x, y) sees (x - 512, y - 384).
	/// </summary>
	public static Game BuildBootScene()
	{
		GameObject gameObject = new GameObject("Game");
		gameObject.active = false;
		Game game = gameObject.AddComponent<Game>();
		
		GameObject gameCameraObject = new GameObject("GameCamera", typeof(Camera));
		GameObject guiCameraObject = new GameObject("GUICamera", typeof(Camera), typeof(AspectUtility));
		game.m_gameCamera = gameCameraObject.camera;
		game.m_guiCamera = guiCameraObject.camera;
		foreach (Camera camera in new Camera[] { game.m_gameCamera, game.m_guiCamera })
		{
			camera.orthographic = true;
			camera.orthographicSize = 384;
			camera.transform.position = new Vector3(0, 0, -1000);
		}
		
		gameObject.active = true;
		return game;
	}
}
