// Stand-in for the Unity engine (plain, only what the game's scripts call): Input, fed by
// Host.SetMousePosition / SetMouseButton / SetKey; the mouse Down/Up and key Down flags last one frame.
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

		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static bool multiTouchEnabled { get; set; }

		public static bool GetMouseButtonDown(int button) { return s_buttonsDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return s_buttonsUp.Contains(button); }
		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

		internal static void SetMouseButton(int button, bool down)
		{
			if (down && s_buttons.Add(button))
				s_buttonsDown.Add(button);
			else if (!down && s_buttons.Remove(button))
				s_buttonsUp.Add(button);
		}

		/// <summary>
		/// Releasing a key only removes it from the held set and records no release flag, so this
		/// stub has no GetKeyUp, unlike Unity.
		/// </summary>
		internal static void SetKey(KeyCode key, bool down)
		{
			if (down && s_keys.Add(key))
				s_keysDown.Add(key);
			else if (!down)
				s_keys.Remove(key);
		}

		internal static void EndFrame()
		{
			s_buttonsDown.Clear();
			s_buttonsUp.Clear();
			s_keysDown.Clear();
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
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106,
		K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116,
		U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		F1 = 282, F2 = 283,
		RightShift = 303, LeftShift = 304,
		RightApple = 309, LeftApple = 310
	}
}
