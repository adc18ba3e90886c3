// Stand-in for the Unity engine's Input: keys and mouse that the host or a test sets for one frame (the engine can't be had here).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, LeftControl = 306
	}

	public static class Input
	{
		static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), previousKeys = new HashSet<KeyCode>();
		static HashSet<int> pendingButtons = new HashSet<int>(), buttons = new HashSet<int>(), previousButtons = new HashSet<int>();

		public static Vector3 mousePosition { get; set; }

		// Holds the key down during the next frame.
		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }
		// Holds the mouse button (0 left, 1 right, 2 middle) down during the next frame.
		public static void SetMouseButton(int button) { pendingButtons.Add(button); }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !previousKeys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return buttons.Contains(button) && !previousButtons.Contains(button); }
		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in keys) if (!previousKeys.Contains(k)) return true;
				foreach (int b in buttons) if (!previousButtons.Contains(b)) return true;
				return false;
			}
		}

		internal static void BeginFrame()
		{
			previousKeys = keys;
			keys = pendingKeys;
			pendingKeys = new HashSet<KeyCode>();
			previousButtons = buttons;
			buttons = pendingButtons;
			pendingButtons = new HashSet<int>();
		}

		internal static void ResetInput()
		{
			pendingKeys.Clear(); keys.Clear(); previousKeys.Clear();
			pendingButtons.Clear(); buttons.Clear(); previousButtons.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
