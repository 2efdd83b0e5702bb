using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A fresh folder for the save data, and running until a screen shows (the boot scene is
/// player/Program.cs's BuildBootScene).
/// </summary>
public static class BootStage
{
	/// <summary>
	/// Resets the world and the day's length, as a new run of the program has them, and points the
	/// persistent data path at an emptied temp folder.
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
		DayManager.DayDuration = DayManager.DEFAULT_DAY_DURATION;
		return folder;
	}
	
	/// <summary>
	/// Runs frames until the screen manager shows the given screen (at most 10 seconds).
	/// </summary>
	public static void RunUntilScreen(ScreenManager.ScreenType screenType)
	{
		AgencyStage.RunUntil(() => ScreenManager.Instance.CurrentScreenType == screenType, 10);
	}
}
