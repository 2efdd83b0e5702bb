// Stand-in for the Unity engine (plain, only what the game's scripts call): Application, Screen,
// Resources, TextAsset, Debug and Gizmos, on the folders and standard output of this machine.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Dutch, English, French, German, Italian, Spanish
	}

	public static class Application
	{
		/// <summary>
		/// Always true in this stub, unlike Unity, where it is false in the editor outside play
		/// mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Always LinuxPlayer here, whatever the machine, unlike Unity, which reports the platform
		/// it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return Host.SystemLanguage; } }
		public static bool runInBackground { get; set; }

		/// <summary>The program's folder.</summary>
		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		/// <summary>UNITY_PERSISTENT_DATA when set, else a folder under the user's home; made on demand.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA");
				if (string.IsNullOrEmpty(path))
					path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "GameScripts");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url)
		{
			// Only logs the URL in this stub, unlike Unity, which opens it in the system's
			// browser.
			Debug.Log("Application.OpenURL: " + url);
		}

		/// <summary>Scenes are not written: completes on the next frame with nothing loaded.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			Debug.Log("Application.LoadLevelAdditiveAsync: " + levelName + " (no scenes; nothing loaded)");
			return new AsyncOperation { m_doneFrame = Time.frameCount + 1 };
		}

		/// <summary>Sets Host.QuitRequested and sends OnApplicationQuit to every object.</summary>
		public static void Quit()
		{
			if (Host.QuitRequested)
				return;
			Host.QuitRequested = true;
			World.Broadcast("OnApplicationQuit", false, null);
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		internal static int s_width = 1024;
		internal static int s_height = 768;
		internal static bool s_fullScreen;

		/// <summary>
		/// A fixed desktop mode, unlike Unity, which reports the monitor's real one.
		/// </summary>
		static readonly Resolution s_desktop = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }

		public static bool fullScreen
		{
			get { return s_fullScreen; }
			set { s_fullScreen = value; }
		}

		/// <summary>The desktop's mode when windowed, the screen's when full screen.</summary>
		public static Resolution currentResolution
		{
			get { return s_fullScreen ? new Resolution { width = s_width, height = s_height, refreshRate = 60 } : s_desktop; }
		}

		public static Resolution[] resolutions
		{
			get
			{
				int[,] modes = { { 640, 480 }, { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 800 }, { 1280, 1024 }, { 1366, 768 }, { 1440, 900 }, { 1600, 900 }, { 1680, 1050 }, { 1920, 1080 } };
				Resolution[] r = new Resolution[modes.GetLength(0)];
				for (int i = 0; i < r.Length; i++)
					r[i] = new Resolution { width = modes[i, 0], height = modes[i, 1], refreshRate = 60 };
				return r;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			SetResolution(width, height, fullscreen, 0);
		}

		/// <summary>
		/// preferredRefreshRate is ignored in this stub, unlike Unity, which uses it when going
		/// full screen.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			s_width = width;
			s_height = height;
			s_fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			s_width = 1024;
			s_height = 768;
			s_fullScreen = false;
		}
	}

	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];

		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }

		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] s_textExtensions = { ".txt", ".csv", ".bytes", ".xml", ".json", ".html", ".htm" };

		/// <summary>The folder the data files ship in: Resources/ under the program's folder.</summary>
		internal static string Folder
		{
			get { return System.IO.Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>A file under Resources/ with the path (without extension); TextAssets read its text.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string basePath = System.IO.Path.Combine(Folder, path.Replace('\\', '/'));
			string file = null;
			if (typeof(TextAsset).IsAssignableFrom(systemTypeInstance) || systemTypeInstance == typeof(Object))
			{
				foreach (string ext in s_textExtensions)
				{
					if (File.Exists(basePath + ext))
					{
						file = basePath + ext;
						break;
					}
				}
				if (file != null)
				{
					TextAsset asset = new TextAsset();
					asset.name = System.IO.Path.GetFileName(path);
					asset.m_bytes = File.ReadAllBytes(file);
					World.RegisterAsset(asset);
					return asset;
				}
				if (systemTypeInstance != typeof(Object))
					return null;
			}
			string dir = System.IO.Path.GetDirectoryName(basePath);
			if (!Directory.Exists(dir))
				return null;
			foreach (string f in Directory.GetFiles(dir, System.IO.Path.GetFileName(basePath) + ".*"))
			{
				// This stub gives null for prefabs and components, unlike Unity, which can load a
				// GameObject prefab from Resources.
				if (systemTypeInstance.IsAbstract || typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance == typeof(GameObject))
					return null;
				Object o = (Object)Activator.CreateInstance(systemTypeInstance, true);
				o.name = System.IO.Path.GetFileName(path);
				World.RegisterAsset(o);
				return o;
			}
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return World.FindObjects(type, true);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message, Console.Out); }
		/// <summary>
		/// Errors go to standard output just like plain messages, unlike Unity, which logs them as
		/// errors.
		/// </summary>
		public static void LogError(object message) { Write(message, Console.Out); }

		static void Write(object message, TextWriter writer)
		{
			string line = message == null ? "Null" : message.ToString();
			writer.WriteLine(line);
			Host.Log.Add(line);
		}
	}

	/// <summary>Editor drawing; nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
