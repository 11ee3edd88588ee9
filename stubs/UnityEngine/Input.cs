// Stand-in for UnityEngine's Input, Touch and KeyCode (Unity 4 API), written for this project's host.
// The state is set from inside the Stubs assembly (NGUI's UICamera stand-in) and by Engine.PressKey.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
	}

	public static class Input
	{
		private static Vector3 s_MousePosition;
		private static readonly List<Touch> s_Touches = new List<Touch>();

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
			internal set { s_MousePosition = value; }
		}

		public static int touchCount
		{
			get { return s_Touches.Count; }
		}

		// Throws when there is no touch with that index, as Unity does.
		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_Touches.Count)
				throw new ArgumentException("Index out of bounds.");
			return s_Touches[index];
		}

		// Makes `position` the one current touch (index 0).
		internal static void SetTouch(Vector2 position)
		{
			s_Touches.Clear();
			Touch t = new Touch();
			t.position = position;
			s_Touches.Add(t);
		}

		// True during the frame after Engine.PressKey(key).
		public static bool GetKeyUp(KeyCode key)
		{
			return Engine.s_KeysUp.Contains(key);
		}
	}
}
