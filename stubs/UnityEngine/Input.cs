// Stand-in for the Unity engine: keyboard, mouse, screen and time, driven by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Return, Escape, Space, LeftShift, LeftControl, LeftAlt,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<int> buttonsHeld = new HashSet<int>();
		internal static readonly HashSet<int> buttonsDown = new HashSet<int>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector2 guiMouse = new Vector2(Screen.width / 2f, Screen.height / 2f);

		internal static void Clear()
		{
			held.Clear();
			down.Clear();
			buttonsHeld.Clear();
			buttonsDown.Clear();
			axes.Clear();
			guiMouse = new Vector2(Screen.width / 2f, Screen.height / 2f);
		}

		internal static void EndFrame()
		{
			down.Clear();
			buttonsDown.Clear();
			axes.Clear();
		}

		public static KeyCode ParseKey(string name)
		{
			if (name.Length == 1 && char.IsDigit(name[0])) return (KeyCode)Enum.Parse(typeof(KeyCode), "Alpha" + name);
			return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string name) { return down.Contains(ParseKey(name)); }
		public static bool GetMouseButton(int button) { return buttonsHeld.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }

		// A locked cursor stays in the middle of the screen.
		internal static Vector2 Mouse
		{
			get { return Cursor.lockState == CursorLockMode.Locked ? new Vector2(Screen.width / 2f, Screen.height / 2f) : guiMouse; }
		}

		public static Vector3 mousePosition { get { return new Vector3(Mouse.x, Screen.height - Mouse.y, 0); } }

		/// <summary>
		/// Any name gives 0 unless the host set it this frame. Unity instead throws an
		/// ArgumentException for a name that is not set up as an axis.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}
	}

	public enum EventType { Repaint }

	public class Event
	{
		public static readonly Event current = new Event();
		internal KeyCode key = KeyCode.None;
		internal int pressedButton;

		public Vector2 mousePosition { get { return Input.Mouse - GUI.Offset; } }
		public KeyCode keyCode { get { return key; } }
		public int button { get { return pressedButton; } }
		// The one OnGUI pass a frame stands for the engine's repaint pass.
		public EventType type { get { return EventType.Repaint; } }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;
	}

	public static class Time
	{
		/// <summary>
		/// These are fixed and writable here. Unity's deltaTime is read-only and follows the real
		/// length of each frame.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float time;
		public static int frameCount;
	}
}
