// Stand-in for the Unity engine (plain, only what the game's scripts call). Host is NOT a Unity
// type: it is the stand-in's host API, what the player and the tests drive the engine with
// (frames, input, focus, screen size, reset; errors and log collected).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Set by Application.Quit; Run stops on it.</summary>
		public static bool QuitRequested { get; set; }

		/// <summary>Exceptions thrown inside messages, coroutines and SendMessage receivers (and missing receivers).</summary>
		public static List<Exception> Errors { get; } = new List<Exception>();

		/// <summary>What Application.systemLanguage reports (English after Reset).</summary>
		public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

		/// <summary>Every Debug.Log / LogWarning / LogError line.</summary>
		public static List<string> Log { get; } = new List<string>();

		/// <summary>
		/// Ends the world at once (OnApplicationQuit, then OnDestroy on every component; all objects
		/// gone), then time 0, timeScale 1, input cleared, screen 1024x768, Random seeded 0, errors and
		/// log cleared.
		/// </summary>
		public static void Reset()
		{
			World.Reset(!QuitRequested);
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Random.InitState(0);
			QuitRequested = false;
			SystemLanguage = SystemLanguage.English;
			Errors.Clear();
			Log.Clear();
		}

		/// <summary>
		/// One frame: time advances; pending Awake; Start on behaviours not started; Update on
		/// enabled behaviours of active objects; coroutines; deferred destroys; the
		/// one-frame input flags clear.
		/// </summary>
		public static void Frame(float deltaTime = 1f / 30f)
		{
			World.Frame(deltaTime);
		}

		/// <summary>Frames until that much unscaled time has passed or quit is requested.</summary>
		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			double end = Time.s_realtime + seconds - deltaTime * 0.5;
			while (!QuitRequested && Time.s_realtime < end)
				Frame(deltaTime);
		}

		public static void SetMousePosition(Vector3 screenPos)
		{
			Input.s_mousePosition = screenPos;
		}

		/// <summary>Press or release; GetMouseButtonDown/Up report it during the next frame.</summary>
		public static void SetMouseButton(int button, bool down)
		{
			Input.SetMouseButton(button, down);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			Input.SetKey(key, down);
		}

		/// <summary>Sends OnApplicationFocus(focus) to every active object.</summary>
		public static void SetApplicationFocus(bool focus)
		{
			World.Broadcast("OnApplicationFocus", true, focus);
		}

		public static void SetScreenSize(int width, int height)
		{
			Screen.s_width = width;
			Screen.s_height = height;
		}
	}
}
