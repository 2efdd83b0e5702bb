// Stand-in for the Unity engine (plain, only what the game's scripts call): Input, fed by
// Host.SetMousePosition / SetMouseButton / SetKey; Down/Up flags last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static Vector3 s_mousePosition;
		static readonly HashSet<int> s_buttons = new HashSet<int>();
		static readonly HashSet<int> s_buttonsDown = new HashSet<int>();
		static readonly HashSet<int> s_buttonsUp = new HashSet<int>();
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static bool multiTouchEnabled { get; set; }
		public static int touchCount { get { return 0; } }
		public static bool anyKey { get { return s_keys.Count > 0 || s_buttons.Count > 0; } }
		public static bool anyKeyDown { get { return s_keysDown.Count > 0 || s_buttonsDown.Count > 0; } }

		public static bool GetMouseButton(int button) { return s_buttons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return s_buttonsDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return s_buttonsUp.Contains(button); }
		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
		public static float GetAxis(string axisName) { return 0f; }

		internal static void SetMouseButton(int button, bool down)
		{
			if (down && s_buttons.Add(button))
				s_buttonsDown.Add(button);
			else if (!down && s_buttons.Remove(button))
				s_buttonsUp.Add(button);
		}

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down && s_keys.Add(key))
				s_keysDown.Add(key);
			else if (!down && s_keys.Remove(key))
				s_keysUp.Add(key);
		}

		internal static void EndFrame()
		{
			s_buttonsDown.Clear();
			s_buttonsUp.Clear();
			s_keysDown.Clear();
			s_keysUp.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			s_buttons.Clear();
			s_keys.Clear();
			s_mousePosition = Vector3.zero;
			multiTouchEnabled = false;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106,
		K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116,
		U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289,
		F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		RightAlt = 307, LeftAlt = 308,
		RightApple = 309, RightCommand = 309,
		LeftApple = 310, LeftCommand = 310,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}
}
