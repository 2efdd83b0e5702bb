using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The boot scene as player/Program.cs builds it, and a fresh folder for the save data.
/// </summary>
public static class BootStage
{
	/// <summary>
	/// Resets the world and points the persistent data path at an emptied temp folder.
	/// </summary>
	public static string ResetWithTempData()
	{
		string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "boot-tests-" + Environment.ProcessId);
		if (Directory.Exists(folder))
		{
			Directory.Delete(folder, true);
		}
		Directory.CreateDirectory(folder);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", folder);
		Host.Reset();
		return folder;
	}
	
	/// <summary>
	/// The Game object made inactive, its cameras set, then activated (as the start does).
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
		
		gameObject.active = true;
		return game;
	}
	
	/// <summary>
	/// Runs frames until the screen manager shows the given screen (at most 10 seconds).
	/// </summary>
	public static void RunUntilScreen(ScreenManager.ScreenType screenType)
	{
		for (int i = 0; i < 300 && ScreenManager.Instance.CurrentScreenType != screenType; i++)
		{
			Host.Frame();
		}
	}
}
