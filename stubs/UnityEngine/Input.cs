// Stands in for UnityEngine.Input: keys, pointer and touches set by the host for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
	}

	public sealed class Input
	{
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		/// <summary>
		/// Same as GetKey here, while Unity's GetKeyDown is true only in the frame the key goes
		/// down; in this stub a press is held for just one frame anyway, so the two agree for a
		/// single press.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key); }

		// Host side: a key held (and pressed down) during the next frame; the pointer position; touches (none to clear).
		public static void PressKey(KeyCode key) { pressed.Add(key); }
		public static void SetMouse(Vector3 position) { mousePosition = position; }
		public static void SetTouches(params Vector2[] positions)
		{
			touches = new Touch[positions.Length];
			for (int i = 0; i < positions.Length; i++) touches[i] = new Touch { fingerId = i, position = positions[i] };
		}

		internal static void NextFrame() { held.UnionWith(pressed); pressed.Clear(); }
		internal static void EndFrame() { held.Clear(); }
		internal static void Clear() { pressed.Clear(); held.Clear(); touches = new Touch[0]; mousePosition = Vector3.zero; }
	}
}
